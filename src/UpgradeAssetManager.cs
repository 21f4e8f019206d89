/*
 * Maps integer upgrade ids (0 to 34) to the Upgrade assets assigned in the Inspector, and turns a
 * purchased id into its effect on the player, asteroid, quest, shop and score systems. Start
 * caches those systems from the ClassManager singleton, and applyUpgradeById relies on those
 * cached references. getUpgradeById and applyUpgradeById share one id numbering, which also has to
 * match the id switches in UpgradePurchaseManager. Ability upgrades are placed in the player's
 * first open ability slot. Passive ones change a stat, and some of them are also recorded in the
 * player's upgrade list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UpgradeAssetManager : MonoBehaviour
{
    //upgrade assets
    [SerializeField] public Upgrade none, asteroidIncrease, shield, asteroidDecrease, 
        bomb, rammingArmor, dropBomb, recurringShield, laser, wallAttack, shotgunAttack, sniper, damageUpgrade, healthUpgrade, 
        rage, refresh, absorb, reduceCooldown, asteroidSmash, engineUpgrade, shieldBypass, doubleMulti, 
        superShield, questTierUpgrade, landMine, detonateLandMine, blockChance, nova, boost, multiplierRateIncrease, questReRollDiscount,
        shopReRollDiscount, shipEnlarger, dropMoneyUpgrade, rapidShot;

    //player components;
    private ScoreManager scoreManager;
    private PlayerDamageTaker playerDamageTaker;
    private PlayerAbilityController playerAbilityController;
    private PlayerMovement playerMovement;
    private UpgradePurchaseManager upgradePurchaseManager;
    private AsteroidManager asteroidManager;
    private QuestManager questManager;
    private ShopManager shopManager;
    private PlayerSpriteController playerSpriteController;

    void Start()
    {
        // Every reference comes from ClassManager.instance, and these fields stay null until this
        // runs, so the apply methods depend on Start having run first.
        scoreManager = ClassManager.instance.scoreManager;
        playerDamageTaker = ClassManager.instance.playerDamageTaker;
        playerAbilityController = ClassManager.instance.playerAbilityController;
        playerMovement = ClassManager.instance.playerMovement;
        upgradePurchaseManager = ClassManager.instance.upgradePurchaseManager;
        asteroidManager = ClassManager.instance.asteroidManager;
        questManager = ClassManager.instance.questManager;
        shopManager = ClassManager.instance.shopManager;
        playerSpriteController = ClassManager.instance.playerSpriteController;
    }

    /// <summary>
    /// The id order here differs from the field declaration order (for example 14 is
    /// questTierUpgrade and 19 is rage), so a new id has to be added to both switches in the same
    /// position and to UpgradePurchaseManager. An unknown id throws, with the id in the message.
    /// </summary>
    public Upgrade getUpgradeById(int id)
    {
        switch (id)
        {
            case 0:
                return none;
            case 1:
                return asteroidIncrease;
            case 2:
                return shield;
            case 3:
                return asteroidDecrease;
            case 4:
                return bomb;
            case 5:
                return rammingArmor;
            case 6:
                return dropBomb;
            case 7:
                return recurringShield;
            case 8:
                return laser;
            case 9:
                return wallAttack;
            case 10:
                return shotgunAttack;
            case 11:
                return sniper;
            case 12:
                return damageUpgrade;
            case 13:
                return healthUpgrade;
            case 14:
                return questTierUpgrade;
            case 15:
                return landMine;
            case 16:
                return detonateLandMine;
            case 17:
                return blockChance;
            case 18:
                return nova;
            case 19:
                return rage;
            case 20:
                return refresh;
            case 21:
                return absorb;
            case 22:
                return reduceCooldown;
            case 23:
                return asteroidSmash;
            case 24:
                return engineUpgrade;
            case 25:
                return shieldBypass;
            case 26:
                return doubleMulti;
            case 27:
                return superShield;
            case 28:
                return boost;
            case 29:
                return multiplierRateIncrease;
            case 30:
                return questReRollDiscount;
            case 31:
                return shopReRollDiscount;
            case 32:
                return shipEnlarger;
            case 33:
                return dropMoneyUpgrade;
            case 34:
                return rapidShot;
            default:
                throw new System.Exception("No upgrade with that ID: " + id);
        }
    }

    //apply upgrade corresponding to that id
    public void applyUpgradeById(int id)
    {
        // Id 0 (none) and id 14 (questTierUpgrade) change nothing in this class. Any id outside 0
        // to 34 throws, and unlike getUpgradeById the message does not include the id.
        switch (id)
        {
            case 0:
                break;
            case 1:
                applyAsteroidIncrease();
                break;
            case 2:
                applyShield();
                break;
            case 3:
                applyAsteroidDecrease();
                break;
            case 4:
                applyBomb();
                break;
            case 5:
                applyRammingArmor();
                break;
            case 6:
                applyDropBomb();
                break;
            case 7:
                applyRecurringShield();
                break;
            case 8:
                applyLaser();
                break;
            case 9:
                applyWallAttack();
                break;
            case 10:
                applyShotgunAttack();
                break;
            case 11:
                // Id 11 maps to the sniper asset in getUpgradeById, and this method slots that
                // same asset.
                applySingleShot();
                break;
            case 12:
                applyDamageUpgrade();
                break;
            case 13:
                applyHealthUpgrade();
                break;
            case 14:
                break;
            case 15:
                applyLandMine();
                break;
            case 16:
                applyDetonateLandmine();
                break;
            case 17:
                applyBlockChance();
                break;
            case 18:
                applyNova();
                break;
            case 19:
                applyRage();
                break;
            case 20:
                applyRefresh();
                break;
            case 21:
                applyAbsorb();
                break;
            case 22:
                applyReduceCooldown();
                break;
            case 23:
                applyAsteroidSmash();
                break;
            case 24:
                applyEngineUpgrade();
                break;
            case 25:
                applyShieldBypass();
                break;
            case 26:
                applyDoubleMulti();
                break;
            case 27:
                applySuperShield();
                break;
            case 28:
                applyBoost();
                break;
            case 29:
                applyMultiplierRateIncrease();
                break;
            case 30:
                applyQuestReRollDiscount();
                break;
            case 31:
                applyShopReRollDiscount();
                break;
            case 32:
                applyShipEnlarger();
                break;
            case 33:
                applyMoneyDropIncrease();
                break;
            case 34:
                applyRapidShot();
                break;
            default:
                throw new System.Exception("No upgrade with that ID");
        }
    }

    public int getUpgradeCount()
    {
        // 34 is the highest id handled by both switches; counting id 0 (none), there are 35 ids in
        // all.
        return 34;
    }


    private void applyShield()
    {
        // The shield is given directly to the damage taker, without taking an ability slot or
        // being added to the upgrade list.
        playerDamageTaker.giveShield();
    }

    private void applyBomb()
    {
        // Slot-based abilities go to the first free ability slot; PlayerAbilityController decides
        // what happens when no slot is free.
        playerAbilityController.setUpgradeInFirstOpenSlot(bomb);
    }

    private void applyRammingArmor()
    {
        // removeEngineUpgrade is called twice before the armor is granted and recorded;
        // PlayerMovement determines the effect of those calls on the ship.
        playerMovement.removeEngineUpgrade();
        playerMovement.removeEngineUpgrade();
        playerDamageTaker.giveRammingArmor();
        playerAbilityController.addUpgradeToList(rammingArmor);
    }

    private void applyDropBomb()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(dropBomb);
    }

    private void applyRecurringShield()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(recurringShield);
    }

    private void applyLaser()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(laser);
    }

    private void applyWallAttack()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(wallAttack);
    }

    private void applyShotgunAttack()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(shotgunAttack);
    }

    private void applySingleShot()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(sniper);
    }

    private void applyDamageUpgrade()
    {
        // Adds one step of damage and records the upgrade. UpgradePurchaseManager prices id 12 at
        // 10000 more for each purchase it has counted.
        playerAbilityController.adjustDamageUpgrade(1);
        playerAbilityController.addUpgradeToList(damageUpgrade);
    }

    private void applyHealthUpgrade()
    {
        //raise player max health and add to purchased upgrades list
        playerDamageTaker.adjustMaxHealth(1);
        playerAbilityController.addUpgradeToList(healthUpgrade);
    }


    private void applyRage()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(rage);
    }

    private void applyRefresh()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(refresh);
    }

    private void applyAbsorb()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(absorb);
    }

    private void applyReduceCooldown()
    {
        // The ability controller records the purchase and computes the cooldown change itself; the
        // upgrade is then listed.
        playerAbilityController.reduceCooldownPurchased();
        playerAbilityController.addUpgradeToList(reduceCooldown);
    }

    private void applyAsteroidSmash()
    {
        playerDamageTaker.giveAsteroidSmasher();
        playerAbilityController.addUpgradeToList(asteroidSmash);
    }

    private void applyEngineUpgrade()
    {
        playerMovement.giveEngineUpgrade();
        playerAbilityController.addUpgradeToList(engineUpgrade);
    }

    private void applyShieldBypass()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(shieldBypass);
    }

    private void applyDoubleMulti()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(doubleMulti);
    }

    private void applySuperShield()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(superShield);
    }

    private void applyAsteroidIncrease()
    {
        // Ids 1 and 3 move the asteroid spawn rate in opposite directions through AsteroidManager,
        // and each is recorded in the upgrade list.
        asteroidManager.increaseSpawnRateThirtyPercent();
        playerAbilityController.addUpgradeToList(asteroidIncrease);
    }

    private void applyAsteroidDecrease()
    {
        asteroidManager.decreaseSpawnRateThirtyPercent();
        playerAbilityController.addUpgradeToList(asteroidDecrease);
    }

    private void applyLandMine()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(landMine);
    }

    private void applyDetonateLandmine()
    {
        // Id 16 applies no effect; it only logs an error.
        Debug.LogError("This shouldn't run ever");
    }

    private void applyBlockChance()
    {
        // Each purchase adds 10 to the block chance without listing the upgrade. Its next price
        // rises by 10000 for each purchase counted in UpgradePurchaseManager.
        playerDamageTaker.increaseBlockChance(10);
    }

    private void applyNova()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(nova);
    }

    private void applyBoost()
    {
        // Like shield and block chance, boost changes player state without taking a slot or being
        // listed.
        playerMovement.giveBoost();
    }

    private void applyMultiplierRateIncrease()
    {
        // Ids 29 to 31 call into the score, quest and shop managers and are not recorded in the
        // player's upgrade list.
        scoreManager.increaseMultiplierIncreaseRate();
    }

    private void applyQuestReRollDiscount()
    {
        questManager.purchaseQuestDiscount();
    }

    private void applyShopReRollDiscount()
    {
        shopManager.discountPurchased();
    }

    private void applyShipEnlarger()
    {
        // Adds 3 max health at once, three times the health upgrade's single point, and enlarges
        // the ship sprite; nothing is listed.
        playerDamageTaker.adjustMaxHealth(3);
        playerSpriteController.increasePlayerSize();
    }

    private void applyMoneyDropIncrease()
    {
        // Raises the money drop chance through the ability controller without listing it; each
        // counted purchase adds 10000 to its price.
        playerAbilityController.increaseMoneyDropChance();
    }

    private void applyRapidShot()
    {
        playerAbilityController.setUpgradeInFirstOpenSlot(rapidShot);
    }
}
