/*
 * Counts purchases of the five upgrades that have a purchase cap, and tells ShopManager when one
 * has reached its maxUses so it can stop offering it.
 */
using UnityEngine;

public class ShopPurchaseCountManager : MonoBehaviour
{
    public int engineUpgradeCount;
    public int cooldownUpgradeCount;
    public int blockUpgradeCount;
    public int enlargerUpgradeCount;
    public int moneyDropUpgradeCount;

    /// <summary>
    /// Any id other than 24, 22, 17, 32 or 33 throws, so an upgrade given a nonzero maxUses must be
    /// added to this switch and to isUpgradeAtMax.
    /// </summary>
    public void purchasedUpgradeWithMax(int upgradeId)
    {
        switch (upgradeId)
        {
            // max count engine
            case 24:
                engineUpgradeCount++;
                break;
            // max count cooldown
            case 22:
                cooldownUpgradeCount++;
                break;
            // max count block
            case 17:
                blockUpgradeCount++;
                break;
            // max count enlarger
            case 32:
                enlargerUpgradeCount++;
                break;
            // max count money drop
            case 33:
                moneyDropUpgradeCount++;
                break;
            default:
                throw new System.Exception("Not A Handled Upgrade");
        }
    }

    /// <summary>
    /// Compares the upgrade's own maxUses with its counter; with maxUses 3, the third purchase
    /// makes this true. Unknown ids are never at max.
    /// </summary>
    public bool isUpgradeAtMax(Upgrade upgrade)
    {
        switch (upgrade.id)
        {
            // max count engine
            case 24:
                return upgrade.maxUses <= engineUpgradeCount;
            // max count cooldown
            case 22:
                return upgrade.maxUses <= cooldownUpgradeCount;
            // max count block
            case 17:
                return upgrade.maxUses <= blockUpgradeCount;
            // max count enlarger
            case 32:
                return upgrade.maxUses <= enlargerUpgradeCount;
            // max count money drop
            case 33:
                return upgrade.maxUses <= moneyDropUpgradeCount;
            default:
                return false;
        }
    }
}
