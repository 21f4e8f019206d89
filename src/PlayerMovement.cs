/*
 * Moves the player by adding physics forces and turns the sprite child to face the direction of
 * travel. The move methods push along the object's own up and right axes with moveSpeed plus the
 * engine bonus. boost adds a one-off impulse along the sprite's facing, limited by a cooldown.
 * Update re-aims the sprite every frame from the rigidbody's velocity, so the boost direction
 * follows the latest movement.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed;
    public float boostSpeed;

    public float timeBetweenBoosts;
    public bool canBoost;

    private Rigidbody rigidBody;
    private int engineUpgradeCount;

    /// <summary>
    /// The first child, whose up axis is treated as the player's facing.
    /// </summary>
    private GameObject spriteObject;
    private float lastBoostTime;

    private void Awake()
    {
        spriteObject = transform.GetChild(0).gameObject;
        rigidBody = gameObject.GetComponent<Rigidbody>();
        // Sets the last boost a full cooldown in the past, so the first boost is available right
        // away.
        lastBoostTime = Time.time - timeBetweenBoosts;
    }

    private void Update()
    {
        setFacingDirection();
    }


    public void moveForward()
    {
        rigidBody.AddForce(transform.up * getAdjustedMoveSpeed());
    }

    public void moveBackward()
    {
        rigidBody.AddForce(transform.up * -getAdjustedMoveSpeed());
    }

    public void turnLeft()
    {
        // Turning is done as a sideways push along the object's right axis, not as a rotation.
        rigidBody.AddForce(transform.right * -getAdjustedMoveSpeed());
    }

    public void turnRight()
    {
        rigidBody.AddForce(transform.right * getAdjustedMoveSpeed());
    }

    public void boost()
    {
        if (canBoost == false)
        {
            return;
        }

        // The cooldown check is strict: a boost is allowed only once more than timeBetweenBoosts
        // has passed since the last one.
        if (lastBoostTime + timeBetweenBoosts < Time.time)
        {
            rigidBody.AddForce((getPlayerFacingDirection() * boostSpeed), ForceMode.Impulse);
            lastBoostTime = Time.time;
        }
    }

    public void resetPlayerPosition()
    {
        rigidBody.velocity = new Vector3(0f, 0f, 0f);
        gameObject.transform.position = new Vector3(0f, 0f, 0f);
        gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
    }

    public Vector3 getPlayerFacingDirection()
    {
        return spriteObject.transform.up;
    }

    public void giveEngineUpgrade()
    {
        // Each upgrade adds 5 to the force used by every move method through getAdjustedMoveSpeed.
        engineUpgradeCount += 5;
    }

    public void removeEngineUpgrade()
    {
        engineUpgradeCount -= 5;
    }

    public void giveBoost()
    {
        canBoost = true;
    }

    public string getEngineUpgradeString()
    {
        // Example: two upgrades give a count of 10 and "+30%"; zero gives "+0%". One removal below
        // zero gives -15 and "-15%", which already carries its sign.
        int percent = 15 * (engineUpgradeCount / 5);
        if (percent > -1)
        {
            return "+" + percent.ToString() + "%";
        }
        return percent.ToString() + "%";
    }
    public string getBoostString()
    {
        if (canBoost == false)
        {
            return "False";
        }
        return "True";
    }
    private void setFacingDirection()
    {
        // Example: velocity (0, 1) gives 0 degrees, so the sprite points up; velocity (1, 0) gives
        // -90 degrees, so it points right. Zero velocity also yields 0, so a resting player faces
        // up.
        float angle = Mathf.Atan2(-rigidBody.velocity.x, rigidBody.velocity.y) * Mathf.Rad2Deg;
        spriteObject.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    private float getAdjustedMoveSpeed()
    {
        return moveSpeed + engineUpgradeCount;
    }
}
