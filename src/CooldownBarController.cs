/*
 * Fills an Image from 0 to 1 between the moment newEndTime is called and the given end time.
 * waveEnded empties it, and refresh jumps a filling bar to full.
 */
using UnityEngine;
using UnityEngine.UI;

public class CooldownBarController : MonoBehaviour
{
    private Image image;
    private float endTime;
    private float startTime;

    private bool filling;
    private void Awake()
    {
        image = gameObject.GetComponent<Image>();
    }

    private void Update()
    {
        if(filling == true)
        {
            // E.g. started at 10 s with an end of 14 s, the fill is 0.5 at 12 s. Image clamps
            // fillAmount to 1, which ends filling once the end time passes.
            image.fillAmount = ((Time.time - startTime)/(endTime - startTime));

            if(image.fillAmount == 1)
            {
                filling = false;
            }
        }
    }

    public void newEndTime(float newTime)
    {
        endTime = newTime;
        startTime = Time.time;
        filling = true;
    }

    public void waveEnded()
    {
        filling = false;
        image.fillAmount = 0;
    }

    public void refresh()
    {
        if(filling == true)
        {
            filling = false;
            image.fillAmount = 1;
        }
    }
}
