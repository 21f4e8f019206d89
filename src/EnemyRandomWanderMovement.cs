/*
 * Wanders an enemy between random points of a fixed area, picking a new point each time it comes
 * within 0.1 units of the current one, until died stops it.
 */
using UnityEngine;

public class EnemyRandomWanderMovement : MonoBehaviour, IEnemy
{
    public float speed;
    
    private bool moving;
    private Vector3 destination;
    private float directionStartTime;
    private float journeyLength;
    private Vector3 journeyStartPosition;
    private Vector3 turnDirection;
    private GameObject spriteObject;
    private EnemyIntervalShooter enemyIntervalShooter;

    private void Awake()
    {
        enemyIntervalShooter = gameObject.GetComponent<EnemyIntervalShooter>();
        spriteObject = gameObject.transform.GetChild(0).gameObject;
        setNewDestination();
        moving = true;
    }

    private void Update()
    {
        if (!moving) return;

        turnDirection = destination - this.transform.position;
        spriteObject.transform.up = Vector3.Lerp(spriteObject.transform.up, turnDirection, .1f);

        float distCovered = (Time.time - directionStartTime) * speed;
        float fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(journeyStartPosition, destination, fracJourney);

        if (Vector3.Distance(this.transform.position, destination) < 0.1f)
        {
            setNewDestination();
        }
    }

    public void died()
    {
        moving = false;
    }

    private void setNewDestination()
    {
        // Random.Range with floats picks x in -15..15 and y in -8..8, both ends inclusive, at z 0.
        float randomX = Random.Range(-15f, 15f);
        float randomY = Random.Range(-8f, 8f);

        destination = new Vector3(randomX, randomY, 0);
        // Each leg restarts the clock and the start point, so speed stays constant per leg; a
        // point very near the current position gives a tiny length and is reached almost at once.
        directionStartTime = Time.time;
        journeyStartPosition = this.transform.position;
        journeyLength = Vector3.Distance(journeyStartPosition, destination);
    }
}
