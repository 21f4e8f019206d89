using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WaveManager : MonoBehaviour
{
    public bool spawning;
    public int totalWaveCount;
    private EnemyManager enemyManager;
    private QuestUiTracker questUiTracker;
    private EndWaveManager endWaveManager;

    private void Awake()
    {
        spawning = true;
    }

    void Start()
    {
        enemyManager = ClassManager.instance.enemyManager;
        questUiTracker = ClassManager.instance.questUiTracker;
        endWaveManager = ClassManager.instance.endWaveManager;
        // Polls every 0.7 seconds, starting 0.7 seconds after Start.
        InvokeRepeating("checkForSpawn", .7f, .7f);
    }

    //check to see if there is currently an enemy on the board. if not spawn a new one
    private void checkForSpawn()
    {
        List<GameObject> enemies = GameObject.FindGameObjectsWithTag("Enemy").ToList();
        enemies = removeInactiveEnemies(enemies);
        // The spawn delay (0.5s) must stay shorter than the poll interval. Otherwise the next poll
        // still finds no enemy and starts a second spawn.
        if (enemies.Count == 0 && spawning)
        {
            // The shop check runs first. Counts 5 and 10 open the shop and never spawn an enemy
            // here.
            if (checkIfShopWave())
            {
                //start shop wave and then stop wave manager from running
                //destroy remaining bullets, asteroids, explodables, etc. if any
                endWaveManager.startCoroutineForEndingWave(false);
                // The count rises before the shop coroutine finishes, so the next check sees the
                // following wave number.
                totalWaveCount++;
            } else if (checkIfBossWave())
            {
                StartCoroutine(delayedBossSpawn(0.5f));
                totalWaveCount++;
            } else
            {
                totalWaveCount++;
                StartCoroutine(delayedSpawn(0.5f));
            }    
        }
    }

    IEnumerator delayedSpawn(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        enemyManager.spawnRandomEnemy();
        questUiTracker.checkForQuestUpdate(false);
    }

    IEnumerator delayedBossSpawn(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        enemyManager.spawnRandomBoss();
        questUiTracker.checkForQuestUpdate(false);
    }

    private List<GameObject> removeInactiveEnemies(List<GameObject> enemies)
    {
        foreach (GameObject obj in enemies.Where(enemy => enemy.activeSelf == false))
        {
            enemies.Remove(obj);
        }
        return enemies;
    }

    //boss waves on levels 20, 30, 40 etc.
    private bool checkIfBossWave()
    {
        if (totalWaveCount == 0)
        {
            return false;
        }
        // 10 is excluded because it is already a shop wave.
        if (totalWaveCount == 10)
        {
            return false;
        }
        return (totalWaveCount % 10 == 0);
    }

    //checks if wave manager should start up and launch the shop wave
    //is a shop wave if the wave total is 5 or 10
    private bool checkIfShopWave()
    {
        if (totalWaveCount == 5)
        {
            return true;
        } else if (totalWaveCount == 10)
        {
            return true;
        }

        return false;
    }
}
