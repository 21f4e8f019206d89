/*
 * Runs the explosion of a land mine from a child particle system, damages Asteroid or Enemy
 * objects the particles hit, and removes the whole mine once the particles finish.
 */
using UnityEngine;

public class LandMineParticleController : MonoBehaviour
{
    public float damage;
    private ParticleSystem particles;
    private SpriteRenderer spriteRenderer;

    private Rigidbody rb;

    private bool hasStarted;

    private SFXManager sfxManager;



    private void Awake()
    {
        // The Rigidbody and SpriteRenderer are read from the parent, so this must sit on a child
        // of an object that has both.
        rb = transform.parent.gameObject.GetComponent<Rigidbody>();
        spriteRenderer = transform.parent.gameObject.GetComponent<SpriteRenderer>();
        particles = GetComponent<ParticleSystem>();
    }

    private void Start()
    {
        sfxManager = ClassManager.instance.sfxManager;
    }

    void Update()
    {

        // hasStarted keeps a particle system that has not yet played, and so counts as stopped,
        // from destroying the mine before explode is called.
        if(hasStarted && particles.isStopped)
        {
            Destroy(transform.parent.gameObject);
        }

    }

    public void setDamage(float amount)
    {
        damage = amount;
    }

    public void explode()
    {
        sfxManager.playNovaSound();
        particles.Play();
        spriteRenderer.enabled = false;
        rb.velocity = Vector3.zero;
        hasStarted = true;

    }


    /// <summary>
    /// Only Asteroid and Enemy tags take damage here, and each hit object must have a BulletTaker.
    /// </summary>
    public void OnParticleCollision(GameObject other)
    {
        if (other.CompareTag("Asteroid"))
            other.GetComponent<BulletTaker>().doDamage(damage, gameObject);
        else if (other.CompareTag("Enemy"))
        {
            other.GetComponent<BulletTaker>().doDamage(damage, gameObject);
        }
    }
}
