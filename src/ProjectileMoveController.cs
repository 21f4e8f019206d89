/*
 * Moves its object along its own up axis every frame at speed units per second, scaled by frame
 * time so speed does not depend on frame rate.
 */
using UnityEngine;

public class ProjectileMoveController : MonoBehaviour
{
    public float speed;

    public void setSpeed(float toSet)
    {
        speed = toSet;
    }

    private void Update()
    {
        transform.Translate(new Vector3(0f, 1f, 0f) * Time.deltaTime * speed);
    }
}
