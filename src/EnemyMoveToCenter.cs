/*
 * Moves an enemy in a straight line from where it stands at Awake to the world origin, turning its
 * first child sprite toward the target, and stops on arrival or on death. A boss instance also
 * reports its death to the stats manager.
 */
using UnityEngine;

public class EnemyMoveToCenter : MonoBehaviour, IEnemy
{
    public float moveSpeed;
    public bool isBoss;

    private Vector3 destination;
    private bool moving;
    private float startTime;
    private float journeyLength;
    private Vector3 journeyStartPosition;
    private GameObject spriteObject;
    private Vector3 turnDirection;
    private StatsManager statsManager;

    private void Awake()
    {
        spriteObject = gameObject.transform.GetChild(0).gameObject;
        // Start time and start position are captured here, so the object must already be placed
        // when Awake runs, and the journey clock starts now rather than at the first Update.
        startTime = Time.time;
        journeyStartPosition = this.transform.position;
        destination = Vector3.zero;
        journeyLength = Vector3.Distance(journeyStartPosition, destination);
        moving = true;
    }

    void Start()
    {
        statsManager = ClassManager.instance.statsManager;
    }

    private void Update()
    {
        if (!moving) return;

        turnDirection = destination - this.transform.position;
        spriteObject.transform.up = Vector3.Lerp(spriteObject.transform.up, turnDirection, .1f);

        float distCovered = (Time.time - startTime) * moveSpeed;
        float fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(journeyStartPosition, destination, fracJourney);

        if (Vector3.Distance(this.transform.position, destination) < 0.1f)
        {
            moving = false;
        }
    }

    public void died()
    {
        moving = false;
        if (isBoss) statsManager.bossWasKilled();
    }
}
