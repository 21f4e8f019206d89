/*
 * Flies an enemy from wherever it stands when setStartingCorner is called toward one of four fixed
 * corner points. While it flies, its child sprite turns gradually to face the flight direction,
 * and died freezes it in place.
 */
using UnityEngine;

public class DiagonalFlyBy : MonoBehaviour, IEnemy
{
    public float speed;

    private Vector3 destination;
    private bool moving = false;
    private float startTime;
    private float journeyLength;
    private Vector3 journeyStartPosition;
    private GameObject sprite;
    private Vector3 turnDirection;

    void Awake() {
        sprite = gameObject.transform.GetChild(0).gameObject;
    }

    void Update() {
        if (moving) {
            turnDirection = destination - journeyStartPosition;
            // Lerping the up vector by 0.1 each frame eases the sprite into the heading instead of
            // snapping it there.
            sprite.transform.up =  Vector3.Lerp(sprite.transform.up, turnDirection, 0.1f);

            // The fraction is elapsed time times speed over the total distance, which gives a
            // constant speed. With speed 5 and a length of 50, the corner is reached after 10
            // seconds, and Lerp clamps past 1, so the enemy then stays there.
            float travelDistance = (Time.time - startTime) * speed / journeyLength;
            transform.position = Vector3.Lerp(journeyStartPosition, destination, travelDistance);
        }
    }

    /// <summary>
    /// An index outside 0 to 3 leaves destination unchanged, so an enemy whose destination was
    /// never set flies toward the origin.
    /// </summary>
    public void setStartingCorner(int cornerIndex) {
        switch (cornerIndex) {
            case 0:
                destination = new Vector3(23, -15, 0);
                break;
            case 1:
                destination = new Vector3(-23, -15, 0);
                break;
            case 2:
                destination = new Vector3(-23, 15, 0);
                break;
            case 3:
                destination = new Vector3(23, 15, 0);
                break;
        }
        startTime = Time.time;
        journeyStartPosition = transform.position;
        journeyLength = Vector3.Distance(journeyStartPosition, destination);
        moving = true;
    }

    public void died() {
        moving = false;
    }

    
}
