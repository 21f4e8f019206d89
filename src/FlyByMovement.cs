/*
 * Flies an enemy horizontally from one side to the other once setStartingSide is called; until
 * then it stays still, and died freezes it.
 */
using UnityEngine;

public class FlyByMovement : MonoBehaviour, IEnemy
{
    public float speed;

    private Vector3 destination;
    private bool moving;
    private float startTime;
    private float journeyLength;
    private Vector3 journeyStartPosition;
    private GameObject sprite;
    private Vector3 turnDirection;

    private void Awake()
    {
        sprite = gameObject.transform.GetChild(0).gameObject;
    }

    private void Update()
    {
        if (moving)
        {
            // Heading is taken from start to destination, so it is the same on every frame.
            turnDirection = destination - journeyStartPosition;
            sprite.transform.up = Vector3.Lerp(sprite.transform.up, turnDirection, .1f);

            float distCovered = (Time.time - startTime) * speed;
            float fracJourney = distCovered / journeyLength;
            transform.position = Vector3.Lerp(journeyStartPosition, destination, fracJourney);
        }
    }

    public void setStartingSide(Side side)
    {
        // Starting on the left sends it to x 30, otherwise to x -30, keeping its current y; the
        // clamped Lerp then leaves it parked there.
        destination = side == Side.Left ?
            new Vector3(30, this.transform.position.y, 0) :
            new Vector3(-30, this.transform.position.y, 0);
        startTime = Time.time;
        journeyStartPosition = this.transform.position;
        journeyLength = Vector3.Distance(journeyStartPosition, destination);
        moving = true;
    }

    public void died()
    {
        moving = false;
    }
}
