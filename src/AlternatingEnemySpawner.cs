/*
 * Spawns copies of enemyToSpawn at y 0, alternating between x 16 and x -16. The first spawn comes
 * initialWaitTime after Awake, then one follows every timeBetweenSpawns. spawnLeft starts false,
 * so the first enemy appears on the right.
 */
using UnityEngine;

public class AlternatingEnemySpawner : MonoBehaviour
{
    public GameObject enemyToSpawn;
    public float timeBetweenSpawns;
    public float initialWaitTime;

    bool spawnLeft;

    float nextSpawnTime;

    private void Awake()
    {
        nextSpawnTime = Time.time + initialWaitTime;
    }

    // Update is called once per frame
    void Update()
    {
        // At most one enemy spawns per frame, however far Time.time has run past nextSpawnTime.
        if(nextSpawnTime < Time.time)
        {
            spawnEnemy();
        }
    }

    void spawnEnemy()
    {
        Vector3 spawnPosition;
        if(spawnLeft)
        {
            spawnPosition = new Vector3(-16, 0, 0);
        }
        else
        {
            spawnPosition = new Vector3(16, 0, 0);
        }
        Instantiate(enemyToSpawn, spawnPosition, Quaternion.identity);
        spawnLeft = !spawnLeft;
        nextSpawnTime = Time.time + timeBetweenSpawns;
    }
}
