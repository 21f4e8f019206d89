/*
 * Runs the player's four ability slots and their HUD. Each slot holds an Upgrade whose Ability
 * value picks an effect, and a slot counts as empty when that value is Ability.None. A use request
 * comes in through useAbility(int). It checks the slot's last-use time against a cooldown that is
 * adjusted by purchased upgrades, records the new use time and restarts that slot's cooldown bar.
 * Only then does it dispatch to an effect method, so effects such as Refresh and the land-mine
 * pair can rewrite the slot timers and bars after that write. Wave start and wave end reset the
 * timers, the bars and the spawned objects, and timed effects undo themselves in coroutines.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayerAbilityController : MonoBehaviour
{
    /// <summary>
    /// Slot holders that the inspector must assign. The code reads `.ability` on each one from
    /// Start onward, so a null slot would throw, and an empty slot has to be an Upgrade whose
    /// ability is Ability.None.
    /// </summary>
    public Upgrade abilityOne;
    public Upgrade abilityTwo;
    public Upgrade abilityThree;
    [SerializeField] public Upgrade abilityFour;
    /// <summary>
    /// Awake reads both an Image, for its fillAmount, and a CooldownBarController from each of
    /// these bar objects.
    /// </summary>
    [SerializeField] public GameObject abilityOneCooldownBar;
    [SerializeField] public GameObject abilityTwoCooldownBar;
    [SerializeField] public GameObject abilityThreeCooldownBar;
    [SerializeField] public GameObject abilityFourCooldownBar;
    [SerializeField] public TextMeshProUGUI abilityOneText;
    [SerializeField] public TextMeshProUGUI abilityTwoText;
    [SerializeField] public TextMeshProUGUI abilityThreeText;
    [SerializeField] public TextMeshProUGUI abilityFourText;
    [SerializeField] public TextMeshProUGUI damageText;
    [SerializeField] public Image damageImage;
    [SerializeField] public GameObject aimObject;
    [SerializeField] public GameObject novaObject;
    [SerializeField] public ParticleSystem rageParticleSystem;
    /// <summary>
    /// Counts filled slots. setUpgradeInFirstOpenSlot and adjustAbilityCount change it, but
    /// setAbilityInSpecificSlot leaves it unchanged because that method replaces a slot rather than
    /// filling one.
    /// </summary>
    int equippedAbilityCount;
    GameObject laserObject;
    GameObject secondLaserObject;
    LaserParticleController laserParticleController;
    LaserParticleController secondLaserParticleController;
    /// <summary>
    /// Set for the three seconds of startLaser. laser() refuses to start while it is true, and
    /// playerDied clears it.
    /// </summary>
    public bool laserRunning;
    ParticleSystem bombParticleSystem;
    BombParticleController bombParticleController;
    Camera cam;
    Image abilityOneBarImage;
    Image abilityTwoBarImage;
    Image abilityThreeBarImage;
    Image abilityFourBarImage;
    /// <summary>
    /// Time.time of each slot's last use. A slot is ready once this value plus its adjusted
    /// cooldown falls below Time.time, so pushing the value into the past makes the slot ready.
    /// </summary>
    float lastTimeAbilityOneUsed, lastTimeAbilityTwoUsed, lastTimeAbilityThreeUsed, lastTimeAbilityFourUsed;
    CooldownBarController cooldownBarControllerOne, cooldownBarControllerTwo, cooldownBarControllerThree, cooldownBarControllerFour;
    /// <summary>
    /// Filled by addUpgradeToList, and getPassiveUpgradeList returns this same list instance rather
    /// than a copy.
    /// </summary>
    private List<Upgrade> passiveUpgrades;
    bool hasRage;
    /// <summary>
    /// Holds the running rageCoolDown enumerator so that useRage can stop it before starting a new
    /// one.
    /// </summary>
    IEnumerator rageTimer;
    /// <summary>
    /// Each purchased reduction cuts cooldowns by 10%, floored at 10% of the original.
    /// bombCooldownOffset takes whole seconds off the Bomb cooldown before that percentage is
    /// applied.
    /// </summary>
    int reducedCooldownCount, bombCooldownOffset;
    bool bypassingShields;
    bool hasSecondLaser;
    /// <summary>
    /// Each step adds one point of SingleShot damage in sniper and one second to the SingleShot
    /// cooldown in getAdjustedCooldown.
    /// </summary>
    int sniperBonus;
    /// <summary>
    /// Raised in steps of 10 by increaseMoneyDropChance.
    /// </summary>
    public int moneyDropChance;

    float deadZone;

    PlayerSpriteController playerSpriteController;
    PrefabManager prefabManager;
    InputManager inputManager;
    UpgradeAssetManager upgradeAssetManager;
    PlayerBulletPooling playerBulletPooling;
    PlayerDamageTaker playerDamageTaker;
    ScoreManager scoreManager;
    PauseManager pauseManager;
    SFXManager sfxManager;
    DataHolder dataHolder;
    SteamStatsManager steamStatsManager;
    InputMethodHolder inputMethodHolder;

    /// <summary>
    /// Flat damage added by most attacks, and shown on the HUD as 1 + damageBuff.
    /// </summary>
    int damageBuff;

    void Awake()
    {
        bombCooldownOffset = 0;
        deadZone = 0.25f;
        cam = Camera.main;
        // Relies on hierarchy order: the third child of this object must carry the bomb
        // ParticleSystem and its BombParticleController.
        bombParticleSystem = gameObject.transform.GetChild(2).gameObject.GetComponent<ParticleSystem>();
        bombParticleController = bombParticleSystem.GetComponent<BombParticleController>();
        // The fourth child must have two children, the primary laser and the second laser, each
        // with a LaserParticleController.
        laserObject = transform.GetChild(3).GetChild(0).gameObject;
        secondLaserObject = transform.GetChild(3).GetChild(1).gameObject;
        laserParticleController = laserObject.GetComponent<LaserParticleController>();
        secondLaserParticleController = secondLaserObject.GetComponent<LaserParticleController>();
        abilityOneBarImage = abilityOneCooldownBar.GetComponent<Image>();
        abilityTwoBarImage = abilityTwoCooldownBar.GetComponent<Image>();
        abilityThreeBarImage = abilityThreeCooldownBar.GetComponent<Image>();
        abilityFourBarImage = abilityFourCooldownBar.GetComponent<Image>();
        cooldownBarControllerOne = abilityOneCooldownBar.GetComponent<CooldownBarController>();
        cooldownBarControllerTwo = abilityTwoCooldownBar.GetComponent<CooldownBarController>();
        cooldownBarControllerThree = abilityThreeCooldownBar.GetComponent<CooldownBarController>();
        cooldownBarControllerFour = abilityFourCooldownBar.GetComponent<CooldownBarController>();
        passiveUpgrades = new List<Upgrade>();
    }

    void Start()
    {
        // Managers come from ClassManager.instance in Start rather than Awake, because Unity runs
        // Start only after the scene's Awake calls.
        dataHolder = ClassManager.instance.dataHolder;
        upgradeAssetManager = ClassManager.instance.upgradeAssetManager;
        inputManager = ClassManager.instance.inputManager;
        prefabManager = ClassManager.instance.prefabManager;
        playerBulletPooling = ClassManager.instance.playerBulletPooling;
        playerDamageTaker = ClassManager.instance.playerDamageTaker;
        playerSpriteController = ClassManager.instance.playerSpriteController;
        scoreManager = ClassManager.instance.scoreManager;
        pauseManager = ClassManager.instance.pauseManager;
        sfxManager = ClassManager.instance.sfxManager;
        steamStatsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamStatsManager>();
        inputMethodHolder = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<InputMethodHolder>();

        
        // Dating every last-use 100 seconds back makes any ability whose adjusted cooldown is
        // under 100 seconds usable at once.
        lastTimeAbilityOneUsed = Time.time - 100f;
        lastTimeAbilityTwoUsed = Time.time - 100f;
        lastTimeAbilityThreeUsed = Time.time - 100f;
        lastTimeAbilityFourUsed = Time.time - 100f;
        abilityOneText.text = getAbilityText(1);
        abilityTwoText.text = getAbilityText(2);
        abilityThreeText.text = getAbilityText(3);
        abilityFourText.text = getAbilityText(4);
        // The sniper upgrade goes into the first slot whose ability is None, and that slot must be
        // abilityOne or the call throws once all four are full. waveEnded then clears the bars and
        // the field.
        setUpgradeInFirstOpenSlot(upgradeAssetManager.sniper);
        waveEnded();
    }

    void Update()
    {
        // Mouse aiming runs only while playing, unpaused, and when no controller is in use;
        // otherwise setControllerAimObject drives the aim.
        if (inputManager.inputType == InputType.Playing && !pauseManager.isPaused && inputMethodHolder.inputMethod != InputMethod.Controller)
        {
            setMouseAimObject();
        }

    }

    public void updateDamageUiText()
    {
        damageText.text = getDamageWithBuff().ToString();
    }

    public void refreshAbilityUi()
    {
        // Rebuilds every slot label from the current input-method prefix and then zeroes all four
        // bar fills. refreshAbilityControllerText does the same labelling without touching the
        // bars.
        abilityOneText.text = getAbilityText(1) + abilityOne.upgradeName;
        abilityTwoText.text = getAbilityText(2) + abilityTwo.upgradeName;
        abilityThreeText.text = getAbilityText(3) + abilityThree.upgradeName;
        abilityFourText.text = getAbilityText(4) + abilityFour.upgradeName;
        initCooldownBars();
    }

    public void refreshAbilityControllerText()
    {
        abilityOneText.text = getAbilityText(1) + abilityOne.upgradeName;
        abilityTwoText.text = getAbilityText(2) + abilityTwo.upgradeName;
        abilityThreeText.text = getAbilityText(3) + abilityThree.upgradeName;
        abilityFourText.text = getAbilityText(4) + abilityFour.upgradeName;
    }

    public void hideAbilityUi()
    {
        // Hiding also zeroes the bar fills, and showAbilityUi does not restore them.
        abilityOneText.gameObject.SetActive(false);
        abilityTwoText.gameObject.SetActive(false);
        abilityThreeText.gameObject.SetActive(false);
        abilityFourText.gameObject.SetActive(false);
        damageText.gameObject.SetActive(false);
        damageImage.gameObject.SetActive(false);
        initCooldownBars();
    }

    public void showAbilityUi()
    {
        abilityOneText.gameObject.SetActive(true);
        abilityTwoText.gameObject.SetActive(true);
        abilityThreeText.gameObject.SetActive(true);
        abilityFourText.gameObject.SetActive(true);
        damageText.gameObject.SetActive(true);
        damageImage.gameObject.SetActive(true);
    }

    public int getDamageWithBuff()
    {
        // The base value is 1, so with damageBuff 2 the HUD shows 3.
        return 1 + damageBuff;
    }

    public void useAbility(int index)
    {
        Upgrade ability;
        switch (index)
        {
            case 1:
                ability = abilityOne;
                break;
            case 2:
                ability = abilityTwo;
                break;
            case 3:
                ability = abilityThree;
                break;
            case 4:
                ability = abilityFour;
                break;
            default:
                // Only slots 1 to 4 exist. Any other index throws before any timer or effect is
                // touched.
                throw new System.Exception("Index out of bounds");


        }
        useAbility(ability, index);

    }


    public void setUpgradeInFirstOpenSlot(Upgrade upgrade)
    {
        // Slots fill in order from one to four, so the first slot whose ability is None takes the
        // upgrade. For example, with slot 1 holding the sniper and slots 2 to 4 empty, a new
        // upgrade lands in slot 2 and equippedAbilityCount goes from 1 to 2.
        if (abilityOne.ability == Ability.None)
        {
            equippedAbilityCount++;
            abilityOne = upgrade;
            abilityOneText.text = getAbilityText(1) + upgrade.upgradeName;
            // The newly filled slot's bar is set to full fill.
            abilityOneBarImage.fillAmount = 1;
        }
        else if (abilityTwo.ability == Ability.None)
        {
            equippedAbilityCount++;
            abilityTwo = upgrade;
            abilityTwoText.text = getAbilityText(2) + upgrade.upgradeName;
            abilityTwoBarImage.fillAmount = 1;
        }
        else if (abilityThree.ability == Ability.None)
        {
            equippedAbilityCount++;
            abilityThree = upgrade;
            abilityThreeText.text = getAbilityText(3) + upgrade.upgradeName;
            abilityThreeBarImage.fillAmount = 1;
        }
        else if (abilityFour.ability == Ability.None)
        {
            equippedAbilityCount++;
            abilityFour = upgrade;
            abilityFourText.text = getAbilityText(4) + upgrade.upgradeName;
            abilityFourBarImage.fillAmount = 1;

        }
        else
        {
            // Four filled slots leave no place for the upgrade, so the method throws without
            // changing any state.
            throw new System.Exception("Tried to set ability while full.");
        }
    }

    public void setAbilityInSpecificSlot(int slot, Upgrade upgrade)
    {
        // Replaces the slot outright, whatever it held before, and starts its bar at the new
        // upgrade's adjusted cooldown. The slot's last-use time is left as it was, so readiness
        // still counts from the last actual use. A slot outside 1 to 4 does nothing.
        switch (slot)
        {
            case 1:
                abilityOne = upgrade;
                // The bar end time uses the new upgrade's cooldown. For example, an adjusted
                // cooldown of 4 at Time.time 10 gives an end time of 14.
                cooldownBarControllerOne.newEndTime(Time.time + getAdjustedCooldown(upgrade.cooldown, upgrade.ability));
                abilityOneText.text = getAbilityText(slot) + upgrade.upgradeName;

                break;
            case 2:
                abilityTwo = upgrade;
                cooldownBarControllerTwo.newEndTime(Time.time + getAdjustedCooldown(upgrade.cooldown, upgrade.ability));
                abilityTwoText.text = getAbilityText(slot) + upgrade.upgradeName;

                break;
            case 3:
                abilityThree = upgrade;
                cooldownBarControllerThree.newEndTime(Time.time + getAdjustedCooldown(upgrade.cooldown, upgrade.ability));
                abilityThreeText.text = getAbilityText(slot) + upgrade.upgradeName;

                break;
            case 4:
                abilityFour = upgrade;
                cooldownBarControllerFour.newEndTime(Time.time + getAdjustedCooldown(upgrade.cooldown, upgrade.ability));
                abilityFourText.text = getAbilityText(slot) + upgrade.upgradeName;
                break;
        }
    }

    public void waveStarted()
    {
        // A 300-second backdate makes every slot with an adjusted cooldown under 300 seconds ready
        // at the start of the wave.
        float cooldown = Time.time - 300f;
        lastTimeAbilityOneUsed = cooldown;
        lastTimeAbilityTwoUsed = cooldown;
        lastTimeAbilityThreeUsed = cooldown;
        lastTimeAbilityFourUsed = cooldown;
        if (abilityOne.ability != Ability.None)
        {
            // Only filled slots get a bar that ends 0.1 seconds from now, so empty slots show no
            // cooldown animation.
            cooldownBarControllerOne.newEndTime(Time.time + .1f);
        }
        if (abilityTwo.ability != Ability.None)
        {
            cooldownBarControllerTwo.newEndTime(Time.time + .1f);
        }
        if (abilityThree.ability != Ability.None)
        {
            cooldownBarControllerThree.newEndTime(Time.time + .1f);
        }
        if (abilityFour.ability != Ability.None)
        {
            cooldownBarControllerFour.newEndTime(Time.time + .1f);
        }
    }
    public void waveEnded()
    {

        // The slot swap runs first, so any slot it changes is then covered by the bar waveEnded
        // calls and by initCooldownBars, which zeroes its fill.
        resetSpaceMineDetonateIfNeeded();
        cooldownBarControllerOne.waveEnded();
        cooldownBarControllerTwo.waveEnded();
        cooldownBarControllerThree.waveEnded();
        cooldownBarControllerFour.waveEnded();
        initCooldownBars();
        destroyAllBullets();
        destroyAllCoins();
    }
    public int getEquippedAbilityCount()
    {
        return equippedAbilityCount;
    }

    public List<Upgrade> getListOfEquippedUpgrades()
    {
        List<Upgrade> upgradeList = new List<Upgrade>();
        // The list always has four entries, one per slot, and includes empty slots whose ability
        // is None.
        upgradeList.Add(abilityOne);
        upgradeList.Add(abilityTwo);
        upgradeList.Add(abilityThree);
        upgradeList.Add(abilityFour);
        return upgradeList;
    }

    public void adjustAbilityCount(int amount)
    {
        // The amount can be negative. No bound is enforced here.
        equippedAbilityCount = equippedAbilityCount + amount;
    }

    public void playerDied()
    {
        // Turns off only the primary laser object and clears the flag. A startLaser coroutine that
        // is still waiting will later switch off both laser objects anyway.
        if (laserRunning)
        {
            laserObject.SetActive(false);
            laserRunning = false;

        }
    }

    public void adjustDamageUpgrade(int amount)
    {
        damageBuff = damageBuff + amount;
        updateDamageUiText();
        // The value passed is damageBuff + 1, the same figure the HUD shows.
        steamStatsManager.checkDamageAmount(damageBuff + 1);
    }

    public void reduceCooldownPurchased()
    {
        reducedCooldownCount++;
    }

    public void addUpgradeToList(Upgrade upgrade)
    {
        passiveUpgrades.Add(upgrade);
    }

    public List<Upgrade> getPassiveUpgradeList()
    {
        return passiveUpgrades;
    }

    public bool hasShieldBypass()
    {
        return bypassingShields;
    }

    public void decreaseBombCooldown()
    {
        bombCooldownOffset++;
    }

    public string getReducedCooldownString()
    {
        // Three purchases give "30%". The text is not clamped, while getAdjustedCooldown stops
        // cutting at 90%.
        return ((reducedCooldownCount) * 10).ToString() + "%";
    }

    public string getBombCooldownString()
    {
        // With an offset of 2 the text reads "-2 seconds".
        return "-" + bombCooldownOffset.ToString() + " seconds";
    }

    public string getDoubleLaserString()
    {
        if (!hasSecondLaser)
        {
            return "False";
        }
        else
        {
            return "True";
        }
    }

    public void activateSecondLaser()
    {
        hasSecondLaser = true;
    }

    public void increaseSniperBonus()
    {
        sniperBonus++;
    }

    public void increaseMoneyDropChance()
    {
        moneyDropChance += 10;
    }

    private void resetSpaceMineDetonateIfNeeded()
    {
        List<Upgrade> upgradeList = new List<Upgrade>();
        // Copies the four slots into a list so that the loop index i maps to slot i + 1.
        upgradeList.AddRange(new List<Upgrade> { abilityOne, abilityTwo, abilityThree, abilityFour });

        for (int i = 0; i < upgradeList.Count; i++)
        {
            // Any slot holding the upgrade with id 16 is set back to the landMine upgrade, and
            // setAbilityInSpecificSlot restarts that slot's bar.
            if (upgradeList[i].id == 16)
            {
                setAbilityInSpecificSlot(i + 1, upgradeAssetManager.landMine);
            }
        }
    }

    void destroyAllBullets()
    {
        List<GameObject> bulletList = GameObject.FindGameObjectsWithTag("Bullet").ToList();
        // Walks the found bullets from last to first, skips entries that are null and hands each
        // remaining bullet back to the pool instead of destroying it.
        for (int i = bulletList.Count - 1; i > -1; i--)
        {
            if (bulletList[i] != null)
            {
                playerBulletPooling.returnBullet(bulletList[i]);
            }
        }

        // Land mines are not pooled, so they are destroyed outright.
        List<GameObject> landMineList = GameObject.FindGameObjectsWithTag("LandMine").ToList();
        foreach (GameObject landMine in landMineList)
        {
            Destroy(landMine);
        }
    }

    void destroyAllCoins()
    {
        // Every object tagged Coin that is still in the scene is destroyed.
        List<GameObject> coinList = GameObject.FindGameObjectsWithTag("Coin").ToList();
        foreach (GameObject coin in coinList)
        {
            Destroy(coin);
        }
    }

    void useAbility(Upgrade upgrade, int abilitySlot)
    {
        // Empty slots and the paused state both return at once, so no timer or bar changes.
        if (upgrade.ability == Ability.None || pauseManager.isPaused)
        {
            return;
        }

        float lastTimeUsed = 0;
        switch (abilitySlot)
        {
            case 1: lastTimeUsed = lastTimeAbilityOneUsed; break;
            case 2: lastTimeUsed = lastTimeAbilityTwoUsed; break;
            case 3: lastTimeUsed = lastTimeAbilityThreeUsed; break;
            case 4: lastTimeUsed = lastTimeAbilityFourUsed; break;
        }

        // The comparison is strict. Last use at 10 with an adjusted cooldown of 2 allows the next
        // use only once Time.time is past 12.
        if (lastTimeUsed + getAdjustedCooldown(upgrade.cooldown, upgrade.ability) < Time.time)
        {
            // The timer and the bar are written before the effect runs. Refresh then resets only
            // the other three slots, and the land-mine effects can overwrite this bar with the
            // swapped-in upgrade's cooldown.
            switch (abilitySlot)
            {
                case 1:
                    cooldownBarControllerOne.newEndTime(Time.time + getAdjustedCooldown(upgrade.cooldown, upgrade.ability));
                    lastTimeAbilityOneUsed = Time.time;
                    break;
                case 2:
                    cooldownBarControllerTwo.newEndTime(Time.time + getAdjustedCooldown(upgrade.cooldown, upgrade.ability));
                    lastTimeAbilityTwoUsed = Time.time;
                    break;
                case 3:
                    cooldownBarControllerThree.newEndTime(Time.time + getAdjustedCooldown(upgrade.cooldown, upgrade.ability));
                    lastTimeAbilityThreeUsed = Time.time;
                    break;
                case 4:
                    cooldownBarControllerFour.newEndTime(Time.time + getAdjustedCooldown(upgrade.cooldown, upgrade.ability));
                    lastTimeAbilityFourUsed = Time.time;
                    break;
            }

            switch (upgrade.ability)
            {
                case Ability.None:
                    break;
                case Ability.SingleShot:
                    sniper(upgrade.damage);
                    break;
                case Ability.DropBomb:
                    dropBomb(upgrade.damage);
                    break;
                case Ability.Laser:
                    laser(upgrade.damage);
                    break;
                case Ability.WallAttack:
                    wallAttack(upgrade.damage);
                    break;
                case Ability.Bomb:
                    shootBomb(upgrade.damage);
                    break;
                case Ability.ShotgunAttack:
                    shootFlakCannon(upgrade.damage);
                    break;

                case Ability.TripleShot:
                    throw new System.Exception("No ability");
                case Ability.RecurringShield:
                    useRecurringShield();
                    break;
                case Ability.Rage:
                    useRage();
                    break;
                case Ability.Refresh:
                    // The slot number is passed so that Refresh can skip resetting its own slot.
                    useRefresh(abilitySlot);
                    break;
                case Ability.Absorb:
                    useAbsorb();
                    break;

                case Ability.ShieldBypass:
                    useShieldBypass();
                    useShieldBypass();
                    break;
                case Ability.DoubleMulti:
                    useDoubleMulti();
                    break;
                case Ability.SuperShield:
                    useSuperShield();
                    break;
                case Ability.LandMine:
                    // The slot number is passed so that the land mine can swap itself for the
                    // detonate upgrade.
                    useLandMine(abilitySlot, upgrade.damage);
                    break;
                case Ability.DetonateLandMine:
                    useDetonateLandMine(abilitySlot);
                    break;
                case Ability.Nova:
                    useNova(upgrade.damage);
                    break;
                case Ability.RapidShot:
                    useRapidShot(upgrade.damage);
                    break;


                default:
                    throw new System.Exception("No ability");




            }
        }
    }

    /// <summary>
    /// Order of steps: the flat per-ability adjustment comes first, then the percentage. For
    /// example, a Bomb with cooldown 5, offset 2 and three reductions gives (5 - 2) * 0.7 = 2.1
    /// seconds.
    /// </summary>
    float getAdjustedCooldown(float upgradeTime, Ability ability)
    {
        float timeToReturn = upgradeTime;
        if (ability == Ability.Bomb)
        {
            timeToReturn = timeToReturn - bombCooldownOffset;
        }
        if (ability == Ability.SingleShot)
        {
            timeToReturn = timeToReturn + sniperBonus;
        }

        if (reducedCooldownCount > 0)
        {
            // Nine or more reductions reach the 0.1 floor. For example, twelve would give 1 - 1.2
            // = -0.2, which is raised to 0.1.
            float percentOfOriginal = 1 - (reducedCooldownCount * .1f);
            if (percentOfOriginal < .1f)
            {
                percentOfOriginal = .1f;
            }
            return timeToReturn * percentOfOriginal;
        }
        else
        {
            return timeToReturn;
        }
    }

    void sniper(float damage)
    {
        sfxManager.playSingleShotSound();


        // The sniper bonus is added before Rage doubles the damage.
        float adjustedDamage = damage;
        adjustedDamage = adjustedDamage + sniperBonus;
        if (hasRage)
        {
            adjustedDamage = adjustedDamage * 2;
        }


        Vector3 aim = aimObject.transform.up;

        GameObject playerBullet = playerBulletPooling.getBullet();
        BulletDamageController bulletDamageController = playerBullet.GetComponent<BulletDamageController>();
        // damageBuff is added after the doubling. For example, damage 2, bonus 1, buff 1 with Rage
        // gives (2 + 1) * 2 + 1 = 7.
        bulletDamageController.setDamage(adjustedDamage + damageBuff);
        bulletDamageController.setFlakCannon(false);
        // The spawn point keeps the player's x and y, with z forced to 0 to match the aim plane.
        playerBullet.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        playerBullet.transform.up = aim;
        playerBullet.SetActive(true);
        playerBullet.GetComponentInChildren<TrailRenderer>().enabled = true;
        // The bullet is launched along its new up vector, scaled by the shared bullet speed from
        // dataHolder.
        playerBullet.GetComponent<Rigidbody>().AddForce(playerBullet.transform.up * dataHolder.playerBulletSpeed);
    }

    void useRapidShot(float damage)
    {
        sfxManager.playSingleShotSound();


        float adjustedDamage = damage;
        // Only 30% of damageBuff is added, before the doubling. For example, damage 1 and buff 2
        // give 1.6, or 3.2 under Rage.
        adjustedDamage = adjustedDamage + (damageBuff * .3f);
        if (hasRage)
        {
            adjustedDamage = adjustedDamage * 2;
        }


        Vector3 aim = aimObject.transform.up;

        GameObject playerBullet = playerBulletPooling.getBullet();
        BulletDamageController bulletDamageController = playerBullet.GetComponent<BulletDamageController>();
        bulletDamageController.setDamage(adjustedDamage);
        bulletDamageController.setFlakCannon(false);
        playerBullet.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        playerBullet.transform.up = aim;
        playerBullet.SetActive(true);
        playerBullet.GetComponentInChildren<TrailRenderer>().enabled = true;
        playerBullet.GetComponent<Rigidbody>().AddForce(playerBullet.transform.up * dataHolder.playerBulletSpeed);
    }
    void useRecurringShield()
    {
        // Giving a shield does nothing while one is already up.
        if (!playerDamageTaker.hasShield)
        {
            playerDamageTaker.giveShield();
        }
    }
    void useRage()
    {
        playerDamageTaker.setRage(true);
        hasRage = true;
        playerSpriteController.tintRed();
        rageParticleSystem.Play();
        sfxManager.playRageStartSound();
        // Each use restarts the five-second timer, so a second Rage within five seconds lasts its
        // full five seconds.
        if (rageTimer != null)
        {
            StopCoroutine(rageTimer);
        }
        rageTimer = rageCoolDown();
        StartCoroutine(rageTimer);


    }
    /// <summary>
    /// After five seconds this reverses every effect that useRage turned on.
    /// </summary>
    IEnumerator rageCoolDown()
    {
        yield return new WaitForSeconds(5);
        playerDamageTaker.setRage(false);
        playerSpriteController.returnToDefaultTint();
        rageParticleSystem.Stop();
        hasRage = false;
    }
    void useAbsorb()
    {
        playerDamageTaker.giveAbsorb();
        StartCoroutine(absorbCoolDown());
    }
    void useShieldBypass()
    {
        // The flag lasts ten seconds per coroutine, and hasShieldBypass reports it.
        bypassingShields = true;
        StartCoroutine(shieldBypassCooldown());
    }

    IEnumerator shieldBypassCooldown()
    {
        yield return new WaitForSeconds(10);
        bypassingShields = false;
    }
    void useDoubleMulti()
    {
        // The multiplier is toggled on here, and doubleMultiCooldown toggles it again after five
        // seconds.
        scoreManager.toggleDoubleMultiplier();
        StartCoroutine(doubleMultiCooldown());
    }
    IEnumerator doubleMultiCooldown()
    {
        yield return new WaitForSeconds(5);
        scoreManager.toggleDoubleMultiplier();
    }
    IEnumerator absorbCoolDown()
    {
        // Absorb lasts one second before resetAbsorb is called.
        yield return new WaitForSeconds(1);
        playerDamageTaker.resetAbsorb();
    }

    void useSuperShield()
    {
        playerDamageTaker.giveSuperShield();
        StartCoroutine(superShieldCooldown());
    }

    IEnumerator superShieldCooldown()
    {
        // The super shield lasts three seconds.
        yield return new WaitForSeconds(3);
        playerDamageTaker.removeSuperShield();
    }

    void useLandMine(int abilitySlot, float damage)
    {
        // The slot now holds the detonate upgrade, and its bar is restarted with that upgrade's
        // cooldown. The last-use time set in useAbility still applies, so detonation becomes ready
        // after the detonate cooldown.
        setAbilityInSpecificSlot(abilitySlot, upgradeAssetManager.detonateLandMine);
        float adjustedDamage = damage + damageBuff;
        if (hasRage)
        {
            adjustedDamage = adjustedDamage * 2;
        }

        GameObject landMine;
        // Each mine is a new instance. It is tagged LandMine for the detonate and wave-end
        // searches, and it is thrown along the aim direction.
        landMine = Instantiate(prefabManager.landMine, transform.position, Quaternion.identity);
        landMine.GetComponentInChildren<LandMineParticleController>().setDamage(adjustedDamage);
        Vector3 aim = aimObject.transform.up;
        landMine.transform.up = aim;
        landMine.GetComponent<Rigidbody>().AddForce(landMine.transform.up * dataHolder.landMineLaunchSpeed);
    }

    void useDetonateLandMine(int abilitySlot)
    {
        // Detonating puts the land mine back in the slot and restarts the bar with the land mine's
        // cooldown, counted from this detonation.
        setAbilityInSpecificSlot(abilitySlot, upgradeAssetManager.landMine);
        List<GameObject> landMineList = GameObject.FindGameObjectsWithTag("LandMine").ToList();
        for (int i = 0; i < landMineList.Count; i++)
        {
            // Every mine in the scene explodes, including mines thrown from other slots.
            landMineList[i].GetComponentInChildren<LandMineParticleController>().explode();
        }
    }

    void useNova(float damage)
    {
        // The damage buff is added before Rage doubles the damage, and NovaParticleController
        // applies the result.
        float adjustedDamage = damage + damageBuff;
        if (hasRage)
        {
            adjustedDamage = adjustedDamage * 2;
        }

        sfxManager.playNovaSound();
        novaObject.GetComponent<NovaParticleController>().setDamageAndUse(adjustedDamage);

    }

    void useRefresh(int thisAbilityIndex)
    {
        // The three other slots get a last-use time of 0, which makes each one ready once
        // Time.time is past that slot's adjusted cooldown. Their bars are refreshed to match.
        switch (thisAbilityIndex)
        {
            case 1:
                lastTimeAbilityTwoUsed = 0;
                lastTimeAbilityThreeUsed = 0;
                lastTimeAbilityFourUsed = 0;
                cooldownBarControllerTwo.refresh();
                cooldownBarControllerThree.refresh();
                cooldownBarControllerFour.refresh();
                break;
            case 2:
                lastTimeAbilityOneUsed = 0;
                lastTimeAbilityThreeUsed = 0;
                lastTimeAbilityFourUsed = 0;
                cooldownBarControllerOne.refresh();
                cooldownBarControllerThree.refresh();
                cooldownBarControllerFour.refresh();
                break;
            case 3:
                lastTimeAbilityOneUsed = 0;
                lastTimeAbilityTwoUsed = 0;
                lastTimeAbilityFourUsed = 0;
                cooldownBarControllerOne.refresh();
                cooldownBarControllerTwo.refresh();
                cooldownBarControllerFour.refresh();
                break;
            case 4:
                lastTimeAbilityOneUsed = 0;
                lastTimeAbilityTwoUsed = 0;
                lastTimeAbilityThreeUsed = 0;
                cooldownBarControllerOne.refresh();
                cooldownBarControllerTwo.refresh();
                cooldownBarControllerThree.refresh();
                break;
        }
    }

    void shootBomb(float damage)
    {
        // The damage buff is added before Rage doubles the damage, as in the other area attacks.
        float adjustedDamage = damage + damageBuff;
        if (hasRage)
        {
            adjustedDamage = adjustedDamage * 2;
        }

        bombParticleController.setDamage(adjustedDamage);
        // Stopping before playing restarts the burst from its beginning, even if an earlier burst
        // is still playing.
        bombParticleSystem.Stop();
        bombParticleSystem.Play();
        sfxManager.playBombSound();
    }

    void dropBomb(float damage)
    {
        // Damage is worked out as in shootBomb, but a new bomb is spawned and thrown along the aim
        // direction.
        float adjustedDamage = damage + damageBuff;
        if (hasRage)
        {
            adjustedDamage = adjustedDamage * 2;
        }

        GameObject dropBomb;
        dropBomb = Instantiate(prefabManager.dropBomb, transform.position, Quaternion.identity);
        dropBomb.GetComponentInChildren<DropBombParticleController>().setDamage(adjustedDamage);
        Vector3 aim = aimObject.transform.up;
        dropBomb.transform.up = aim;
        dropBomb.GetComponent<Rigidbody>().AddForce(dropBomb.transform.up * dataHolder.dropBombLaunchSpeed);
    }

    void laser(float damage)
    {
        // A laser that is already active is not restarted or extended, although useAbility has
        // already spent the cooldown.
        if (laserRunning)
        {
            return;
        }

        // Rage is applied once, in startLaser, after the damage buff, as for the other attacks.
        StartCoroutine(startLaser(damage));
    }

    void wallAttack(float damage)
    {
        // The wall spawns at the player, faces the aim direction and receives damage plus buff,
        // doubled under Rage.
        float adjustedDamage = damage + damageBuff;
        if (hasRage)
        {
            adjustedDamage = adjustedDamage * 2;
        }

        GameObject wallAttack;
        wallAttack = Instantiate(prefabManager.wallAttack, transform.position, Quaternion.identity);
        wallAttack.GetComponent<WallParticleController>().setDamage(adjustedDamage);
        wallAttack.transform.up = aimObject.transform.up;
        sfxManager.playPlayerWallSound();
    }

    /// <summary>
    /// The damage buff is added first, then Rage doubles the sum. Example: damage 2, buff 1, Rage
    /// gives (2+1)*2 = 6.
    /// </summary>
    IEnumerator startLaser(float damage)
    {
        sfxManager.playLaserSound();

        float adjustedDamage = damage + damageBuff;

        if (hasRage)
        {
            adjustedDamage = adjustedDamage * 2;
        }

        // The flag is set before the wait. The second laser object is activated only after
        // activateSecondLaser has been called.
        laserRunning = true;
        laserObject.SetActive(true);
        if (hasSecondLaser)
        {
            secondLaserObject.SetActive(true);
        }

        laserParticleController.setDamage(adjustedDamage);
        // Both controllers receive the damage even when the second laser stays inactive.
        secondLaserParticleController.setDamage(adjustedDamage);

        // Both lasers are switched off after three seconds, whatever their state is at that point.
        yield return new WaitForSeconds(3);
        laserObject.SetActive(false);
        secondLaserObject.SetActive(false);

        laserRunning = false;
    }

    void shootFlakCannon(float damage)
    {
        // Every one of the five bullets carries the full adjusted damage.
        float adjustedDamage = damage + damageBuff;
        if (hasRage)
        {
            adjustedDamage = adjustedDamage * 2;
        }


        sfxManager.playFlakCannonSound();
        Vector3 aim = aimObject.transform.up;
        for (int i = 0; i < 5; i++)
        {
            GameObject playerBullet = playerBulletPooling.getBullet();
            BulletDamageController bulletDamageController = playerBullet.GetComponent<BulletDamageController>();
            bulletDamageController.setDamage(adjustedDamage);
            playerBullet.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            playerBullet.transform.up = aim;

            bulletDamageController.setFlakCannon(true);
            // The spread around the aim is -20, +20, 0, +10 and -10 degrees about z. Index 2 has
            // no case, so it flies straight.
            switch (i)
            {
                case 0:
                    Vector3 euler = playerBullet.transform.rotation.eulerAngles + new Vector3(0f, 0f, -20f);
                    playerBullet.transform.rotation = Quaternion.Euler(euler);
                    break;
                case 1:
                    Vector3 euler1 = playerBullet.transform.rotation.eulerAngles + new Vector3(0f, 0f, 20f);
                    playerBullet.transform.rotation = Quaternion.Euler(euler1);
                    break;
                case 3:
                    Vector3 euler3 = playerBullet.transform.rotation.eulerAngles + new Vector3(0f, 0f, 10f);
                    playerBullet.transform.rotation = Quaternion.Euler(euler3);
                    break;
                case 4:
                    Vector3 euler4 = playerBullet.transform.rotation.eulerAngles + new Vector3(0f, 0f, -10f);
                    playerBullet.transform.rotation = Quaternion.Euler(euler4);
                    break;
            }
            playerBullet.SetActive(true);
            playerBullet.GetComponentInChildren<TrailRenderer>().enabled = true;
            playerBullet.GetComponent<Rigidbody>().AddForce(playerBullet.transform.up * dataHolder.playerBulletSpeed);



        }
    }

    void setMouseAimObject()
    {
        // Converts the cursor to a world point and points the aim object's up vector from the
        // player toward it.
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = 0;

        mousePos = cam.ScreenToWorldPoint(mousePos);
        // Zeroing z again after the conversion keeps the aim direction in the XY plane.
        mousePos.z = 0;

        aimObject.transform.up = mousePos - transform.position;

    }

    public void setControllerAimObject(Vector3 aim)
    {
        // The direction is written as given, with no normalising and no dead-zone check here.
        aimObject.transform.up = aim;
    }

    public string getAbilityText(int slot)
    {
        // Returns a slot label prefix that depends on the current input method, so labels built
        // earlier go stale when the method changes until the refresh methods are called.
        if (inputMethodHolder.inputMethod == InputMethod.Controller)
        {
            switch (slot)
            {
                case 1: return "rt: ";
                case 2: return "lt: ";
                case 3: return "rb: ";
                case 4: return "lb: ";
                // A slot outside 1 to 4 gets the prefix "error" instead of throwing.
                default: return "error";
            }
        }

        switch (slot)
        {
            case 1: return "ability 1: ";
            case 2: return "ability 2: ";
            case 3: return "ability 3: ";
            case 4: return "ability 4: ";
            default: return "error";
        }

    }

    void initCooldownBars()
    {
        // Zeroes all four bar fills. setUpgradeInFirstOpenSlot sets a newly filled slot's bar back
        // to 1.
        abilityOneBarImage.fillAmount = 0;
        abilityTwoBarImage.fillAmount = 0;
        abilityThreeBarImage.fillAmount = 0;
        abilityFourBarImage.fillAmount = 0;
    }
}
