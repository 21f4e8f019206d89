/*
 * Spins the object about its z axis by a random step of up to 0.1 degrees each frame, and holds
 * still while the shared pause flag is set.
 */
using UnityEngine;

public class AsteroidSpinController : MonoBehaviour
{
    private float speed;
    private PauseManager pauseManager;
    private void Awake()
    {
        speed = Random.Range(-0.1f, 0.1f);
    }

    private void Start()
    {
        pauseManager = ClassManager.instance.pauseManager;
    }

    // Update is called once per frame
    void Update()
    {
        if (pauseManager.isPaused == false) transform.Rotate(new Vector3(0, 0, speed));
    }

}
