/*
 * Makes its object's scale swing smoothly between 1.5 and 2.25 on x and y, repeating every half
 * second, with z set to 0.
 */
using UnityEngine;

public class PulseController : MonoBehaviour
{
    private void Update()
    {
        if (gameObject.activeSelf)
        {
            // PingPong over 0.75 at triple speed covers the range up and back in 0.5 seconds.
            float pulseAmount = 1.5f + Mathf.PingPong(Time.time * 3, 0.75f);
            gameObject.transform.localScale = new Vector3(pulseAmount, pulseAmount, 0f);
        }
    }
}
