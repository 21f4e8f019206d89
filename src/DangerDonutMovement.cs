/*
 * Moves a boss in straight timed legs between random points and turns its sprite toward the
 * current target. The first leg runs from the spawn position to the origin. Each arrival picks a
 * new point within x -15..15 and y -8..8, starts a new leg from the current position and switches
 * on the donut particle ring. From the second new destination on, the ring uses the damage
 * material and its particle collisions are enabled. When kill calls died, movement stops, the ring
 * hides and the boss kill is reported to the stats manager.
 */
using UnityEngine;

public class DangerDonutMovement : MonoBehaviour, IEnemy
{
    public float speed;
    public Material damageMaterial;
    private bool moving;
    private Vector3 destination;
    private float directionStartTime, journeyLength;
    private Vector3 journeyStartPosition;
    private Vector3 turnDirection;
    private GameObject spriteObject;
    private GameObject donut;
    private ParticleSystemRenderer renderMod;
    private ParticleSystem particles;
    private int destCounter, tempDamage;
    private StatsManager statsManager;
    private void Awake()
    {
        donut = transform.GetChild(2).gameObject;
        particles = donut.GetComponent<ParticleSystem>();
        renderMod = particles.GetComponent<ParticleSystemRenderer>();

        destination = new Vector3(0, 0, 0);
        directionStartTime = Time.time;
        journeyStartPosition = transform.position;
        journeyLength = Vector3.Distance(journeyStartPosition, destination);
        spriteObject = gameObject.transform.GetChild(0).gameObject;
        moving = true;
    }

    private void Start()
    {
        statsManager = ClassManager.instance.statsManager;
    }

    private void Update()
    {
        if (moving == false) return;
        turnDirection = destination - transform.position;
        spriteObject.transform.up = Vector3.Lerp(spriteObject.transform.up, turnDirection, 0.1f);

        float distCovered = (Time.time - directionStartTime) * speed;
        // The fraction is elapsed time times speed over leg length. E.g. speed 2 on a 10-unit leg
        // gives 0.5 after 2.5 s. Vector3.Lerp caps it at 1, so the boss settles on the target and
        // the 0.1 check below fires.
        float fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(journeyStartPosition, destination, fracJourney);

        if (Vector3.Distance(transform.position, destination) < 0.1f)
        {
            if (donut.activeSelf == false) donut.SetActive(true);
            setNewDestination();
        }
    }

    public void died()
    {
        moving = false;
        donut.SetActive(false);
        statsManager.bossWasKilled();
    }

    private void setNewDestination()
    {
        float randomX = Random.Range(-15f, 15);
        float randomY = Random.Range(-8f, 8f);
        destination = new Vector3(randomX, randomY, 0);

        directionStartTime = Time.time;
        journeyStartPosition = transform.position;
        journeyLength = Vector3.Distance(journeyStartPosition, destination);

        destCounter++;

        //donut starts dealing damage after the 2nd dest
        if(destCounter > 1)
        {
            renderMod.material = damageMaterial;
            var collisionModule = particles.collision;
            collisionModule.enabled = true;
        }
    }

}
