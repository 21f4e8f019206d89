/*
 * Applies laser particle hits: a player laser damages Asteroid or Enemy objects, and an enemy
 * laser damages the Player with damage scaled at each hit.
 */
using UnityEngine;

public class LaserParticleController : MonoBehaviour
{
    public bool isPlayer;
    public float damage;

    private EnemyScalingManager enemyScalingManager;

    private void Start()
    {
        
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        
    }

    public void setDamage(float amount)
    {
        damage = amount;
    }

    public void OnParticleCollision(GameObject other)
    {
        // isPlayer picks the target set, so a player laser never hurts the player and an enemy
        // laser hurts only the player.
        if (isPlayer)
        {
            if (other.CompareTag("Asteroid"))
                other.GetComponent<BulletTaker>().doDamage(damage, gameObject);
            else if (other.CompareTag("Enemy"))
            {
                other.GetComponent<BulletTaker>().doDamage(damage, gameObject);
            }
        }
        else
        {
            if (other.gameObject.CompareTag("Player"))
            {
               
                // Enemy laser damage is scaled at each hit, as mine damage is, so the owners hand on
                // the unscaled value.
                other.gameObject.GetComponent<PlayerDamageTaker>().hitPlayer(gameObject, enemyScalingManager.getScaledDamage(damage));
            }
        }
    }
}
