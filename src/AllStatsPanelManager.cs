/*
 * Fills a read-only panel of player and enemy stats by querying many managers each time it opens.
 * The panel can be opened from the pause menu or from the shop. showPanel records which one, and
 * doneButtonPressed returns control to that caller. The ability UI is hidden while the panel is up
 * and shown again on close.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class AllStatsPanelManager : MonoBehaviour
{
    public GameObject allStatsPanel;
    public GameObject doneButton;

    public TextMeshProUGUI maxHealthText;
    public TextMeshProUGUI damageText;
    public TextMeshProUGUI blockChanceText;
    public TextMeshProUGUI asteroidRateText;
    public TextMeshProUGUI increasedDamageTakenText;
    public TextMeshProUGUI noDamageFromRammingEnemiesText;
    public TextMeshProUGUI noDamageFromRammingAsteroidsText;
    public TextMeshProUGUI globalCooldownReduceText;
    public TextMeshProUGUI bombCooldownReduceText;
    public TextMeshProUGUI engineUpgradeText;
    public TextMeshProUGUI questTierText;
    public TextMeshProUGUI boostText;
    public TextMeshProUGUI increasedMultiRateText;
    public TextMeshProUGUI questRerollDiscountText;
    public TextMeshProUGUI shopRerollDiscountText;
    public TextMeshProUGUI doubleLaserText;

    public TextMeshProUGUI enemyBonusDamage;
    public TextMeshProUGUI enemyBonusHealth;
    public TextMeshProUGUI scrapDropChance;

    /// <summary>
    /// Set on every showPanel call. It decides whether closing returns to the pause menu or to the
    /// shop.
    /// </summary>
    bool fromPausePanel;

    PlayerDamageTaker playerDamageTaker;
    PlayerAbilityController playerAbilityController;
    ShopManager shopManager;
    SFXManager sfxManager;
    AsteroidManager asteroidManager;
    PlayerMovement playerMovement;
    QuestManager questManager;
    ScoreManager scoreManager;
    PauseManager pauseManager;
    EnemyScalingManager enemyScalingManager;
    InputManager inputManager;

    private void Awake()
    {
        // The done button is wired in Awake, so it works even before Start has fetched the
        // managers.
        doneButton.GetComponent<Button>().onClick.AddListener(doneButtonPressed);
    }
    void Start()
    {
        playerMovement = ClassManager.instance.playerMovement;
        shopManager = ClassManager.instance.shopManager;
        playerAbilityController = ClassManager.instance.playerAbilityController;
        sfxManager = ClassManager.instance.sfxManager;
        playerDamageTaker = ClassManager.instance.playerDamageTaker;
        asteroidManager = ClassManager.instance.asteroidManager;
        questManager = ClassManager.instance.questManager;
        scoreManager = ClassManager.instance.scoreManager;
        pauseManager = ClassManager.instance.pauseManager;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
        inputManager = ClassManager.instance.inputManager;
    }

    /// <summary>
    /// The texts are snapshots taken at opening time. A stat that changes while the panel is up is
    /// not shown until the panel is opened again.
    /// </summary>
    public void showPanel(bool pausePanel)
    {
        fromPausePanel = pausePanel;
        allStatsPanel.SetActive(true);
        playerAbilityController.hideAbilityUi();
        setStats();


    }

    public void doneButtonPressed()
    {
        sfxManager.playGenericMenuSound();
        allStatsPanel.SetActive(false);
        // The pause route also puts the input manager back into its paused mode, so menu input
        // keeps working after the panel closes.
        if(fromPausePanel)
        {
            playerAbilityController.showAbilityUi();
            pauseManager.returnFromAllStatsPanel();
            inputManager.setInputType(InputType.Paused);
            return;
        }
        
        playerAbilityController.showAbilityUi();
        shopManager.returnFromSubPanel();
    }

    /// <summary>
    /// Some getters return ready-made strings such as the ...String methods, while others return
    /// raw numbers. Units like "%" and "s" are added here.
    /// </summary>
    void setStats()
    {
        maxHealthText.text = "Max Health: " + playerDamageTaker.maxHealth;
        damageText.text = "Damage: " + playerAbilityController.getDamageWithBuff();
        blockChanceText.text = "Block Chance: " + playerDamageTaker.getBlockChance() + "%";
        asteroidRateText.text = "Asteroid Spawns Every " + asteroidManager.secondsBetweenSpawns + " Seconds";
        increasedDamageTakenText.text = "Extra Damage Taken: " + playerDamageTaker.getExtraDamage();
        noDamageFromRammingAsteroidsText.text = "Immune To Asteroid Damage: " + playerDamageTaker.getAsteroidSmasherString();
        noDamageFromRammingEnemiesText.text = "Immune To Ramming Enemy Damage: " + playerDamageTaker.getEnemySmasherString();
        globalCooldownReduceText.text = "Global Ability Cooldown Reduced By: " + playerAbilityController.getReducedCooldownString();
        bombCooldownReduceText.text = "Bomb Cooldown Reduced By: " + playerAbilityController.getBombCooldownString();
        engineUpgradeText.text = "Engine Speed Increase: " + playerMovement.getEngineUpgradeString();
        questTierText.text = "Current Quest Tier: " + questManager.getCurrentQuestTier();
        boostText.text = "Boost Unlocked: " + playerMovement.getBoostString();
        increasedMultiRateText.text = "Multi Increase Per Enemy Wave: " + scoreManager.getMultiString();
        questRerollDiscountText.text = "Quest Re-roll Discount: " + questManager.getQuestDiscountString();
        shopRerollDiscountText.text = "Shop Re-roll Discount: " + shopManager.getShopDiscountString();
        doubleLaserText.text = "Double Laser: " + playerAbilityController.getDoubleLaserString();
        // Passing a base of zero shows what the scaling yields on its own, with a "+" added in
        // front.
        enemyBonusDamage.text = "Enemy Bonus Damage: " + "+" + enemyScalingManager.getScaledDamage(0f);
        enemyBonusHealth.text = "Enemy Bonus Health: " + "+" + enemyScalingManager.getScaledHealth(0);
        scrapDropChance.text = "Enemy Scrap Drop Chance: " + playerAbilityController.moneyDropChance + "%";
    }

}
