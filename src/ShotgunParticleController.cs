/*
 * Passes the stored damage to the BulletTaker of any asteroid or enemy hit by this object's
 * particles, naming this object as the source.
 */
using UnityEngine;

public class ShotgunParticleController : MonoBehaviour
{
    public int damageAmount;

    public void setDamage(int amount)
    {
        damageAmount = amount;
    }

    /// <summary>
    /// Unity calls this for particle collisions; a target tagged Asteroid or Enemy must carry a
    /// BulletTaker.
    /// </summary>
    public void OnParticleCollision(GameObject other)
    {
        if (other.CompareTag("Asteroid") || other.CompareTag("Enemy"))
        {
            other.GetComponent<BulletTaker>().doDamage(damageAmount, this.gameObject);
        }
    }
}
