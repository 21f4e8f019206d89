/*
 * Decides what happens when an object touches a Wall-tagged collider, according to its
 * inspector-set ObjectType. Pooled bullets go back to their pool, and player shots are also
 * counted as misses. Asteroids and enemies go through BulletTaker.kill without score, which
 * removes them at once. The player takes one point of damage through its own damage taker. Generic
 * projectiles count as misses and are destroyed. Coins are destroyed on trigger contact with a
 * wall, and the collision path only logs for them.
 */
using UnityEngine;

public class DestroyOnWall : MonoBehaviour
{
    /* Needs to know which object type this is so it can return the object to the correct pool instead of destroying the object when it hits a wall*/
    public enum ObjectType
    {
        Bullet, //pooling - player
        EnemyBullet, //pooling - enemy
        Enemy, 
        Player,
        Asteroid, //pooling
        Generic_Projectile, //destroy on hit
        Coin //destroy on hit
    }

    public ObjectType type;
    private EnemyBulletPool enemyBulletPool;
    private PlayerBulletPooling playerBulletPool;
    private StatsManager statsManager;
    private void Start()
    {
        enemyBulletPool = ClassManager.instance.enemyBulletPool;
        playerBulletPool = ClassManager.instance.playerBulletPooling;
        statsManager = ClassManager.instance.statsManager;
    }
    public void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.CompareTag("Wall"))
        {
            switch (type)
            {
                default:
                    Debug.Log("Unknown ObjectType");
                    break;

                case ObjectType.Coin:
                    Debug.Log("collider");
                    break;

                case ObjectType.Asteroid:
                    // With giveScore false, kill skips the explosion and score and returns the
                    // asteroid straight to its pool.
                    gameObject.GetComponent<BulletTaker>().kill(false, false, KilledBy.Unknown);
                    break;

                case ObjectType.Bullet:
                    playerBulletPool.returnBullet(gameObject);
                    statsManager.bulletMissedTarget();
                    break;

                case ObjectType.EnemyBullet:
                    enemyBulletPool.returnBullet(gameObject);
                    break;

                case ObjectType.Enemy:
                    gameObject.GetComponent<BulletTaker>().kill(false, false, KilledBy.Unknown);
                    break;

                case ObjectType.Player:
                    // The player is passed as its own damage source.
                    gameObject.GetComponent<PlayerDamageTaker>().hitPlayer(gameObject, 1f);
                    break;

                //destroy on hit
                case ObjectType.Generic_Projectile:
                    statsManager.bulletMissedTarget();
                    Destroy(gameObject);
                    break;
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Wall") && type == ObjectType.Coin)
        {
            Destroy(gameObject);
        }
    }
}
