/*
 * Runs an enemy land mine. A fuse coroutine started in Awake explodes the mine after fuseTime,
 * unless a player collision sets it off first. Exploding plays the particle burst, hides the
 * parent and disables its collider, and particle hits damage the player. The parent is destroyed
 * once the particles stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyLandMineController : MonoBehaviour
{
    public float damage;
    public float fuseTime;

    private ParticleSystem particles;
    private SpriteRenderer spriteRenderer;
    private bool hasStarted = false;
    private BoxCollider boxCollider;
    private IEnumerator detonationCoroutine;
    private SFXManager sfxManager;
    private EnemyScalingManager enemyScalingManager;

    private void Awake() {
        boxCollider = gameObject.transform.parent.gameObject.GetComponent<BoxCollider>();
        spriteRenderer = gameObject.transform.parent.gameObject.GetComponent<SpriteRenderer>();
        particles = GetComponent<ParticleSystem>();
        detonationCoroutine = detonate();
        // Kept so explode can cancel the fuse; otherwise an early explosion would happen again
        // when the fuse runs out.
        StartCoroutine(detonationCoroutine);
    }

    private void Start() {
        sfxManager = ClassManager.instance.sfxManager;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
    }

   void Update()
   {
        // Waiting for hasStarted keeps a not-yet-played system from counting as finished and
        // destroying the mine early.
        if(hasStarted  && particles.isStopped) {
            Destroy(transform.parent.gameObject);
        }
   }

   public void setDamage(float amount) {
        damage = amount;
    }

    public void explode() {
        StopCoroutine(detonationCoroutine);
        sfxManager.playNovaSound();
        particles.Stop();
        particles.Play();
        hasStarted = true;
        boxCollider.enabled = false;
        spriteRenderer.enabled = false;
    }
    
    private IEnumerator detonate() {
        yield return new WaitForSeconds(fuseTime);
        explode();
    }

    public void OnParticleCollision(GameObject other) {
        if (other.CompareTag("Player")) {
            // Damage is scaled at each hit, and the mine's particle object is passed as the
            // source.
            other.gameObject.GetComponent<PlayerDamageTaker>().hitPlayer(gameObject, enemyScalingManager.getScaledDamage(damage));
        }
    }
}
