/*
 * Jitters the main camera around its starting local position while a shake timer runs down, then
 * snaps it back when the timer ends.
 */
using UnityEngine;

public class ScreenShakeManager : MonoBehaviour
{
    public float shakeIntensity;
    public float stopSpeed;
    private Vector3 restPosition;
    private float shakeDuration;
    private GameObject camObject;

    private PauseManager pauseManager;
    private SoundSettingsManager soundSettingsManager;


    void Awake()
    {
        camObject = Camera.main.gameObject;
        restPosition = camObject.transform.localPosition;
    }

    void Start()
    {
        soundSettingsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SoundSettingsManager>();
        pauseManager = ClassManager.instance.pauseManager;
    }

    void Update()
    {
        // While paused the timer stops, and the camera keeps its last offset.
        if(pauseManager.isPaused)
        {
            return;
        }

        if(shakeDuration > 0f)
        {
            camObject.transform.localPosition = restPosition + Random.insideUnitSphere * shakeIntensity;
            // With stopSpeed 2, the 0.3 set by shakeScreen lasts about 0.15 seconds.
            shakeDuration -= Time.deltaTime * stopSpeed;
        }
        else
        {
            shakeDuration = 0f;
            camObject.transform.localPosition = restPosition;
        }
    }

    public void shakeScreen()
    {
        // Does nothing when screen shake is off in the settings. A new call restarts the timer
        // rather than adding to it.
        if(soundSettingsManager.screenShake)
        {
            shakeDuration = 0.3f;
        }
    }
}
