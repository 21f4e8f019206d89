/*
 * Passes its stored damage amount to any Asteroid- or Enemy-tagged object its particles collide
 * with, and names this object as the damage source.
 */
using UnityEngine;

public class BombParticleController : MonoBehaviour
{
    public float damageAmount;
    public void setDamage(float amount)
    {
        damageAmount = amount;
    }
    public void OnParticleCollision(GameObject other)
    {
        if (other.tag == "Asteroid" || other.tag == "Enemy")
        {
            other.GetComponent<BulletTaker>().doDamage(damageAmount, gameObject);
        }
    }
}
