/*
 * Spawns a laser that turns on after laserWarmUpTime seconds. setLaserFacingDirection aims it
 * horizontally based on the side it spawned on, and died switches it off for good.
 */
using UnityEngine;

public class StationaryLaser : MonoBehaviour, IEnemy
{
    public float laserWarmUpTime;
    public float damage;

    GameObject laserObject;
    LaserParticleController laserParticleController;
    bool laserOn;
    float startTime;
    EnemyScalingManager enemyScalingManager;

    void Awake()
    {
        // The beam is the second child of the first child and must carry a
        // LaserParticleController.
        laserObject = gameObject.transform.GetChild(0).transform.GetChild(1).gameObject;
        laserParticleController = laserObject.GetComponent<LaserParticleController>();
        startTime = Time.time;
    }

    void Start()
    {
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        // Damage is passed on unscaled from the inspector value.
        laserParticleController.setDamage(damage);
    }

    // Update is called once per frame
    void Update()
    {
        // laserOn makes the switch happen once, after the warm-up measured from Awake.
        if(Time.time > startTime + laserWarmUpTime && !laserOn)
        {
            laserOn = true;
            laserObject.SetActive(true);
        }
    }

    

    /// <summary>
    /// Picks a ±90° z rotation so the beam points across the screen, away from the spawn side; the
    /// sign flips with dir being up or not, because the rotation is applied to the beam's own
    /// rotation.
    /// </summary>
    public void setLaserFacingDirection(Vector3 dir, Side spawnSide)
    {
        Vector3 rotationAxis;
        // if spawning on left side shoot right
        if (spawnSide == Side.Left)
        {
            if(dir == Vector3.up)
            {
                rotationAxis = new Vector3(0, 0, 90);
            }
            else
            {
                rotationAxis = new Vector3(0, 0, -90);
            }
        }
        // if spawning on right side shoot left
        else
        {
            if (dir == Vector3.up)
            {
                rotationAxis = new Vector3(0, 0, -90);
            }
            else
            {
                rotationAxis = new Vector3(0, 0, 90);
            }
        }
        laserObject.transform.rotation = Quaternion.Euler(rotationAxis);
    }

    public void died()
    {
        // Setting laserOn keeps Update from turning the beam back on after death.
        laserOn = true;
        laserObject.SetActive(false);
    }
}
