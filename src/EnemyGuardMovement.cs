/*
 * Moves an enemy 3 units away from the side it spawned on, at constant speed, while its sprite
 * turns toward the player. setSpawnSide sets the target and starts the move, and died stops it. If
 * the enemy carries a PivotShooter, it stops on arrival and hands over to that shooter.
 */
using UnityEngine;

public class EnemyGuardMovement : MonoBehaviour, IEnemy
{
    public float moveSpeed;

    private Vector3 destination;
    private bool moving = false;
    private float startTime;
    private float journeyLength;
    private Vector3 journeyStartPosition;
    private GameObject spriteObject;
    private Vector3 turnDirection;
    private GameObject player;
    
    void Awake() {
        spriteObject = gameObject.transform.GetChild(0).gameObject;
        // Time and position are captured in Awake, so the move is timed from spawn rather than
        // from the setSpawnSide call.
        startTime = Time.time;
        journeyStartPosition = transform.position;
    }

    private void Start() {
        player = ClassManager.instance.player;
    }

    void Update()
    {
        if (!moving) {
            return;
        }
        turnDirection = player.transform.position - transform.position;
        spriteObject.transform.up =  Vector3.Lerp(spriteObject.transform.up, turnDirection, 0.1f);
        //Move toward destination
        float travelDistance = (Time.time - startTime) * moveSpeed / journeyLength;
        transform.position =  Vector3.Lerp(journeyStartPosition, destination, travelDistance);

        //Check if shooter needs to pivot
        if (Vector3.Distance(transform.position, destination) < 0.1f) {
            PivotShooter shooter = gameObject.GetComponent<PivotShooter>();
            if (shooter != null) {
                moving = false;
                shooter.startPivoting(); 
            }
        }
    }

    public void setSpawnSide(Side side) { 
        switch (side) {
            case Side.Top:
                // Because the offsets are subtracted, Top ends 3 below the spawn point, Bottom 3
                // above, Left 3 to the right and Right 3 to the left.
                destination = transform.position - new Vector3(0, 3, 0);
                break;
            case Side.Bottom:
                destination = transform.position - new Vector3(0, -3, 0);
                break;
            case Side.Left:
                destination = transform.position - new Vector3(-3, 0, 0);
                break;
            case Side.Right:
                destination = transform.position - new Vector3(3, 0, 0);
                break;
        }
        journeyLength = Vector3.Distance(journeyStartPosition, destination);
        moving = true;
        PivotShooter shooter = gameObject.GetComponent<PivotShooter>();
        if (shooter != null) {
            // The shooter gets the side now, so its offset is ready before pivoting starts.
            shooter.setOffset(side);
        }
    }

    public void died() {
        moving = false;
    }
}
