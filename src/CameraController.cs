/*
 * Each physics step, moves the camera a fraction of the way toward the player on x and y, and
 * keeps z fixed at -10.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float followSpeed;
    private GameObject player;
    void Start()
    {
        player = ClassManager.instance.player;
    }

    private void FixedUpdate()
    {
        Vector3 currPos = gameObject.transform.position;
        Vector3 dest = player.transform.position;
        // The lerp fraction is followSpeed times the step time. E.g. 5 with a 0.02 s step closes
        // 10 percent of the gap, and Mathf.Lerp caps the fraction at 1.
        float differenceAndSpeed = followSpeed * Time.deltaTime; //how far to move
       
        Vector3 newPos;
        newPos.x = Mathf.Lerp(currPos.x, dest.x, differenceAndSpeed);
        newPos.y = Mathf.Lerp(currPos.y, dest.y, differenceAndSpeed);
        newPos.z = -10;

        //apply new values
        gameObject.transform.position = newPos;
    }
}
