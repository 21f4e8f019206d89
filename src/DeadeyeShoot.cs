/*
 * Fires pooled enemy bullets straight at the player's current position. Start replaces the
 * inspector damage with the scaled value, once per instance. Each shot takes a bullet from the
 * enemy pool and sets its damage. It then places the bullet half a unit from the sprite along the
 * aim line, enables its trail and pushes it with the shared enemy bullet speed.
 */
using UnityEngine;

public class DeadeyeShoot : MonoBehaviour, IEnemyShoot
{
    public float damage;
    private GameObject sprite, player;
    private EnemyBulletPool bulletPool;
    private EnemyScalingManager enemyScalingManager;
    private DataHolder dataHolder;
    private SFXManager sfxManager;
    private void Awake()
    {
        sprite = gameObject.transform.GetChild(0).gameObject;
    }

    private void Start()
    {
        /*default values for enemy ship*/
        dataHolder = ClassManager.instance.dataHolder;
        player = ClassManager.instance.player;
        bulletPool = ClassManager.instance.enemyBulletPool;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        sfxManager = ClassManager.instance.sfxManager;
        damage = enemyScalingManager.getScaledDamage(damage);
    }

    public void shoot(Vector3 direction)
    {
        Vector3 shootDir = player.transform.position - transform.position ;
        var bullet = bulletPool.getBullet();
        bullet.GetComponent<BulletDamageController>().setDamage(damage);
        bullet.SetActive(true);
        // Offsetting along the normalized aim line starts the bullet 0.5 units out from the sprite
        // rather than at its centre.
        bullet.transform.position = sprite.transform.position + shootDir.normalized * 0.5f;
        bullet.transform.up = shootDir;
        //set trails
        var trail = bullet.GetComponentInChildren<TrailRenderer>();
        trail.enabled = true;
        bullet.GetComponent<Rigidbody>().AddForce(bullet.transform.up * dataHolder.enemyBulletSpeed);

        sfxManager.playEnemyShotSound();
    }
}
