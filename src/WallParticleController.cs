/*
 * Damages objects tagged Asteroid or Enemy when this object's particles hit them, using the amount
 * last set through setDamage; particle hits on anything else are ignored.
 */
using UnityEngine;

public class WallParticleController : MonoBehaviour
{
    public float damageAmount;

    public void setDamage(float amount)
    {
        damageAmount = amount;
    }

    public void OnParticleCollision(GameObject other)
    {
        //if they are asteroids or enemies
        if (other.CompareTag("Asteroid") || other.CompareTag("Enemy"))
        {
            // The hit object must carry a BulletTaker, and this wall object is passed as the
            // damage source.
            other.GetComponent<BulletTaker>().doDamage(damageAmount, gameObject);
        }
    }
}
