/*
 * Runs a boss that flies from its Awake position to the origin after setSpawnSide, then swings its
 * sprite back and forth, fires bullet pairs and alternately spawns homing bombs at the left and
 * right edges. Update either moves along the entry leg or, whenever moving is false (including
 * before setSpawnSide), calls shoot and rotate. died stops shooting, but the swing and bomb
 * spawning keep running.
 */
using UnityEngine;

public class GunShipBossController : MonoBehaviour, IEnemy
{
    public float moveSpeed;
    public float shootRate;
    public float damage;
    public float turnSpeed;
    public float maxRotation;

    private GameObject sprite;
    private Vector3 turnDirection;
    private Vector3 destination;
    private bool moving;
    private bool shooting;
    private float startTime;
    private float journeyLength;
    private Vector3 journeyStartPosition;
    private float lastShot;
    private float rotateOffset;
    private bool spawnedLeft;
    private bool spawnedRight;
    private EnemyBulletPool enemyBulletPool;
    private EnemyScalingManager enemyScalingManager;
    private PrefabManager prefabManager;
    private StatsManager statsManager;
    private DataHolder dataHolder;
    private SFXManager sfxManager;

    private void Awake()
    {
        lastShot = Time.time;
        sprite = gameObject.transform.GetChild(0).gameObject;
        // The entry clock and start point come from Awake, so time spent before setSpawnSide
        // counts toward the journey.
        startTime = Time.time;
        journeyStartPosition = this.transform.position;
        shooting = true;
    }

    void Start()
    {
        enemyBulletPool = ClassManager.instance.enemyBulletPool;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        prefabManager = ClassManager.instance.prefabManager;
        statsManager = ClassManager.instance.statsManager;
        dataHolder = ClassManager.instance.dataHolder;
        sfxManager = ClassManager.instance.sfxManager;

        damage = enemyScalingManager.getScaledDamage(damage);
    }

    void Update()
    {
        if (!moving) 
        { 
            shoot();
            rotate();
            return;
        }

        turnDirection = destination - this.transform.position;
        sprite.transform.up = Vector3.Lerp(sprite.transform.up, turnDirection, .1f);

        float distCovered = (Time.time - startTime) * moveSpeed;
        float fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(journeyStartPosition, destination, fracJourney);

        if (Vector3.Distance(this.transform.position, destination) < 0.1f)
        {
            moving = false;
        }
    }

    public void setSpawnSide(Side side)
    {
        switch (side)
        {
            case Side.Left:
                destination = new Vector3(0, 0, 0);
                rotateOffset = -90;
                break;
            case Side.Right:
                rotateOffset = 90;
                destination = new Vector3(0, 0, 0);
                break;
            default:
                Debug.LogError("Wrong side for gunship boss");
                break;
        }

        // Both sides use the origin as destination and differ only in rotateOffset; an unknown
        // side keeps the previous destination.
        journeyLength = Vector3.Distance(journeyStartPosition, destination);
        moving = true;
    }

    public void died()
    {
        shooting = false;
        statsManager.bossWasKilled();
    }

    private void shoot()
    {
        if (!shooting) return;

        if (lastShot + shootRate < Time.time)
        {
            // Each shot is a pair: one bullet 2 units ahead along the sprite's up axis facing
            // forward, and one 2 units behind facing back.
            for (int i = 0; i < 2; i++)
            {
                GameObject bullet = enemyBulletPool.getBullet();
                bullet.GetComponent<BulletDamageController>().setDamage(damage);
                if (i == 0)
                {
                    bullet.transform.up = sprite.transform.up;
                    bullet.transform.position = this.transform.position + (sprite.transform.up * 2);
                }
                else
                {
                    bullet.transform.up = sprite.transform.up * -1;
                    bullet.transform.position = this.transform.position + (sprite.transform.up * -2);
                }

                bullet.SetActive(true);
                bullet.GetComponentInChildren<TrailRenderer>().enabled = true;
                bullet.GetComponent<Rigidbody>().AddForce(bullet.transform.up * dataHolder.enemyBulletSpeed);
                sfxManager.playEnemyShotSound();
                lastShot = Time.time;
            }
        }
    }

    private void rotate()
    {
        // The angle swings by maxRotation either side of rotateOffset; for example, maxRotation 45
        // with offset 90 gives angles from 45 to 135 degrees.
        sprite.transform.rotation = 
            Quaternion.Euler(0, 0, maxRotation * Mathf.Sin(Time.time * turnSpeed) + rotateOffset);

        // rotation.z is the quaternion's z component, the sine of half the z angle, not a value in
        // degrees.
        checkHomerSpawn(sprite.transform.rotation.z);
    }

    /// <summary>
    /// A bomb spawns at x -18 when |z| passes 0.9 (an angle beyond about 128 degrees) and at x 18
    /// when it falls under 0.05 (within about 6 degrees of zero). Each spawn clears the other flag,
    /// so the sides alternate and each fires once per swing.
    /// </summary>
    private void checkHomerSpawn(float rotation)
    {
        if (Mathf.Abs(rotation) > 0.9f && !spawnedLeft)
        {
            spawnHomingBomb(new Vector3(-18f, 0, 0));
            spawnedLeft = true;
            spawnedRight = false;
        }
        if (Mathf.Abs(rotation) < 0.05f && !spawnedRight)
        {
            spawnHomingBomb(new Vector3(18f, 0, 0));
            spawnedRight = true;
            spawnedLeft = false;
        }
    }

    /// <summary>
    /// Bombs come from the prefab manager and are reset through spawned before activation, so
    /// reused ones restart their timer and speed.
    /// </summary>
    private void spawnHomingBomb(Vector3 spawnPosition)
    {
        GameObject homer = prefabManager.getHomer();
        homer.transform.position = spawnPosition;
        homer.GetComponent<HomingBombController>().spawned();
        homer.SetActive(true);
    }
}
