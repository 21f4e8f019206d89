/*
 * Drops a land mine at the enemy's position each time its cooldown passes, until died stops it.
 * The cooldown is either fixed or drawn again after each drop from a range.
 */
using UnityEngine;

public class IntervalLandMineDropper : MonoBehaviour, IEnemy
{
    public float cooldown;
    public bool shooting;
    public float damage;

    public bool userIntervalCooldown;
    public float maxCooldown;
    public float minCooldown;

    private float lastShotTime;
    private float adjustedCooldown;

    private PrefabManager prefabManager;
    private EnemyScalingManager enemyScalingManager;

    private void Start()
    {
        prefabManager = ClassManager.instance.prefabManager;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;

        setAdjustedCooldown();


        shooting = true;
    }
    private void Update()
    {
        // lastShotTime starts at 0, so the first mine drops once Time.time passes the first
        // cooldown, which can be at once if the enemy spawns late in the game.
        if (Time.time > (lastShotTime + adjustedCooldown) && shooting)
        {
            GameObject bullet = Instantiate(prefabManager.enemyLandmine, transform.position, Quaternion.identity);
            // The mine scales its damage at each hit, so it takes the unscaled value.
            bullet.GetComponentInChildren<EnemyLandMineController>().setDamage(damage);
            lastShotTime = Time.time;
            setAdjustedCooldown();
        }
    }

    public void died()
    {
        shooting = false;
    }

    /// <summary>
    /// With the interval option on, min 2 and max 5 give a new wait between 2 and 5 seconds after
    /// each mine.
    /// </summary>
    void setAdjustedCooldown()
    {
        if (!userIntervalCooldown)
        {
            adjustedCooldown = cooldown;
            return;
        }

        adjustedCooldown = Random.Range(minCooldown, maxCooldown);
    }
}
