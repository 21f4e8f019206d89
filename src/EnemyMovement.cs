/*
 * Walks an enemy through a chain of waypoint children one leg at a time, firing at waypoints
 * marked as shoot points and removing itself after the last one. Awake snapshots the waypoints'
 * world positions, and Start fetches shared managers and scales damage. Each Update interpolates
 * along the current leg and calls checkIfAtDestination, which fires, advances step and resets the
 * leg's start time, position and length. Firing goes through an IEnemyShoot component when one
 * exists, otherwise through a pooled bullet.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyMovement : MonoBehaviour, IEnemy
{
    public float speed;
    public float damage;

    private List<GameObject> wayPoints;
    private List<Vector3> directions;
    private GameObject sprite;
    private int step;
    private float directionStartTime;
    private float journeyLength;
    private Vector3 journeyStartPosition;
    private Vector3 turnDirection;
    private bool moving;
    private bool dead;
    private EnemyBulletPool bulletPool;
    private EnemyScalingManager enemyScalingManager;
    private DataHolder dataHolder;
    private SFXManager sfxManager;

    private void Awake()
    {
        wayPoints = new List<GameObject>();
        directions = new List<Vector3>();
        setWayPoints();
        sprite = gameObject.transform.GetChild(0).gameObject;
        directionStartTime = Time.time;
    }

    private void Start()
    {
        dataHolder = ClassManager.instance.dataHolder;
        bulletPool = ClassManager.instance.enemyBulletPool;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        sfxManager = ClassManager.instance.sfxManager;

        damage = enemyScalingManager.getScaledDamage(damage);
        if (wayPoints.Count > 0)
        {
            journeyStartPosition = this.transform.position;
            // Leg 0 is measured from the position at Start, while its clock began in Awake.
            journeyLength = Vector3.Distance(journeyStartPosition, directions[step]);
        }
        moving = true;
    }

    private void Update()
    {
        if (!moving) return;

        turnDirection = directions[step] - this.transform.position;
        sprite.transform.up = Vector3.Lerp(sprite.transform.up, turnDirection, .1f);

        // Elapsed time times speed, divided by leg length, gives the fraction travelled, and
        // Vector3.Lerp clamps it at 1. For example, a 10-unit leg at speed 2 is 0.6 done after 3
        // seconds.
        float distCovered = (Time.time - directionStartTime) * speed;
        float fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(journeyStartPosition, directions[step], fracJourney);

        checkIfAtDestination();
    }

    public void died()
    {
        moving = false;
        dead = true;
    }

    private void checkIfAtDestination()
    {
        if (Vector3.Distance(this.transform.position, directions[step]) < 0.1f)
        { 
		    WayPointController wayPointController = wayPoints[step].GetComponent<WayPointController>();
            if (wayPointController.shootPoint && !dead)
            {
                IEnemyShoot isEnemyShoot = gameObject.GetComponent<IEnemyShoot>();
                if (isEnemyShoot == null)
                {
                    // Without an IEnemyShoot component, a pooled bullet is placed 0.5 units from
                    // the sprite along the waypoint's shoot direction and pushed along its rotated
                    // up axis.
                    GameObject bullet = bulletPool.getBullet();
                    bullet.GetComponent<BulletDamageController>().setDamage(damage);
                    bullet.SetActive(true);
                    bullet.transform.position = sprite.transform.position +
                        (wayPointController.shootDirection * 0.5f);
                    bullet.transform.rotation = Quaternion.Euler(getBulletRotation(wayPointController.shootDirection));
                    bullet.GetComponentInChildren<TrailRenderer>().enabled = true;
                    bullet.GetComponent<Rigidbody>().AddForce(bullet.transform.up * dataHolder.enemyBulletSpeed);
                    sfxManager.playEnemyShotSound();
                }
                else
                {
                    isEnemyShoot.shoot(wayPointController.shootDirection);
                }
            }

            step++;
            if (step >= wayPoints.Count)
            {
                // Passing the last waypoint removes the enemy through its BulletTaker, and the
                // return keeps directions[step] from being read past the end of the list.
                gameObject.GetComponent<BulletTaker>().kill(false, false, KilledBy.Unknown);
                return;
            }
            journeyStartPosition = this.transform.position;
            directionStartTime = Time.time;
            journeyLength = Vector3.Distance(journeyStartPosition, directions[step]);
        }
    }

    private void setWayPoints()
    {
        int childCount = transform.childCount;

        /* skips the Model and Particles children objects */
        for (int i = 2; i < childCount; i++)
        {
            wayPoints.Add(transform.GetChild(i).gameObject);
            directions.Add(transform.GetChild(i).gameObject.transform.position);
        }
    }

    /// <summary>
    /// Maps the four axis directions to a z rotation in degrees: up gives 0, down 180, left 90, and
    /// any other vector, including right, gives -90.
    /// </summary>
    private Vector3 getBulletRotation(Vector3 shootingDirection)
    {
        if (shootingDirection == Vector3.up)
        {
            return new Vector3(0, 0, 0);
        }
        else if (shootingDirection == Vector3.down)
        {
            return new Vector3(0, 0, 180);
        }
        else if (shootingDirection == Vector3.left)
        {
            return new Vector3(0, 0, 90);
        }
        else
        {
            return new Vector3(0, 0, -90);
        }
    }
}
