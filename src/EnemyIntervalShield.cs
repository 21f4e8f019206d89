/*
 * Toggles an enemy's shield on its BulletTaker on a timer. After each switch, the next interval is
 * either the fixed shieldCooldown or a fresh random value between minCooldown and maxCooldown.
 * died turns the shield off and pushes the next switch far into the future, so it stays off.
 */
using UnityEngine;

public class EnemyIntervalShield : MonoBehaviour, IEnemy
{
    public float shieldCooldown;
    public bool shieldOnAtStart;
    public bool useCooldownInterval;
    public float maxCooldown;
    public float minCooldown;

    private float lastSwitchTime;
    private float adjustedCooldown;
    private bool dead;
    
    private BulletTaker bulletTaker;

    void Awake()
    {
        bulletTaker = gameObject.GetComponent<BulletTaker>();
        lastSwitchTime = Time.time;
        setCooldown();
        if (shieldOnAtStart) {
            bulletTaker.toggleShielded();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each toggle draws the next interval and restarts the timer.
        if (Time.time > lastSwitchTime + adjustedCooldown) {
            bulletTaker.toggleShielded();
            setCooldown();
            lastSwitchTime = Time.time;
        }
    }

    public void died() {
        dead = true;
        // The very large cooldown keeps Update from toggling the shield back on, and setCooldown
        // also returns a large value once dead.
        adjustedCooldown = 10000000f;
        if (bulletTaker.isShielded()) {
            bulletTaker.toggleShielded();
        }
    }

    private void setCooldown() {
        if (dead) {
            adjustedCooldown = 1000000f;
            return;
        }
        if (useCooldownInterval) {
            adjustedCooldown = Random.Range(minCooldown, maxCooldown);
        } else {
            adjustedCooldown = shieldCooldown;
        }
    }
}
