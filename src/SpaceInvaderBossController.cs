/*
 * Moves a boss back and forth along a fixed line at verticalPosition, shooting downward on a
 * cooldown except inside a randomly placed dead spot that is picked again at every turn. Each leg
 * is a time-based Lerp from where the leg began to the next bound, and reaching that bound flips
 * direction. Damage is scaled once in Start and given to every pooled bullet; died stops all of
 * this and reports the kill to StatsManager.
 */
using UnityEngine;

public class SpaceInvaderBossController : MonoBehaviour, IEnemy
{
    public float speed;
    public float deadSpotSize;
    public float verticalPosition;
    public float damage;
    public float shootCooldown;

    bool moving;
    GameObject sprite;
    float leftPosition;
    float rightPosition;
    bool movingRight;
    float totalDistance;
    Vector3 journeyStartPosition;
    Vector3 destination;
    float startTime;
    float deadSpotStart;
    float lastShotTime;
    EnemyBulletPool bulletPool;
    EnemyScalingManager enemyScalingManager;
    DataHolder dataHolder;
    SFXManager sfxManager;
    StatsManager statsManager;

    /// <summary>
    /// The sprite is turned to face down. The first leg aims 2 units past the right bound and
    /// starts from the spawn position; later legs run exactly between -16 and 16.
    /// </summary>
    void Awake()
    {
        sprite = gameObject.transform.GetChild(0).gameObject;
        sprite.transform.up = Vector3.down;
        leftPosition = -16f;
        rightPosition = 16f;
        // Used for every leg, so the first leg, whose length differs, moves at a different real
        // speed.
        totalDistance = rightPosition - leftPosition;
        journeyStartPosition = transform.position;
        destination = new Vector3(rightPosition + 2, verticalPosition, 0);
        startTime = Time.time;
        pickRandomDeadSpot();
        movingRight = true;
        lastShotTime = Time.time;
        moving = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        bulletPool = ClassManager.instance.enemyBulletPool;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        dataHolder = ClassManager.instance.dataHolder;
        sfxManager = ClassManager.instance.sfxManager;
        statsManager = ClassManager.instance.statsManager;
        // Scales the inspector value once; Start runs only once, so it isn't compounded.
        damage = enemyScalingManager.getScaledDamage(damage);
    }

    // Update is called once per frame
    void Update()
    {
        // Shooting and movement both stop once died clears moving.
        if (moving)
        {
            // shoot
            if (transform.position.x < deadSpotStart || transform.position.x > deadSpotStart + deadSpotSize)
            {
                shoot();
            }

            // do movement
            float distCovered = (Time.time - startTime) * speed;
            // Lerp clamps values above 1, so the boss stops at the destination until
            // checkDirectionSwitch starts the next leg.
            float fracJourney = distCovered / totalDistance;
            transform.position = Vector3.Lerp(journeyStartPosition, destination, fracJourney);
            checkDirectionSwitch();
        }
    }

    public void died()
    {
        moving = false;

        statsManager.bossWasKilled();
    }

    void checkDirectionSwitch()
    {
        // The 0.1 tolerance triggers the turn as the Lerp reaches the bound; the new leg starts
        // from the current position and time so there is no jump.
        if (Vector3.Distance(transform.position, destination) < 0.1f)
        {
            movingRight = !movingRight;
            journeyStartPosition = transform.position;
            startTime = Time.time;
            if (movingRight)
            {
                destination = new Vector3(rightPosition, verticalPosition, 0);
            }
            else
            {
                destination = new Vector3(leftPosition, verticalPosition, 0);

            }
            pickRandomDeadSpot();
        }
    }

    /// <summary>
    /// With deadSpotSize 4, maxStart is 12 and the spot starts anywhere from -12 to 12, so it ends
    /// by 16 at most.
    /// </summary>
    void pickRandomDeadSpot()
    {
        float maxStart = rightPosition - deadSpotSize;
        deadSpotStart = Random.Range(-maxStart, maxStart);
    }

    /// <summary>
    /// Takes a pooled bullet, sets its damage, places it 0.5 below the sprite and pushes it down
    /// with one AddForce impulse; lastShotTime gates the next shot.
    /// </summary>
    void shoot()
    {
        if (Time.time > lastShotTime + shootCooldown)
        {
            GameObject obj = bulletPool.getBullet();
            obj.GetComponent<BulletDamageController>().setDamage(damage);
            obj.SetActive(true);
            obj.transform.position = sprite.transform.position + new Vector3(0, -0.5f, 0);
            obj.transform.up = Vector3.down;
            obj.GetComponentInChildren<TrailRenderer>().enabled = true;
            obj.GetComponent<Rigidbody>().AddForce(obj.transform.up * dataHolder.enemyBulletSpeed);
            sfxManager.playEnemyShotSound();
            lastShotTime = Time.time;
        }
    }

}
