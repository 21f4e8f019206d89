/*
 * Waits until the object comes within 0.1 units of destination, then plays every laser particle
 * system once. After that it spins the first child sprite by spinSpeed degrees each physics step
 * while the game is not paused.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyWindmillLaser : MonoBehaviour
{
    public Vector3 destination;
    public float damage;
    public float spinSpeed;
    public List<ParticleSystem> lasers;

    private bool arrived;
    private GameObject spriteObject;
    private EnemyScalingManager enemyScalingManager;
    private PauseManager pauseManager;

    private void Awake()
    {
        spriteObject = gameObject.transform.GetChild(0).gameObject;
    }

    private void Start()
    {
        pauseManager = ClassManager.instance.pauseManager;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        for (int i = 0; i < lasers.Count; i++)
        {
            // Damage reaches each laser's controller in Start, before any laser plays.
            lasers[i].GetComponent<LaserParticleController>().setDamage(damage);
        }
    }

    private void FixedUpdate()
    {
        if (arrived && !pauseManager.isPaused)
        {
            spriteObject.transform.Rotate(new Vector3(0, 0, spinSpeed));
        } 
        else if (!arrived && Vector3.Distance(this.transform.position, destination) < 0.1f)
        {
            arrived = true;
            startLasers();
        }
    }

    private void startLasers()
    {
        for (int i = 0; i < lasers.Count; i++)
        {
            lasers[i].Play();
        }
    }
}
