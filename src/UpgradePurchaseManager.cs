/*
 * Counts how many times each stackable upgrade has been bought and turns those counts into prices.
 * Awake sets the starting counts, and getAdjustedCostById scales a base cost by the current count.
 * increaseUpgradeById bumps the count for the same id, so a price read after an increment is the
 * next tier's price. Ids missing from either switch keep their base cost and are not counted.
 */
using UnityEngine;

//keeps track of current upgrade levels/purchase quantity
public class UpgradePurchaseManager : MonoBehaviour
{
    /// <summary>
    /// Counters used as multipliers start at 1 and those added as flat steps start at 0, so in both
    /// cases the first purchase costs exactly the base cost.
    /// </summary>
    public int healthUpgrades, engineUpgrades, damageUpgrades, cooldownUpgrades, 
        asteroidIncreaseUpgrades, asteroidDecreaseUpgrades, questTierUpgrades, blockUpgrades, 
        multiplierRateUpgrades, shipEnlargerUpgrades, moneyDropUpgrades;

    private void Awake()
    {
        healthUpgrades = 1;
        engineUpgrades = 0;
        cooldownUpgrades = 1;
        asteroidIncreaseUpgrades = 1;
        asteroidDecreaseUpgrades = 1;
        damageUpgrades = 0;
        questTierUpgrades = 1;
        blockUpgrades = 0;
        multiplierRateUpgrades = 1;
        shipEnlargerUpgrades = 1;
        moneyDropUpgrades = 0;
    }

    //return the adjusted cost for a specific upgrade based on how many times it has been purchased
    public int getAdjustedCostById(int id, int cost)
    {
        // Multiplied ids grow linearly: a base of 500 for id 13 costs 500, then 1000, then 1500.
        // Added ids grow by a flat 10000 per purchase: a base of 2000 for id 12 costs 2000, then
        // 12000, then 22000.
        switch (id)
        {
            case 12:
                return cost + damageUpgrades * 10000;
            case 13:
                return cost * healthUpgrades;
            case 22:
                return cost * cooldownUpgrades;
            case 24:
                return cost + engineUpgrades * 10000;
            case 1:
                return cost * asteroidIncreaseUpgrades;
            case 3:
                return cost * asteroidDecreaseUpgrades;
            case 14:
                return cost * questTierUpgrades;
            case 17:
                return cost + blockUpgrades * 10000;
            case 29:
                return cost * multiplierRateUpgrades;
            case 32:
                return cost * shipEnlargerUpgrades;
            case 33:
                return cost + moneyDropUpgrades * 10000;
            default:
                return cost;
        }
    }

    public void increaseUpgradeById(int id)
    {
        switch (id)
        {
            case 13:
                healthUpgrades++;
                break;
            case 1:
                asteroidIncreaseUpgrades++;
                break;
            case 3:
                asteroidDecreaseUpgrades++;
                break;
            case 12:
                damageUpgrades++;
                break;
            case 14:
                questTierUpgrades++;
                break;
            case 17:
                blockUpgrades++;
                break;
            case 29:
                multiplierRateUpgrades++;
                break;
            case 32:
                shipEnlargerUpgrades++;
                break;
            case 33:
                moneyDropUpgrades++;
                break;
            case 22:
                cooldownUpgrades++;
                break;
            case 24:
                engineUpgrades++;
                break;
            default:
                break;
        }
    }
}
