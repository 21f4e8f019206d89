using UnityEngine;

//helps wrap the player from one side of the screen to the other if it exceeds past one of the points
public class WrapController : MonoBehaviour
{
    private void Update()
    {
        checkForTeleport();
    }

    /// <summary>
    /// The play area is x from -16 to 16 and y from -10 to 10. Only one axis wraps per frame, and x
    /// is checked first, so crossing a corner wraps y on the next frame.
    /// </summary>
    private void checkForTeleport()
    {
        if (transform.position.x > 16)
        {
            // z is always reset to 0 when wrapping.
            transform.position = new Vector3(-16, transform.position.y, 0);
            return;
        } else if (transform.position.x < -16)
        {
            transform.position = new Vector3(16, transform.position.y, 0);
            return;
        } else if (transform.position.y > 10)
        {
            transform.position = new Vector3(transform.position.x, -10, 0);
            return;
        } else if (transform.position.y < -10)
        {
            transform.position = new Vector3(transform.position.x, 10, 0);
            return;
        }
    }

}
