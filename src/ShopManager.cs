/*
 * Runs the shop shown between waves. showShop opens the panel, adds scoreManager.newIncome to
 * currentMoney and fills each slot in upgradeObjects with an upgrade from getRandomUpgrade, which
 * filters the catalogue by a tier based on bosses defeated and by what is already shown, equipped
 * or no longer for sale. Clicking a slot runs buyUpgrade through a listener rebuilt on every roll;
 * it charges the adjusted cost, applies the upgrade and greys the slot out. Rerolls refill all
 * slots at a price that doubles per reroll. continueButtonPressed hides the shop, resets that
 * price and tells the other managers to start the next wave.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ShopManager : MonoBehaviour
{
    public int currentMoney;
    public GameObject shopPanel;
    public GameObject continueButton;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI scoreText;
    /// <summary>
    /// Slot UI objects; each must have a Button and, in child order, name, description and cost
    /// texts, as read by fillUpgradeObject and purchasedUiState.
    /// </summary>
    public List<GameObject> upgradeObjects;
    public TextMeshProUGUI reRollText;
    public GameObject reRollButton;
    public GameObject reOrderButton;
    public GameObject allStatsButton;
    public TextMeshProUGUI tierText;
    public TextMeshProUGUI shopErrorText;
    public GameObject controllerArtHolder;
    /// <summary>
    /// Upgrades currently in the slots, in slot order; getRandomUpgrade reads it to keep one id
    /// from showing twice in a row.
    /// </summary>
    List<Upgrade> displayedUpgrades;
    /// <summary>
    /// Base reroll price before any discount; starts at 1000, doubles on each reroll and returns to
    /// 1000 when the next wave starts.
    /// </summary>
    int rerollCost;
    /// <summary>
    /// Ids excluded from every later roll: single-use upgrades once bought, and capped upgrades
    /// once ShopPurchaseCountManager reports them at max.
    /// </summary>
    List<int> upgradeIdsNotForSale;
    /// <summary>
    /// Once set by discountPurchased, halves the reroll price and switches the discount label.
    /// </summary>
    bool hasDiscount;
    GameObject player;
    AsteroidManager asteroidManager;
    InputManager inputManager;
    UiManager uiManager;
    ScoreManager scoreManager;
    UpgradeAssetManager upgradeAssetManager;
    WaveManager waveManager;
    PlayerAbilityController playerAbilityController;
    AbilityPanelManager abilityPanelManager;
    PlayerDamageTaker playerDamageTaker;
    EnemyManager enemyManager;
    AllStatsPanelManager allStatsPanelManager;
    QuestManager questManager;
    CursorManager cursorManager;
    UpgradePurchaseManager upgradePurchaseManager;
    QuestUiTracker questUiTracker;
    SFXManager sfxManager;
    StatsManager statsManager;
    ShopPurchaseCountManager shopPurchaseCountManager;
    PlayerSpriteController playerSpriteController;
    SteamStatsManager steamStatsManager;
    InputMethodHolder inputMethodHolder;


    /// <summary>
    /// Creates the exclusion list and wires the four fixed buttons; the slot buttons are wired per
    /// roll in populateStore instead.
    /// </summary>
    void Awake()
    {
        upgradeIdsNotForSale = new List<int>();
        rerollCost = 1000;
        continueButton.GetComponent<Button>().onClick.AddListener(continueButtonPressed);
        reRollButton.GetComponent<Button>().onClick.AddListener(reRollButtonPressed);
        reOrderButton.GetComponent<Button>().onClick.AddListener(reOrderButtonPressed);
        allStatsButton.GetComponent<Button>().onClick.AddListener(allStatsButtonPressed);
    }

    /// <summary>
    /// Caches shared managers from the ClassManager singleton. displayedUpgrades is created here,
    /// so showShop must not run before Start.
    /// </summary>
    void Start()
    {
        playerDamageTaker = ClassManager.instance.playerDamageTaker;
        player = ClassManager.instance.player;
        asteroidManager = ClassManager.instance.asteroidManager;
        inputManager = ClassManager.instance.inputManager;
        uiManager = ClassManager.instance.uiManager;
        scoreManager = ClassManager.instance.scoreManager;
        upgradeAssetManager = ClassManager.instance.upgradeAssetManager;
        waveManager = ClassManager.instance.waveManager;
        playerAbilityController = ClassManager.instance.playerAbilityController;
        abilityPanelManager = ClassManager.instance.abilityPanelManager;
        enemyManager = ClassManager.instance.enemyManager;
        allStatsPanelManager = ClassManager.instance.allStatsPanelManager;
        questManager = ClassManager.instance.questManager;
        cursorManager = ClassManager.instance.cursorManager;
        upgradePurchaseManager = ClassManager.instance.upgradePurchaseManager;
        questUiTracker = ClassManager.instance.questUiTracker;
        sfxManager = ClassManager.instance.sfxManager;
        statsManager = ClassManager.instance.statsManager;
        shopPurchaseCountManager = ClassManager.instance.shopPurchaseCountManager;
        playerSpriteController = ClassManager.instance.playerSpriteController;
        steamStatsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamStatsManager>();
        inputMethodHolder = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<InputMethodHolder>();
        displayedUpgrades = new List<Upgrade>();
    }

    /// <summary>
    /// Fills the store before crediting money, so the first roll is priced before income is added;
    /// calculateMoney clears newIncome after adding it, so a second call adds nothing.
    /// </summary>
    public void showShop()
    {
        shopPanel.SetActive(true);
        uiManager.hideUi();
        populateStore();
        calculateMoney();
        questManager.setNewQuest();
        cursorManager.setCursorToPointer();
        setScoreText();
        setTierText();
        playerSpriteController.hidePlayerSprite();
        inputManager.shopOpened();
        controllerArtHolder.SetActive(inputMethodHolder.inputMethod == InputMethod.Controller);
    }

    public void resetMoney()
    {
        currentMoney = 0;
        moneyText.text = "$0";
    }

    /// <summary>
    /// Fires the slot's click listeners as if clicked, so a sold slot, whose listeners were
    /// removed, does nothing; index must be within upgradeObjects.
    /// </summary>
    public void purchaseByIndex(int index)
    {
        upgradeObjects[index].GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Amount may be negative; no lower bound is applied here.
    /// </summary>
    public void adjustMoney(int amount)
    {
        currentMoney += amount;
        moneyText.text = "$" + currentMoney.ToString();
    }

    /// <summary>
    /// Hands control back to gameplay: re-enables the player collider and first child, resumes
    /// spawning and asteroids, restores HUD and cursor, and resets per-round state in the score,
    /// stats and quest managers.
    /// </summary>
    public void continueButtonPressed()
    {
        sfxManager.playGenericMenuSound();
        asteroidManager.startAsteroids();
        player.GetComponent<BoxCollider>().enabled = true;
        player.transform.GetChild(0).gameObject.SetActive(true);
        waveManager.spawning = true;
        shopPanel.SetActive(false);
        StartCoroutine(inputManager.newWaveStarted());
        inputManager.setInputType(InputType.Playing);
        playerAbilityController.updateDamageUiText();
        uiManager.showUi();
        uiManager.setMoneyText(currentMoney, 0);
        // Reroll escalation lasts one shop visit only.
        rerollCost = 1000;
        playerAbilityController.waveStarted();
        playerDamageTaker.healPlayer();
        playerDamageTaker.showUi();
        enemyManager.waveStarted();
        scoreManager.startNewRound();
        cursorManager.setCursorToCrossHair();
        asteroidManager.startNewRound();
        statsManager.newRoundStarted();
        questManager.newRoundStarted();
        questUiTracker.checkForQuestUpdate(false);
        playerSpriteController.showPlayerSprite();

    }
    
    /// <summary>
    /// Price is read before and after the check with the same result, since rerollCost only changes
    /// afterwards. With no discount, rerolls cost 1000, 2000, 4000; with it, 500, 1000, 2000.
    /// </summary>
    public void reRollButtonPressed()
    {
        sfxManager.playGenericMenuSound();
        if (currentMoney >= getShopReRollPrice())
        {
            currentMoney -= getShopReRollPrice();
            moneyText.text = "$" + currentMoney.ToString();
            rerollCost *= 2;
            populateStore();
        }
    }

    public void discountPurchased()
    {
        hasDiscount = true;
    }

    // used when a sub panel like abilitySettings is closed
    public void returnFromSubPanel()
    {
        shopPanel.SetActive(true);
        playerAbilityController.showAbilityUi();
        playerDamageTaker.showUi();
        inputManager.setInputType(InputType.Shop);
    }

    /// <summary>
    /// Label text only; the actual halving happens in getShopReRollPrice.
    /// </summary>
    public string getShopDiscountString()
    {
        if(!hasDiscount)
        {
            return "-0%";
        }
        return "-50%";
    }


    public void allStatsButtonPressed()
    {
        inputManager.setInputType(InputType.Shop_All_Stats);
        sfxManager.playGenericMenuSound();
        shopPanel.SetActive(false);
        allStatsPanelManager.showPanel(false);
        playerAbilityController.hideAbilityUi();
        playerDamageTaker.hideUi();
    }

    public void reOrderButtonPressed()
    {
        inputManager.setInputType(InputType.Shop_Ability_Panel);
        sfxManager.playGenericMenuSound();
        shopPanel.SetActive(false);
        abilityPanelManager.showPanel();
        playerAbilityController.hideAbilityUi();
        playerDamageTaker.hideUi();
    }


    /// <summary>
    /// Adds this wave's income and then zeroes it at the source, so the same income can't be
    /// counted twice.
    /// </summary>
    void calculateMoney()
    {
        currentMoney += scoreManager.newIncome;
        scoreManager.resetNewIncome();
        moneyText.text = "$" + currentMoney.ToString();
    }

    /// <summary>
    /// Clears displayedUpgrades first and adds each pick before the next draw, so slots in one roll
    /// never share an id.
    /// </summary>
    void populateStore()
    {
        reRollText.text = "ReRoll: $" + getShopReRollPrice().ToString();
        displayedUpgrades.Clear();
        // upgrades
        foreach (GameObject upgradeObj in upgradeObjects)
        {
            Button upgradeButton = upgradeObj.GetComponent<Button>();
            // Removes the previous roll's buyUpgrade closure; without this, one click would buy
            // every upgrade ever shown in the slot.
            upgradeButton.onClick.RemoveAllListeners();
            Upgrade upgrade = getRandomUpgrade();
            displayedUpgrades.Add(upgrade);
            fillUpgradeObject(upgrade, upgradeObj);
            // upgrade and upgradeObj are declared per iteration, so each listener keeps its own
            // slot's values.
            upgradeButton.onClick.AddListener(() => buyUpgrade(upgrade, upgradeObj));
        }
    }

    /// <summary>
    /// Validates money and ability room, then charges, records the purchase count, applies the
    /// effect and locks the slot. Failures only show an error for a second. The tier label is
    /// refreshed on every path.
    /// </summary>
    void buyUpgrade(Upgrade upgrade, GameObject upgradeObject)
    {
        // Same adjusted cost that fillUpgradeObject displayed.
        int upgradeCost = upgradePurchaseManager.getAdjustedCostById(upgrade.id, upgrade.cost);

        if(currentMoney >= upgradeCost)
        {
            // if we have room in equipped for active ability
            if (isRoomForActiveAbility(upgrade))
            {
                sfxManager.playGenericMenuSound();
                currentMoney -= upgradeCost;
                // Recorded with upgradePurchaseManager, the manager that also supplies the
                // adjusted cost.
                upgradePurchaseManager.increaseUpgradeById(upgrade.id);
                
                moneyText.text = "$" + currentMoney.ToString();
                upgradeAssetManager.applyUpgradeById(upgrade.id);
                // Removes the slot's listeners so it can't be bought again this roll.
                purchasedUiState(upgradeObject);

                if (upgrade.singleUse)
                {
                    upgradeIdsNotForSale.Add(upgrade.id);
                }

                // for upgrades with a max
                if (upgrade.maxUses != 0)
                {
                    shopPurchaseCountManager.purchasedUpgradeWithMax(upgrade.id);
                    if (shopPurchaseCountManager.isUpgradeAtMax(upgrade))
                    {
                        upgradeIdsNotForSale.Add(upgrade.id);
                    }
                }

                // for upgrades with specific ids
                switch (upgrade.id)
                {
                    // updatrade roll
                    case 30:
                        questManager.updateQuestRollButton();
                        break;
                    // updatrade reRoll
                    case 31:
                        // Relabels the reroll button after the upgrade is applied so it shows the
                        // current getShopReRollPrice.
                        reRollText.text = "ReRoll: $" + getShopReRollPrice().ToString();
                        break;
                }
                steamStatsManager.checkAbilityCount(playerAbilityController.getEquippedAbilityCount());
            }
            else
            {
                uiManager.showMessage("No room for more abilities!");
                shopErrorText.gameObject.SetActive(true);
                shopErrorText.text = "No room for more abilities!";
                StartCoroutine(stopShowingShopError());
            }
        }
        else
        {
            shopErrorText.gameObject.SetActive(true);
            shopErrorText.text = "Not enough money!";
            StartCoroutine(stopShowingShopError());
        }
        setTierText();
    }

    IEnumerator stopShowingShopError()
    {
        // Hides the error after one second.
        yield return new WaitForSeconds(1f);
        shopErrorText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Colours are reset to white because slots are reused across rolls and purchasedUiState greys
    /// them.
    /// </summary>
    void fillUpgradeObject(Upgrade upgrade, GameObject uiObject)
    {
        TextMeshProUGUI upgradeName = uiObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI description = uiObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI upgradeCost = uiObject.transform.GetChild(2).GetComponent<TextMeshProUGUI>();

        upgradeName.text = upgrade.upgradeName;
        description.text = upgrade.description;
        description.color = Color.white;
        upgradeCost.text = "$" + upgradePurchaseManager.getAdjustedCostById(upgrade.id, upgrade.cost).ToString();
        upgradeCost.color = Color.white;

    }

    void purchasedUiState(GameObject upgradeObject)
    {
        upgradeObject.GetComponent<Button>().onClick.RemoveAllListeners();
        TextMeshProUGUI upgradeCost = upgradeObject.transform.GetChild(2).GetComponent<TextMeshProUGUI>();
        upgradeCost.text = "Sold";
        upgradeCost.color = Color.grey;
        upgradeObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.grey;
    }

    /// <summary>
    /// Passive upgrades always fit; any other ability needs fewer than 4 equipped, so a fifth is
    /// refused.
    /// </summary>
    bool isRoomForActiveAbility(Upgrade upgrade)
    {
        if(upgrade.ability == Ability.Passive)
        {
            return true;
        }
        else if(playerAbilityController.getEquippedAbilityCount() < 4)
        {
            return true;
        }
        return false;
    }

    void setScoreText()
    {
        scoreText.text = "Score: " + scoreManager.score.ToString();
    }

    void setTierText()
    {
        tierText.text = "Current Tier: " + questManager.getCurrentQuestTier().ToString();
    }

    /// <summary>
    /// Builds ids 1..getUpgradeCount(), collects every id to exclude, then picks uniformly from
    /// what remains. Excluded are ids 16 and 14, upgrades above the current tier, ids not for sale,
    /// ids already in this roll, id 2 when the player has a shield, and equipped upgrades.
    /// </summary>
    Upgrade getRandomUpgrade()
    {
        int currentTier = getCurrentItemTier();
        List<int> validUpgradeIds = new List<int>();
        // Enumerable.Range(1, n) yields 1 through n, so ids are assumed to be contiguous from 1.
        validUpgradeIds.AddRange(Enumerable.Range(1, upgradeAssetManager.getUpgradeCount()));

        // add ids to remove
        List<int> removeList = new List<int>();
        removeList.Add(16); // rest which will kill the shooting
        removeList.Add(14); // damgage shield which is broken
        // remove ids that are too advanced
        for (int i = 0; i < validUpgradeIds.Count; i++)
        {
            if(upgradeAssetManager.getUpgradeById(validUpgradeIds[i]).tier > currentTier)
            {
                removeList.Add(validUpgradeIds[i]);
            }
        }
        // remove ids that have been purchased where only one can be purchased
        removeList.AddRange(upgradeIdsNotForSale);
        // remove ids already sold in the row
        for (int i = 0; i < displayedUpgrades.Count; i++)
        {
            removeList.Add(displayedUpgrades[i].id);
        }
        // remove shield if it has one
        if (playerDamageTaker.hasShield)
        {
            removeList.Add(2);
        }
        // remove ids already equipped
        List<Upgrade> upgrades = playerAbilityController.getListOfEquippedUpgrades();
        for (int i = 0; i < upgrades.Count; i++)
        {
            removeList.Add(upgrades[i].id);
        }

        // removeList may hold duplicates or ids already gone; List.Remove just returns false for
        // those.
        for (int i = 0; i < removeList.Count; i++)
        {
            validUpgradeIds.Remove(removeList[i]);
        }

        // Integer Random.Range excludes the upper bound, so the index is in 0..Count-1.
        int randomId = UnityEngine.Random.Range(0, validUpgradeIds.Count);

        return upgradeAssetManager.getUpgradeById(validUpgradeIds[randomId]); ;
    }

    /// <summary>
    /// Bosses defeated map to the highest tier on offer: 0 gives 1, 1 gives 2, 2 gives 3, and 3 or
    /// more give 4.
    /// </summary>
    int getCurrentItemTier()
    {
        switch (statsManager.totalBossesDefeated)
        {
            case 0:
                return 1;
            case 1:
                return 2;
            case 2:
                return 3;
            default:
                return 4;
        }
    }

    /// <summary>
    /// Integer halving under the discount, so a base of 1000 costs 500.
    /// </summary>
    int getShopReRollPrice()
    {
        int price = rerollCost;

        if (hasDiscount)
        {
            price = price / 2;
        }

        return price;
    }
}
