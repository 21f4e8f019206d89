/*
 * Deals a set damage to asteroids and enemies hit by this object's particles. setDamageAndUse
 * stores the damage and restarts the particle system, and each collision with an object tagged
 * Asteroid or Enemy passes that damage and this object to the target's BulletTaker.
 */
using UnityEngine;

public class NovaParticleController : MonoBehaviour {

    public float damage;
    private ParticleSystem particles;

    private void Awake() {
        particles = GetComponent<ParticleSystem>();
    }

    public void setDamageAndUse(float amount) {
        damage = amount;
        // Stopping before playing restarts the burst even when the system is still emitting.
        particles.Stop();
        particles.Play();
    }

    public void OnParticleCollision(GameObject other) {
        if (other.CompareTag("Asteroid") || other.CompareTag("Enemy")) {
            // Any object tagged Asteroid or Enemy must carry a BulletTaker component.
            other.GetComponent<BulletTaker>().doDamage(damage, gameObject); 
        }
    }
}
