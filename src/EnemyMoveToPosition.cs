/*
 * Same straight-line move as the origin-bound enemy, but to a destination set on the component,
 * turning the first child sprite and stopping within 0.1 units or on death.
 */
using UnityEngine;

public class EnemyMoveToPosition : MonoBehaviour, IEnemy
{
    public float moveSpeed;
    public Vector3 destination;

    private bool moving;
    private float startTime;
    private float journeyLength;
    private Vector3 journeyStartPosition;
    private GameObject spriteObject;
    private Vector3 turnDirection;

    private void Awake()
    {
        spriteObject = gameObject.transform.GetChild(0).gameObject;
        startTime = Time.time;
        journeyStartPosition = this.transform.position;
        // destination is read here, so it must be set before Awake; changing it later moves the
        // end point but leaves this length, and so the effective speed, based on the old value.
        journeyLength = Vector3.Distance(journeyStartPosition, destination);
        moving = true;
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
    }
}
