/*
 * Keeps a fixed set of asteroidPoolCount asteroid instances, created inactive at (-200, 0, 0) in
 * Start. getAsteroid hands out the first inactive one, and callers must activate it, otherwise the
 * same object comes back on the next call. returnAsteroid resets an asteroid and deactivates it,
 * and an exception is thrown when every asteroid is in use.
 */
using System.Collections.Generic;
using UnityEngine;

public class AsteroidPooling : MonoBehaviour
{
    public int asteroidPoolCount;

    List<GameObject> asteroidPool;

    Vector3 poolLocation;

    PrefabManager prefabManager;

    // Start is called before the first frame update
    void Start()
    {
        prefabManager = ClassManager.instance.prefabManager;
        poolLocation = new Vector3(-200, 0, 0);
        initAsteroids();
    }

    public GameObject getAsteroid()
    {
        // A linear scan that hands out the lowest-numbered free asteroid first.
        for(int i = 0; i < asteroidPoolCount; i++)
        {
            if(!asteroidPool[i].activeSelf)
            {
                GameObject asteroid = asteroidPool[i];
                asteroid.GetComponent<SpriteRenderer>().enabled = true;
                return asteroid;
            }
        }
        throw new System.Exception("Out of Asteroids");
    }

    public void returnAsteroid(GameObject asteroid)
    {
        // The collider is re-enabled and the velocity zeroed, so a reused asteroid starts without
        // leftover motion.
        asteroid.GetComponent<BoxCollider>().enabled = true;
        asteroid.GetComponent<Rigidbody>().velocity = Vector3.zero;
        asteroid.transform.position = poolLocation;
        asteroid.SetActive(false);
    }

    private void initAsteroids()
    {
        asteroidPool = new List<GameObject>();

        for(int i = 0; i < asteroidPoolCount; i++)
        {
            GameObject asteroid = Instantiate(prefabManager.asteroid, poolLocation, Quaternion.identity);
            asteroidPool.Add(asteroid);
            asteroid.SetActive(false);
        }
    }
}
