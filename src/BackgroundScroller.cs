using UnityEngine;

public class BackgroundScroller : MonoBehaviour
{
    public float horSpeed;
    public float vertSpeed;
    private float xLeftPos;
    private float xRightPos;
    private bool movingLeft;
    private bool movingDown;
    private float yUpPos;
    private float yDownPos;
    private Vector3 horizontalDirection;
    private Vector3 verticalDirection;
    /// <summary>
    /// Drifts inside a fixed box from -53 to 14.4 on x and -38 to 22 on y, flipping direction once
    /// it passes an edge.
    /// </summary>
    void Awake()
    {
        verticalDirection = Vector3.up;
        horizontalDirection = Vector3.right;

        yDownPos = -38;
        yUpPos = 22;

        xLeftPos = -53;
        xRightPos = 14.4f;
    }

    // Update is called once per frame
    void Update()
    {
        //move vertically
        transform.Translate(verticalDirection * (vertSpeed * Time.deltaTime));
        // Checked after the move, so the position can overshoot a bound by up to one frame of
        // travel before the flip.
        checkVerticalDirectionSwitch();

        //move horizontally
        transform.Translate(horizontalDirection * (horSpeed * Time.deltaTime));
        checkHorDirectionSwitch();
    }

    /// <summary>
    /// The movingDown flag stops the flip from toggling every frame while still outside the bound.
    /// It starts false with direction up, so the first flip happens at the top.
    /// </summary>
    private void checkVerticalDirectionSwitch()
    {
        //if below down point and moving down
        if (transform.position.y < yDownPos && movingDown == true)
        {
            movingDown = false;
            verticalDirection = Vector3.up;
        }

        //if above up point and moving up
        else if(transform.position.y > yUpPos && movingDown == false)
        {
            movingDown = true;
            verticalDirection = Vector3.down;
        }
    }

    /// <summary>
    /// Same pattern as the vertical check. movingLeft starts false with direction right, so the
    /// first flip happens past xRightPos.
    /// </summary>
    private void checkHorDirectionSwitch()
    {
        //if left of left point and moving left
        if (transform.position.x < xLeftPos && movingLeft == true)
        {
            movingLeft = false;
            horizontalDirection = Vector3.right;
        }

        //if right of right point and moving right
        else if(transform.position.x > xRightPos && movingLeft == false)
        {
            movingLeft = true;
            horizontalDirection = Vector3.left;
        }
    }
}
