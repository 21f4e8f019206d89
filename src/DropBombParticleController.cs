/*
 * Runs a bomb's explosion from a particle child. A fuse coroutine started in Awake calls explode
 * after fuseTime, unless the collision detector calls it first. Exploding hides the parent body,
 * disables its collider and stops it, and particle hits damage asteroids and enemies. Once the
 * burst has finished, the parent object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropBombParticleController : MonoBehaviour
{
    public float fuseTime;
    public float damage;

    private ParticleSystem particles;
    private bool hasStarted = false;
    private IEnumerator detonationCoroutine;
    private BoxCollider boxCollider;
    private SpriteRenderer spriteRenderer;
    private Rigidbody rb;
    private SFXManager sfxManager;
    
    void Awake()
    {
        boxCollider = gameObject.transform.parent.gameObject.GetComponent<BoxCollider>();
        spriteRenderer = gameObject.transform.parent.gameObject.GetComponent<SpriteRenderer>();
        rb = gameObject.transform.parent.gameObject.GetComponent<Rigidbody>();

        // The coroutine object is kept so explode can stop it; otherwise a collision explosion
        // would be followed by a second one when the fuse ran out.
        detonationCoroutine = detonate();
        particles = GetComponent<ParticleSystem>();
        StartCoroutine(detonationCoroutine);
    }


    private void Start() {
        sfxManager = ClassManager.instance.sfxManager;
    }
    
    
   void Update()
   {
        // Checking hasStarted keeps a system that has not played yet from counting as finished and
        // destroying the bomb before it explodes.
        if(hasStarted  && particles.isStopped) {
            Destroy(transform.parent.gameObject);
        }
   }

   public void setDamage(float amount) {
        damage = amount;
    }

    public void OnParticleCollision(GameObject other) {
        if (other.CompareTag("Asteroid") || other.CompareTag("Enemy")) {
            // Each tagged object is expected to carry a BulletTaker, and the particle child is
            // passed as the damage source.
            other.GetComponent<BulletTaker>().doDamage(damage, gameObject);
        }
    }

    public void explode() {
        StopCoroutine(detonationCoroutine);
        sfxManager.playNovaSound();
        // Calling Stop before Play restarts the burst from its beginning, even if particles are
        // already playing.
        particles.Stop();
        particles.Play();
        hasStarted = true;
        boxCollider.enabled = false;
        spriteRenderer.enabled = false;
        rb.velocity = Vector3.zero;
    }

    private IEnumerator detonate() {
        yield return new WaitForSeconds(fuseTime);
        explode();
    }
}
