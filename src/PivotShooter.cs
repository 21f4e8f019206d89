/*
 * Swings the first child's sprite back and forth around a base angle chosen by the side it sits
 * on, from startPivoting until died. The angle is maxRotation times the sine of time times
 * turnSpeed, plus the side offset; setOffset should be called first so the swing is centred
 * correctly.
 */
using UnityEngine;

public class PivotShooter : MonoBehaviour, IEnemy
{

    public float turnSpeed;
    public float maxRotation;

    private GameObject sprite;

    private bool pivoting;

    private float rotationOffset;

    private void Awake() {
        // The first child must be the sprite; the root itself is not rotated.
        sprite = transform.gameObject.transform.GetChild(0).gameObject;
    }


    void Update() {
        // Example: maxRotation 45 on Side.Right swings between 45 and 135 degrees; Time.time is
        // scaled, so the swing holds still while paused.
        if (pivoting) sprite.transform.rotation = Quaternion.Euler(0, 0, maxRotation * Mathf.Sin(Time.time * turnSpeed) + rotationOffset);
    }

    /// <summary>
    /// A side without a case keeps the previous offset, which starts at 0.
    /// </summary>
    public void setOffset(Side side) {
        // sets the apropriate rotation offset based on which side its on
        switch (side) {
            case Side.Left:
                rotationOffset = -90;
                break;
            case Side.Right:
                rotationOffset = 90;
                break;
            case Side.Bottom:
                rotationOffset = 0;
                break;
            case Side.Top:
                rotationOffset = 180;
                break;
        }
    }

    public void startPivoting() {
        pivoting = true;
    }

    public void died() {
        // Stops updates and leaves the sprite at its last angle.
        pivoting = false;
    }

    
}
