/*
 * Switches an enemy's laser, a child of its sprite, on and off with successive shoot calls, aiming
 * it up, left, right or down. Switching on waits one physics step, then activates the laser and
 * stores a rotation that Update reapplies every frame. Start hands the damage to the laser's
 * particle controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyLaserShoot : MonoBehaviour, IEnemyShoot
{

    public float damage;
    private GameObject sprite;
    private GameObject laserObject;
    private LaserParticleController laserParticleController;
    private bool laserOn;
    private Vector3 facingDirection;
    EnemyScalingManager enemyScalingManager;

    void Awake() {
        facingDirection = Vector3.zero;
        sprite = gameObject.transform.GetChild(0).gameObject;
        laserObject = sprite.transform.GetChild(1).gameObject;
        laserParticleController = laserObject.GetComponent<LaserParticleController>();
    }

    void Start() {
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        // Damage is passed to the particle controller once, so later changes to this field don't
        // reach the laser.
        laserParticleController.setDamage(damage);
    }
    void Update() {
        // Setting the world rotation every frame keeps the beam along the chosen axis, even while
        // the parent sprite turns.
        laserObject.transform.rotation = Quaternion.Euler(facingDirection);
    }

    public void shoot(Vector3 direction) {
        if (!laserOn) {
            StartCoroutine(delayedLaserStart(direction));
        } else {
            laserObject.SetActive(false);
            laserOn = false;
        }
    }

    private IEnumerator delayedLaserStart(Vector3 direction) {
        yield return new WaitForFixedUpdate();
        laserObject.SetActive(true);
        laserOn = true;
        // Directions are compared exactly, so any direction other than up, left or right,
        // including a diagonal, gets the 180-degree rotation.
        if (direction == Vector3.up) {
            facingDirection = new Vector3(0, 0, 0);
        } else if (direction == Vector3.left) {
            facingDirection = new Vector3(0, 0, 90);
        } else if (direction == Vector3.right) {
            facingDirection = new Vector3(0, 0, -90);
        } else {
            facingDirection = new Vector3(0, 0, 180);
        }

    }
}
