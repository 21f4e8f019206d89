/*
 * Spawns pooled asteroids on a timer at a random screen edge, each with a random size, heading and
 * speed. secondsBetweenSpawns is an interval, so a smaller value means more asteroids.
 * adjustSpawnRate can mark a change as temporary, and startNewRound then restores the interval
 * saved at that time.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AsteroidManager : MonoBehaviour
{
    public float secondsBetweenSpawns;

    bool spawning;

    float nextSpawn;

    bool isIncreasedTemp;
    float normalSecondsBetweenSpawns;

    AsteroidPooling asteroidPooling;
    DataHolder dataHolder;

    private void Awake()
    {
        spawning = true;
        // Time.time starts near zero, so the first asteroid comes about secondsBetweenSpawns
        // seconds into the scene.
        nextSpawn = secondsBetweenSpawns;
    }

    void Start()
    {
        asteroidPooling = ClassManager.instance.asteroidPooling;
        dataHolder = ClassManager.instance.dataHolder;
    }

    // Update is called once per frame
    void Update()
    {
        if (!spawning)
        {
            return;
        }

        if (Time.time >= nextSpawn)
        {
            spawnAsteroid();
            nextSpawn = Time.time + secondsBetweenSpawns;
        }
    }

    public void startAsteroids()
    {
        spawning = true;
    }

    public void stopAndResetAsteroids()
    {
        spawning = false;
        destroyAllAsteroids(false);
    }

    /// <summary>
    /// Only a temporary change saves the current interval. For example, temp 6 to 2 saves 6 and
    /// startNewRound restores it. A later non-temporary call clears the flag, so nothing is
    /// restored.
    /// </summary>
    public void adjustSpawnRate(float newRate, bool tempIncrease)
    {
        if(tempIncrease)
        {
            normalSecondsBetweenSpawns = secondsBetweenSpawns;
        }
        secondsBetweenSpawns = newRate;
        isIncreasedTemp = tempIncrease;
    }

    public void increaseSpawnRateThirtyPercent()
    {
        //Multiply by 0.7
        secondsBetweenSpawns *= 0.7f;
    }

    public void decreaseSpawnRateThirtyPercent()
    {
        //Multiply by 1.3
        secondsBetweenSpawns *= 1.3f;
    }

    public void startNewRound()
    {
        if(isIncreasedTemp)
        {
            secondsBetweenSpawns = normalSecondsBetweenSpawns;
            isIncreasedTemp = false;
        }
    }

    void destroyAllAsteroids(bool awardScore)
    {
        // The loop walks backwards and goes through BulletTaker.kill rather than deactivating
        // objects directly.
        List<GameObject> enemies = GameObject.FindGameObjectsWithTag("Asteroid").ToList<GameObject>();
        for (int i = enemies.Count-1; i >= 0; i--)
        {
            //Just to make sure
            if (enemies[i] != null)
            {
                enemies[i].GetComponent<BulletTaker>().kill(awardScore, false, KilledBy.Unknown);
            }
        }
    }

    void spawnAsteroid()
    {
        // The integer Random.Range excludes its upper bound, so this picks one of the four walls,
        // 0-3.
        int wallToSpawnOn = Random.Range(0, 4);

        float asteroidXPosition = 0;
        float asteroidYPosition = 0;
        float rotationToSpawnAt = 0;

        // Sizes between 1 and 6; only those of 3 or more can split when destroyed.
        float scale = Random.Range(1f, 6f);
        float speed = Random.Range(dataHolder.minAsteroidSpeed, dataHolder.maxAsteroidSpeed);

        switch (wallToSpawnOn)
        {
            //Bottom
            case 0:
                asteroidXPosition = Random.Range(-16.0f, 16.0f);
                asteroidYPosition = -11;
                rotationToSpawnAt = Random.Range(-20f, 20f);
                break;
            //Top
            case 1:
                asteroidXPosition = Random.Range(-16.0f, 16.0f);
                asteroidYPosition = 11;
                rotationToSpawnAt = Random.Range(160f, 200f);
                break;
            //Left
            case 2:
                asteroidXPosition = -18;
                asteroidYPosition = Random.Range(-11.0f, 11.0f);
                rotationToSpawnAt = Random.Range(-70f, -110f);
                break;
            //Right
            case 3:
                asteroidXPosition = 18;
                asteroidYPosition = Random.Range(-11.0f, 11.0f);
                rotationToSpawnAt = Random.Range(70f, 110f);
                break;

        }

        GameObject randomAsteroid = asteroidPooling.getAsteroid();
        randomAsteroid.transform.position = new Vector3(asteroidXPosition, asteroidYPosition, 0);
        randomAsteroid.transform.eulerAngles = new Vector3(0, 0, rotationToSpawnAt);
        randomAsteroid.transform.localScale = new Vector3(scale, scale, 1);

        // Breakability is set after scaling because setBreakable reads localScale.
        randomAsteroid.GetComponent<AsteroidBreaker>().setBreakable();

        randomAsteroid.SetActive(true);
        randomAsteroid.GetComponent<BulletTaker>().setScore(100);

        randomAsteroid.GetComponent<Rigidbody>().AddForce(speed * randomAsteroid.transform.up);
    }
}
