/*
 * Tracks health for asteroids and enemy ships, applies incoming damage and runs their death
 * sequence. Damage arrives through doDamage from bullet collisions, particle hits and player rams.
 * Start replaces the inspector health of enemy ships with a scaled value, and the enemy health bar
 * shows the fraction left. kill either plays a scored death or removes the object at once. A
 * scored death plays the sound, adds score, rolls for a coin and plays the explosion, then removes
 * the object after one second. Removal returns asteroids and homers to their pools and destroys
 * other ships.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BulletTaker : MonoBehaviour
{
    public float health;
    public int scoreOnKill;
    /// <summary>
    /// Objects that hit within the last 0.2 seconds. Each entry is removed by its own
    /// removeFromSources coroutine.
    /// </summary>
    private List<GameObject> damageSources;
    /// <summary>
    /// Health after scaling in Start, used as the denominator for the health bar fill.
    /// </summary>
    private float startingHealth;
    private bool alreadyDied;
    private bool shielded;
    public GameObject shieldObject;
    private ScoreManager scoreManager;
    private PlayerBulletPooling playerBulletPooling;
    public bool isEnemyShip;
    public bool isBoss;
    public bool isHomer;
    private Image enemyHealthBar;
    private SpriteRenderer spriteRenderer;
    private WaveManager waveManager;
    private PlayerAbilityController playerAbilityController;
    private EnemyScalingManager enemyScalingManager;
    private ScreenShakeManager screenShakeManager;
    private SFXManager sfxManager;
    private AsteroidPooling asteroidPooling;
    private PrefabManager prefabManager;
    private StatsManager statsManager;
    private void Awake()
    {
        // Child 0 is expected to hold the sprite, and damageFlash toggles this renderer.
        spriteRenderer = gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
        damageSources = new List<GameObject>();

        if(isEnemyShip == true)
        {
            // Only enemy ships have a health bar, at the first child of child 1. On asteroids
            // enemyHealthBar stays unset, so every use of it is guarded by isEnemyShip.
            enemyHealthBar = gameObject.transform.GetChild(1).GetChild(0).GetComponent<Image>();
        }
    }

    private void Start()
    {
        statsManager = ClassManager.instance.statsManager;
        playerBulletPooling = ClassManager.instance.playerBulletPooling;
        scoreManager = ClassManager.instance.scoreManager;
        waveManager = ClassManager.instance.waveManager;
        playerAbilityController = ClassManager.instance.playerAbilityController;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        screenShakeManager = ClassManager.instance.screenShakeManager;
        sfxManager = ClassManager.instance.sfxManager;
        asteroidPooling = ClassManager.instance.asteroidPooling;
        prefabManager = ClassManager.instance.prefabManager;

        if (isEnemyShip == true && isBoss == false)
        {
            // Inspector health is rounded up to a whole number before scaling, e.g. 2.3 becomes 3.
            // Bosses use the separate boss scaling.
            startingHealth = enemyScalingManager.getScaledHealth((int)Mathf.Ceil(health));
        }
        else if(isEnemyShip == true && isBoss == true)
        {
            startingHealth = enemyScalingManager.getBossScaledHealth((int)Mathf.Ceil(health));
        }
        else
        {
            startingHealth = health;
        }

        // Health counts down from startingHealth from here on, so the bar starts full.
        health = startingHealth;
    }

    public void setScore(int score)
    {
        scoreOnKill = score;
    }

    public void toggleShielded()
    {
        // Flips the shield state and shows or hides the shield object to match, so two calls
        // cancel out.
        shielded = !shielded;
        shieldObject.SetActive(shielded);
    }

    /* 
     * In the case of flak cannon and multi-target ability, bullets shouldnt hit the same asteroid twice
     * Keep track of which objects have hit already within set time period. damageSources is that list
     */
    public void doDamage(float amount, GameObject damageSource)
    {
        // Damage is ignored when this source already hit in the window, when the target is
        // shielded and the player lacks shield bypass, or when a flak bullet already hit in the
        // window. The check runs before the source is recorded, so the first flak bullet of a
        // burst still lands.
        if (damageSources.Contains(damageSource) || (shielded == true && !(playerAbilityController.hasShieldBypass()) || isFlakPresent(damageSource))) return;

        damageSources.Add(damageSource);
        // Each recorded source drops out after 0.2 s, so the same object can hit again, but at
        // most once per window.
        StartCoroutine(removeFromSources(damageSource));

        //how much damage
        health -= amount;
        // E.g. 30 health left of 40 starting health gives a fill of 0.75.
        if(isEnemyShip == true) enemyHealthBar.fillAmount = health/startingHealth;

        //death
        if (health <= 0)
        {
            // The kill cause for the stats manager is taken from the source object's name. Flak
            // bullets and any other name both count as Unknown.
            if(damageSource.name == "BombParticleSystem")
            {
                kill(true, false, KilledBy.Bomb);
            }
            else if(damageSource.name == "LaserEffects")
            {
                kill(true, false, KilledBy.Laser);
            }
            else if(damageSource.name == "Bullet(Clone)")
            {
                if(damageSource.GetComponent<BulletDamageController>().isFlakCannon == false)
                {
                    kill(true, false, KilledBy.Sniper);
                }
                else
                {
                    kill(true, false, KilledBy.Unknown);
                }
            }
            else //default
            {
                kill(true, false, KilledBy.Unknown);
            }
        }
        else
        {
            if(isEnemyShip == true)
            {
                // Only surviving enemy ships flash; asteroids get no hit feedback here.
                StartCoroutine(damageFlash());
            }
        }
    }

    public void rammedByPlayer()
    {
        if (isBoss == true)
        {
            // Bosses are not killed outright by a ram. They take the player's buffed damage with
            // the player object as source, so repeated rams within 0.2 s count once.
            doDamage(playerAbilityController.getDamageWithBuff(), ClassManager.instance.player);
        }
        else
        {
            // Non-boss targets die at once, scored and flagged as rammed.
            kill(true, true);
        }
    }

    /// <summary>
    /// giveScore chooses between the scored death sequence and immediate silent removal, which wall
    /// contact uses. fromPlayerRam is only passed on to the asteroid breaker.
    /// </summary>
    public void kill(bool giveScore, bool fromPlayerRam, KilledBy killedBy = KilledBy.Unknown)
    {
        //asteroid stuff
        if(gameObject.CompareTag("Asteroid") && giveScore == true)
        {
            // Only scored asteroid deaths reach the AsteroidBreaker, along with whether the player
            // rammed it.
            gameObject.GetComponent<AsteroidBreaker>().asteroidDestroyed(fromPlayerRam);
        }

        //enemy stuff
        if(isEnemyShip == true && alreadyDied == false)
        {
            alreadyDied = true;
        }
        
        //give score
        if(giveScore == true)
        {
            sfxManager.playEnemyExplosionSound();
            scoreManager.adjustScore(scoreOnKill, true, true);
            // The collider is switched off first, so collisions stop registering during the
            // one-second delay before removal.
            gameObject.GetComponent<BoxCollider>().enabled = false;

            if(isEnemyShip == true)
            {
                //coin drop test
                checkForCoinDrop();

                enemyHealthBar.enabled = false;
                // Every IEnemy component on the object gets died(), which for example stops boss
                // movement.
                callAllOnDeaths();
                var enemySprite = gameObject.transform.GetChild(0).gameObject;
                enemySprite.GetComponent<SpriteRenderer>().enabled = false;
                // The explosion particle system is expected as the first child of the sprite
                // object.
                enemySprite.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                //disable lasers
                foreach (Transform child in enemySprite.transform)
                {
                    if (child.CompareTag("EnemyLaser"))
                    {
                        // Laser-tagged children of the sprite are stopped and hidden so they end
                        // with the ship rather than after the delay.
                        child.GetComponent<ParticleSystem>().Stop();
                        child.gameObject.SetActive(false);
                    }
                }

                //disable shield
                if (shielded == true)
                {
                    shieldObject.SetActive(false);
                }

                StartCoroutine(delayedDeath());
                statsManager.enemyKilled(killedBy);
            }
            else
            {
                // Asteroids keep their sprite on the root and their explosion on the first child,
                // unlike ships.
                GetComponent<SpriteRenderer>().enabled = false;
                GetComponent<BoxCollider>().enabled = false;
                gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                StartCoroutine(delayedDeath());
                statsManager.asteroidDestroyed();
            }
    
        }
        else
        {
            if(isEnemyShip == true)
            {
                // Homers are recycled through the prefab manager; other ships are destroyed.
                if(isHomer == true)
                {
                    prefabManager.returnHomer(gameObject);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                asteroidPooling.returnAsteroid(gameObject);
            }
        }
    }

    public bool isShielded()
    {
        return shielded;
    }

    public void OnCollisionEnter(Collision other)
    {
        //killed by lmgs or Pistols
        if(other.gameObject.CompareTag("Bullet"))
        {
            var tempBullet = other.gameObject.GetComponent<BulletDamageController>();
            playerBulletPooling.returnBullet(other.gameObject);
            // Pistol and LMG bullets go back to the pool on contact and are then applied as
            // damage, with the bullet as the source.
            doDamage(tempBullet.damage, other.gameObject);
        }
    }

    private IEnumerator delayedDeath()
    {
        screenShakeManager.shakeScreen();
        // The one-second wait lets the explosion and screen shake play before the object is
        // removed.
        yield return new WaitForSeconds(1);
        if(isEnemyShip == true)
        {
            if(isHomer == true)
            {
                prefabManager.returnHomer(this.gameObject);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            asteroidPooling.returnAsteroid(this.gameObject);
        }
    }

    private IEnumerator removeFromSources(GameObject damageSource)
    {
        yield return new WaitForSeconds(.2f);
        damageSources.Remove(damageSource);
    }

    private IEnumerator damageFlash()
    {
        spriteRenderer.enabled = false;
        yield return new WaitForSeconds(.1f);
        // If health reached zero during the flash, the sprite stays hidden.
        if(health > 0)
        {
            spriteRenderer.enabled = true;
        }
    }

    private void callAllOnDeaths()
    {
        var allEnemyScripts = gameObject.GetComponents(typeof(IEnemy));
        foreach(IEnemy script in allEnemyScripts)
        {
            script.died();
        }
    }

    private void checkForCoinDrop()
    {
        // Integer Random.Range excludes its upper bound, so this rolls 1 to 100. E.g. a
        // moneyDropChance of 25 drops a coin on rolls 1 to 25.
        if(Random.Range(1, 101) <= playerAbilityController.moneyDropChance)
        {
            Instantiate(prefabManager.coin, transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Returns true only when the incoming source and some recorded source are both flak bullets.
    /// At most one flak bullet therefore damages this target per 0.2 s window.
    /// </summary>
    private bool isFlakPresent(GameObject damageSource)
    {
        if (damageSource.tag.Equals("Bullet") == false) return false;
        if (damageSource.GetComponent<BulletDamageController>().isFlakCannon == false) return false;

        for (int i = 0; i < damageSources.Count; i++)
        {
            if (damageSources[i].tag.Equals("Bullet") == true && damageSources[i].GetComponent<BulletDamageController>().isFlakCannon == true)
            {
                return true;
            }
        }

        return false;
    }
}
