/*
 * Fires pooled enemy bullets on a cooldown in one of four patterns: aimed at the player, an
 * eight-way star, toward the play area's middle, or along the sprite's facing. Start scales damage
 * through EnemyScalingManager and enables shooting. Update fires once the cooldown has passed and
 * shotDelay seconds have elapsed since Awake. Each shot takes a bullet from EnemyBulletPool, sets
 * its damage, places and orients it, activates it and pushes it with a force based on DataHolder's
 * bullet speed. died stops further shots.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyIntervalShooter : MonoBehaviour, IEnemy
{

    public enum ShotType {
        At_Player,
        Star,
        Towards_Center,
        Facing_Direction
    }

    public ShotType shotType;
    public float damage;
    public float shotCooldown;
    /// <summary>
    /// Public, but Start sets it to true, so an inspector value of false doesn't keep shooting off.
    /// </summary>
    public bool shooting = false;
    public bool slowerShots = false;
    public float shotDelay = 0;

    private float lastShotTime;
    private float startTime;
    private GameObject player;
    private EnemyBulletPool enemyBulletPool;
    private EnemyScalingManager enemyScalingManager;
    private DataHolder dataHolder;
    private SFXManager sfxManager;
    private GameObject sprite;

    private void Awake() {
        startTime = Time.time;
    }

    void Start()
    {
        sprite = gameObject.transform.GetChild(0).gameObject;
        player = ClassManager.instance.player;
        enemyBulletPool = ClassManager.instance.enemyBulletPool;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        dataHolder = ClassManager.instance.dataHolder;
        sfxManager = ClassManager.instance.sfxManager;

        // Scaling is applied once, in Start, to the inspector value.
        damage = enemyScalingManager.getScaledDamage(damage);
        lastShotTime = Time.time;
        shooting = true;
    }

    // Update is called once per frame
    void Update()
    {
        // All three must hold. With shotDelay 2 and shotCooldown 1, the first shot waits about 2
        // seconds, then one follows every second.
        if (Time.time > lastShotTime + shotCooldown && shooting && Time.time > shotDelay + startTime) {
            switch (shotType) {
                case ShotType.At_Player:
                    shootAtPlayer();
                    break;
                case ShotType.Star:
                    shootStar();
                    break;
                case ShotType.Towards_Center:
                    shootTowardsCenter();
                    break;
                case ShotType.Facing_Direction:
                    shootTowardsFacingDirection();
                    break;
            }
        }
    }

    public void died() {
        shooting = false;
    }

    private void shootAtPlayer() {
        GameObject bullet = enemyBulletPool.getBullet();
        bullet.GetComponent<BulletDamageController>().setDamage(damage);
        Vector3 direction = player.transform.position - transform.position;
        // The bullet starts 0.5 units from the shooter toward the player, and its up axis is set
        // to the aim so the force below pushes it that way.
        bullet.transform.position = transform.position + direction.normalized * 0.5f;
        bullet.transform.up = direction;
        bullet.SetActive(true);

        bullet.GetComponent<Rigidbody>().AddForce(bullet.transform.up * getShotSpeed());
        bullet.GetComponentInChildren<TrailRenderer>().enabled = true;
        sfxManager.playEnemyShotSound();
        lastShotTime = Time.time;
    }

    private void shootStar() {
        // The diagonals are not unit length, but assigning transform.up normalizes the vector, so
        // all eight bullets fly at the same speed.
        List<Vector3> directions = new List<Vector3> {
            new Vector3(-1, 0, 0),
            new Vector3(1, 0, 0),
            new Vector3(0, -1, 0),
            new Vector3(0, 1, 0),
            new Vector3(-1, -1, 0),
            new Vector3(1, 1, 0),
            new Vector3(-1, 1, 0),
            new Vector3(1, -1, 0)
        };
        for (int i = 0; i < directions.Count; i++) {
            GameObject bullet = enemyBulletPool.getBullet();
            bullet.GetComponent<BulletDamageController>().setDamage(damage);
            bullet.transform.up = directions[i];
            bullet.transform.position = transform.position;
            bullet.SetActive(true);
            bullet.GetComponentInChildren<TrailRenderer>().enabled = true;
            bullet.GetComponent<Rigidbody>().AddForce(bullet.transform.up * getShotSpeed());
            sfxManager.playEnemyShotSound();
            // All eight bullets share one time, so the star counts as a single shot, while the
            // shot sound plays eight times.
            lastShotTime = Time.time;
        }
    }

    private void shootTowardsCenter() {
        GameObject bullet = enemyBulletPool.getBullet();
        bullet.GetComponent<BulletDamageController>().setDamage(damage);
        Vector3 direction;
        // Inside the band -15 < x < 15 the shot is vertical, down when above y 6 and up when
        // below; elsewhere it is horizontal, toward x 0. For example, (20, 3) fires left and (0,
        // 10) fires down. At exactly y 6 the horizontal rule applies, so (0, 6) fires left.
        if (transform.position.y > 6 && transform.position.x < 15 && transform.position.x > -15) {
            direction = Vector3.down;
        } else if (transform.position.y < 6 && transform.position.x < 15 && transform.position.x > -15) {
            direction = Vector3.up;
        } else if (transform.position.x < 0) {
            direction = Vector3.right;
        } else {
            direction = Vector3.left;
        }
        bullet.transform.up = direction; 
        bullet.transform.position = transform.position;
        bullet.SetActive(true);
        bullet.GetComponentInChildren<TrailRenderer>().enabled = true;
        bullet.GetComponent<Rigidbody>().AddForce(bullet.transform.up * getShotSpeed());
        sfxManager.playEnemyShotSound();
        lastShotTime = Time.time;
    }

    private void shootTowardsFacingDirection() {
        GameObject bullet = enemyBulletPool.getBullet();
        bullet.GetComponent<BulletDamageController>().setDamage(damage);
        // Uses the child sprite's up axis, so the shot goes wherever the sprite currently points.
        bullet.transform.up = sprite.transform.up;
        bullet.transform.position = transform.position;
        bullet.SetActive(true);
        bullet.GetComponentInChildren<TrailRenderer>().enabled = true;
        bullet.GetComponent<Rigidbody>().AddForce(bullet.transform.up * getShotSpeed());
        sfxManager.playEnemyShotSound();
        lastShotTime = Time.time;
    }

    private float getShotSpeed() {
        if (slowerShots) {
            // Slower shots use half the speed, so 400 becomes 200.
            return dataHolder.enemyBulletSpeed / 2;
        } else {
            return dataHolder.enemyBulletSpeed;
        }
    }

}
