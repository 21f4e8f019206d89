/*
 * Every shootCooldown seconds while alive, spawns a wall attack prefab at the enemy, gives it this
 * component's damage and aligns it with the first child's up axis.
 */
using UnityEngine;

public class EnemyWallShooter : MonoBehaviour, IEnemy
{
    public float damage;
    public float shootCooldown;

    private float lastShotTime;
    private bool moving;
    private PrefabManager prefabManager;
    private HomingBombController homingBombController;
    private EnemyScalingManager enemyScalingManager;

    private void Awake()
    {
        homingBombController = gameObject.GetComponent<HomingBombController>();
        // Set in Awake, so the first shot comes one full cooldown after the enemy appears.
        lastShotTime = Time.time;
        moving = true;
    }

    private void Start()
    {
        prefabManager = ClassManager.instance.prefabManager;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
    }

    private void Update()
    {
        if (lastShotTime + shootCooldown < Time.time && moving)
        {
            GameObject laser = Instantiate(
                prefabManager.enemyWallAttack,
                this.transform.position,
                Quaternion.identity
            );
            laser.GetComponent<LaserParticleController>().setDamage(damage);
            // Copying up from the sprite makes the attack face wherever the sprite currently
            // points.
            laser.transform.up = gameObject.transform.GetChild(0).up;

            lastShotTime = Time.time;
        }
    }

    public void died()
    {
        moving = false;
    }
}
