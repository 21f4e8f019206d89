/*
 * Holds the player's health and the defensive upgrades, and turns collisions into damage.
 * OnCollisionEnter picks a base damage by the other object's tag and passes it to hitPlayer.
 * hitPlayer adds bonus damage, then doubles it under rage and zeroes it on a block, smasher,
 * ramming armour or super shield. It then applies the one-second grace window and a half-second
 * per-source cooldown. The result goes to health, a shield or absorb, and finally the hitter is
 * disposed of by tag. Shield and absorb are kept mutually exclusive by the give methods. Health
 * changes always refresh the bar and text through updatePlayerHealthUi.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerDamageTaker : MonoBehaviour
{
    public float health;
    public float maxHealth;

    public bool hasShield;
    public bool hasAbsorb;
    public bool hasSuperShield;

    public GameObject shieldSpriteObject;
    public GameObject superShieldSprite;
    public GameObject absorbSpriteObject;

    public GameObject spriteObject;

    public Image playerHealthBar;
    public TextMeshProUGUI playerHealthText;

    public GameObject controllerLineAimObject;

    //Upgrade Stuff
    private int bonusDamage;


    private bool hasRage;
    private bool hasAsteroidSmasher;
    private bool hasRammingArmor;
    /// <summary>
    /// Percentage from 0 to 100 compared against a roll in wasBlocked; accumulates through
    /// increaseBlockChance.
    /// </summary>
    private int blockChance;

    /// <summary>
    /// Hits are ignored while the time is less than one second after this value. It is set at Start
    /// and again whenever a shield absorbs a hit.
    /// </summary>
    private float gracePeriodStartTime;

    private EndWaveManager endWaveManager;
    private EnemyBulletPool enemyBulletPool;
    private EnemyScalingManager enemyScalingManager;
    /// <summary>
    /// Hitters that damaged the player within the last half second; each entry is removed by its
    /// own removeFromSources coroutine.
    /// </summary>
    private List<GameObject> damageSources;
    private SpriteRenderer spriteRenderer;

    private StatsManager statsManager;
    private SFXManager sfxManager;
    private ScoreManager scoreManager;
    private SteamStatsManager steamStatsManager;

    private InputMethodHolder inputMethodHolder;

    private void Start()
    {
        blockChance = 0;
        // Starting the grace period here makes the player immune to hits during the first second
        // after Start.
        gracePeriodStartTime = Time.time;
        endWaveManager = ClassManager.instance.endWaveManager;
        enemyBulletPool = ClassManager.instance.enemyBulletPool;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        statsManager = ClassManager.instance.statsManager;
        sfxManager = ClassManager.instance.sfxManager;
        scoreManager = ClassManager.instance.scoreManager;
        spriteRenderer = spriteObject.GetComponent<SpriteRenderer>();
        // Both components come from the object tagged SoundSettingsHolder, which must exist in the
        // scene when Start runs.
        steamStatsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamStatsManager>();
        inputMethodHolder = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<InputMethodHolder>();
        damageSources = new List<GameObject>();
        updatePlayerHealthUi();
    }

    //Heal Code
    public void healPlayer()
    {
        health = maxHealth;
        updatePlayerHealthUi();
    }

    //Shield Stuff
    public void giveShield()
    {
        hasShield = true;
        shieldSpriteObject.SetActive(true);
        // A new shield replaces any active absorb, and giveAbsorb does the reverse, so at most one
        // of the two is active.
        if (hasAbsorb)
        {
            resetAbsorb();
        }
    }
    public void resetShield()
    {
        hasShield = false;
        shieldSpriteObject.SetActive(false);
    }

    //Absorb Stuff
    public void giveAbsorb()
    {
        hasAbsorb = true;
        absorbSpriteObject.SetActive(true);
        if (hasShield)
        {
            resetShield();
        }
    }
    public void resetAbsorb()
    {
        hasAbsorb = false;
        absorbSpriteObject.SetActive(false);
    }

    //Rage Stuff
    public void setRage(bool set)
    {
        hasRage = set;
    }

    //Asteroid Stuff
    public void giveAsteroidSmasher()
    {
        hasAsteroidSmasher = true;
        bonusDamage ++;
    }

    //Enemy Stuff
    public void giveRammingArmor()
    {
        hasRammingArmor = true;
    }

    //Super Shield Stuff
    public void giveSuperShield()
    {
        hasSuperShield = true;
        superShieldSprite.SetActive(true);
    }

    public void removeSuperShield()
    {
        hasSuperShield = false;
        superShieldSprite.SetActive(false);
    }

    //Health Upgrades
    public void adjustMaxHealth(int amount)
    {
        maxHealth += amount;
        updatePlayerHealthUi();
        // The ceiling of the new maximum is passed on, for example 5.5 becomes 6.
        steamStatsManager.checkHealthAmount(Mathf.CeilToInt(maxHealth));
    }

    public void adjustMaxHealthDebug(int amount)
    {
        maxHealth += amount;
        // Unlike adjustMaxHealth, this also refills health and skips the stats check.
        health = maxHealth;
        updatePlayerHealthUi();
    }

    //Block Chance
    public void increaseBlockChance(int amount)
    {
        blockChance += amount;
    }


    //Getters
    public int getExtraDamage()
    {
        return bonusDamage;
    }

    public string getAsteroidSmasherString()
    {
        if (!hasAsteroidSmasher)
        {
            return "False";
        }
        return "True";
    }

    public string getEnemySmasherString()
    {
        if (!hasRammingArmor)
        {
            return "False";
        }
        return "True";
    }

    public void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("EnemyBullet"))
        {
            BulletDamageController damageController = other.gameObject.GetComponent<BulletDamageController>();
            if (damageController != null)
            {
                // Enemy bullets without a BulletDamageController do nothing here.
                hitPlayer(other.gameObject, damageController.damage);
            }
        }
        else if (other.gameObject.CompareTag("Enemy"))
        {
            // Ramming an enemy deals the scaling manager's damage for a base of 1; asteroids
            // always deal a flat 1.
            float damage = enemyScalingManager.getScaledDamage(1f);
            
            hitPlayer(other.gameObject, damage);
        }
        else if (other.gameObject.CompareTag("Asteroid"))
        {
            hitPlayer(other.gameObject, 1f);
            statsManager.asteroidRammed();
        } 
    }

    public void hitPlayer(GameObject hitter, float damage)
    {
        // Example: base damage 1 with one smasher upgrade gives 2, and rage makes it 4. A block, a
        // matching smasher or armour, or a super shield then sets it to 0, but the hit still goes
        // through the rest of the method.
        float gottenDamage = damage + bonusDamage;

        if (hasRage)
        {
            gottenDamage *= 2;
        }

        // The block is rolled and counted in stats before the grace and cooldown checks, so a
        // block can be recorded for a hit that is then ignored.
        if (wasBlocked())
        {
            statsManager.attackBlocked();
            gottenDamage = 0;
        }

        if (hitter.CompareTag("Asteroid") && hasAsteroidSmasher)
        {
            gottenDamage = 0;
        }
        if (hitter.CompareTag("Enemy") && hasRammingArmor)
        {
            gottenDamage = 0;
        }
        if (hasSuperShield)
        {
            gottenDamage = 0;
        }

        // During the grace second, enemy bullets are still sent back to their pool so they do not
        // stay in play. Enemies and asteroids are left untouched.
        if (gracePeriodStartTime + 1 > Time.time)
        {
            if (hitter.CompareTag("EnemyBullet"))
            {
                enemyBulletPool.returnBullet(hitter);
            }

            return;
        }
        else if (damageSources.Contains(hitter))
        {
            return;
        }

        // Registering the hitter stops the same object from landing another hit for half a second.
        // This covers repeated collision events from a single contact.
        damageSources.Add(hitter);
        StartCoroutine(removeFromSources(hitter));

        // A shield takes the whole hit and starts a fresh grace second; absorb turns the damage
        // into healing capped at maxHealth.
        if (!hasShield && !hasAbsorb)
        {
            health -= gottenDamage;
            scoreManager.resetMultiplier();
            statsManager.playerTookDamage(gottenDamage);
            updatePlayerHealthUi();
            StartCoroutine(damageFlash());

            if (health <= 0f)
            {
                // Health at or below zero ends the wave instead of playing the hit sound.
                endWaveManager.startCoroutineForEndingWave(true);
            }
            else
            {
                sfxManager.playPlayerHitSound();
            }
        } 
        else if (hasShield)
        {
            gracePeriodStartTime = Time.time;
            hasShield = false;
            shieldSpriteObject.SetActive(false);
        } 
        else if (hasAbsorb)
        {
            healDamage(gottenDamage);
        }

        if (hitter.CompareTag("EnemyBullet"))
        {
            enemyBulletPool.returnBullet(hitter);
        }
        else if (hitter.CompareTag("Enemy"))
        {
            // After the damage step, enemies are told they were rammed and asteroids are
            // destroyed, whether or not health was lost.
            hitter.GetComponent<BulletTaker>().rammedByPlayer();
        }
        else if (hitter.CompareTag("Asteroid"))
        {
            hitter.GetComponent<BulletTaker>().kill(true, true, KilledBy.Unknown);
        }
    }

    public void hideUi()
    {
        playerHealthBar.enabled = false;
        playerHealthText.enabled = false;
    }

    public void showUi()
    {
        playerHealthBar.enabled = true;
        playerHealthText.enabled = true;
    }

    //Getters
    public int getBlockChance()
    {
        return blockChance;
    }

    /// <summary>
    /// Hides the sprite and the controller aim line for 0.2 seconds in total. It restores them only
    /// if the player is still alive, and the aim line only for controller input.
    /// </summary>
    private IEnumerator damageFlash()
    {
        spriteRenderer.enabled = false;
        controllerLineAimObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(0.1f);

        if (health > 0f)
        {
            spriteRenderer.enabled = true;
            if (inputMethodHolder.inputMethod == InputMethod.Controller)
            {
                controllerLineAimObject.SetActive(true);
            }
        }
    }

    //UI Color and Fill Stuff
    private void updatePlayerHealthUi()
    {
        // Example: health 3 of 5 fills the bar to 0.6 and shows "3 / 5".
        playerHealthBar.fillAmount = health / maxHealth;
        playerHealthText.text = health.ToString() + " / " + maxHealth.ToString();
    }

    private IEnumerator removeFromSources(GameObject damageSource)
    {
        yield return new WaitForSeconds(0.5f);
        damageSources.Remove(damageSource);
    }

    private void healDamage(float amount)
    {
        health += amount;

        if (health > maxHealth)
        {
            health = maxHealth;
        }

        updatePlayerHealthUi();
    }

    private bool wasBlocked()
    {
        // The integer roll runs from 1 to 100, so a blockChance of 25 blocks about one hit in
        // four; 0 never blocks.
        return Random.Range(1, 101) <= blockChance;
    }
}
