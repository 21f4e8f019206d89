/*
 * Checks the shop between waves: the countdown that opens it, buying, error messages, price
 * growth, upgrades that stop being offered, and reroll costs. offer maps a slot to its Upgrade by
 * matching the slot's name text against ids 0 to 34, and fails unless exactly one upgrade matches.
 * money reads the shop's balance. shop and nextShop carry a round on to the next shop visit, so
 * each check runs against a freshly opened shop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static ClassManager cm => ClassManager.instance;

    static Upgrade offer(int slot) =>
        Enumerable.Range(0, 35).Select(cm.upgradeAssetManager.getUpgradeById).Single(u => u.upgradeName == Game.text("Upgrade" + slot + "Name"));

    static int money() => cm.shopManager.currentMoney;

    static Session shop()
    {
        Session s = Game.play();
        Game.quiet(s);
        Game.shop(s);
        return s;
    }

    [Fact]
    public void theEndOfAWaveCountsDownThenOpensTheShopWithTheIncome()
    {
        Session s = Game.play();
        Game.quiet(s);
        GameObject victim = UnityEngine.Object.Instantiate(cm.prefabManager.enemyWander, new Vector3(5, 5, 0), Quaternion.identity);
        GameObject left = UnityEngine.Object.Instantiate(cm.prefabManager.enemyWander, new Vector3(-5, 5, 0), Quaternion.identity);
        s.run("wait 0.02");
        victim.GetComponent<BulletTaker>().kill(true, false);
        Assert.Equal("$100", Game.text("MoneyText"));
        // The player is moved and set moving so that the reset at the end of the wave can be seen.
        cm.player.transform.position = new Vector3(3, 2, 0);
        cm.player.GetComponent<Rigidbody>().velocity = new Vector3(1, 1, 0);

        cm.endWaveManager.startCoroutineForEndingWave(false);
        // The countdown reads 3, 2 and 1 a second apart, and the shop opens on the step after the
        // last number.
        Assert.Contains("MessageText: Wave Ending in 3...", s.run("wait 0.02"));
        Assert.Contains("MessageText: Wave Ending in 2...", s.run("wait 1"));
        Assert.Contains("MessageText: Wave Ending in 1...", s.run("wait 1"));
        var lines = s.run("wait 1");

        Assert.Null(Game.find("MessageText"));
        Assert.Equal(1, cm.scoreManager.completedRoundCount);
        Assert.True(left == null);
        Assert.Equal(100, cm.scoreManager.score);
        // The ship goes back to the origin at rest, and the HUD score gives way to the shop's own
        // money and score.
        Assert.Equal(Vector3.zero, cm.player.transform.position);
        Assert.Equal(Vector3.zero, cm.player.GetComponent<Rigidbody>().velocity);
        Assert.Equal(InputType.Shop, cm.inputManager.inputType);
        Assert.Contains("ShopMoneyText: $100", lines);
        Assert.Contains("ShopScoreText: Score: 100", lines);
        Assert.Contains("TierText: Current Tier: 1", lines);
        Assert.Null(Game.find("ScoreText"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void buyingTakesTheCostAppliesTheUpgradeAndMarksItSold()
    {
        Session s = shop();
        List<Upgrade> offers = Enumerable.Range(1, 5).Select(offer).ToList();
        // Five distinct tier-1 upgrades are offered, and none of them is id 0, 11, 14 or 16.
        Assert.Equal(5, offers.Select(u => u.id).Distinct().Count());
        Assert.All(offers, u => Assert.True(u.tier == 1 && !new[] { 0, 11, 14, 16 }.Contains(u.id)));

        cm.shopManager.adjustMoney(20000);
        // Holds, for each passive upgrade that can be offered, a check that its effect is in place
        // after purchase. Other upgrades are checked by looking for them among the equipped
        // abilities.
        var effects = new Dictionary<int, Func<bool>>
        {
            [1] = () => Math.Abs(cm.asteroidManager.secondsBetweenSpawns - 2.1f) < 0.01f,
            [2] = () => cm.playerDamageTaker.hasShield,
            [3] = () => Math.Abs(cm.asteroidManager.secondsBetweenSpawns - 3.9f) < 0.01f,
            [12] = () => cm.playerAbilityController.getDamageWithBuff() == 2,
            [13] = () => cm.playerDamageTaker.maxHealth == 4,
            [23] = () => cm.playerDamageTaker.getAsteroidSmasherString() == "True",
            [24] = () => cm.playerMovement.getEngineUpgradeString() == "+15%",
            [28] = () => cm.playerMovement.canBoost,
            [30] = () => cm.questManager.getQuestDiscountString() == "-50%",
            [31] = () => cm.shopManager.getShopDiscountString() == "-50%",
            [33] = () => cm.playerAbilityController.moneyDropChance == 10,
        };
        int bought = 0;
        foreach (int slot in new[] { 1, 2 })
        {
            Upgrade u = offer(slot);
            int before = money();
            Assert.Equal("$" + u.cost, Game.text("Upgrade" + slot + "Cost"));
            // Slot 1 is bought by click, and slot 2 by moving the cursor down from slot 1 and
            // selecting it.
            if (slot == 1) s.run("click Upgrade1");
            else
            {
                s.run("DownKeyboard");
                s.run("Select");
            }
            Assert.Equal(before - u.cost, money());
            Assert.Equal("Sold", Game.text("Upgrade" + slot + "Cost"));
            // A sold slot reads Sold in grey, and a second click on it takes no money.
            Assert.Equal(0.5f, Game.find("Upgrade" + slot + "Cost").GetComponent<TMPro.TMP_Text>().color.r);
            bool applied = u.ability == Ability.Passive ? effects[u.id]() : cm.playerAbilityController.getListOfEquippedUpgrades().Contains(u);
            Assert.True(applied, u.upgradeName);
            s.run("click Upgrade" + slot);
            Assert.Equal(before - u.cost, money());
            if (u.ability != Ability.Passive) bought++;
            s.run("wait 0.2");
        }
        // One ability is equipped at the start, so the count is one plus the number of abilities
        // bought.
        Assert.Equal(1 + bought, cm.playerAbilityController.getEquippedAbilityCount());

        cm.playerDamageTaker.health = 1;
        s.run("click ContinueButton");
        // Continuing refills health to the maximum, closes the shop and brings enemies back.
        Assert.Equal(cm.playerDamageTaker.maxHealth, cm.playerDamageTaker.health);
        Assert.Equal(InputType.Playing, cm.inputManager.inputType);
        Assert.Null(Game.find("ShopPanel"));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
    }

    [Fact]
    public void theHudShowsTheMoneyLeftWhenPlayResumes()
    {
        Session s = Game.play();
        Game.quiet(s);
        cm.scoreManager.adjustMoney(20000);
        Game.shop(s);
        int cost = offer(1).cost;
        s.run("click Upgrade1");
        // The HUD money after continuing is the 20000 added minus the price paid.
        Assert.Contains("MoneyText: $" + (20000 - cost), s.run("click ContinueButton"));
    }

    [Fact]
    public void tooLittleMoneyOrNoFreeSlotShowsAnErrorForASecond()
    {
        Session s = shop();
        // With no money, a click shows an error for a second and leaves the price in place, and
        // keyboard Select gives the same error.
        Assert.Contains("ShopErrorText: Not enough money!", s.run("click Upgrade1"));
        Assert.Equal("$" + offer(1).cost, Game.text("Upgrade1Cost"));
        Assert.Contains("hidden: ShopErrorText", s.run("wait 1"));
        s.run("LeftKeyboard");
        Assert.Contains("ShopErrorText: Not enough money!", s.run("Select"));
        s.run("wait 1");

        // Three abilities put into open slots beside the starting one leave no slot free.
        foreach (int id in new[] { 4, 6, 9 }) cm.playerAbilityController.setUpgradeInFirstOpenSlot(cm.upgradeAssetManager.getUpgradeById(id));
        int slot = 0;
        // Rerolls go on for up to 15 rounds, with money topped up each time, until upgrade 10
        // shows in a slot. Buying it then shows the no-room message and costs nothing.
        for (int roll = 0; roll < 15 && slot == 0; roll++)
        {
            cm.shopManager.adjustMoney(1000000);
            slot = Enumerable.Range(1, 5).FirstOrDefault(i => offer(i).id == 10);
            if (slot == 0) s.run("click ReRollButton");
        }
        Assert.NotEqual(0, slot);
        int before = money();
        var lines = s.run("click Upgrade" + slot);
        Assert.Contains("ShopErrorText: No room for more abilities!", lines);
        Assert.Contains("MessageText: No room for more abilities!", lines);
        Assert.Equal(before, money());
    }

    [Fact]
    public void pricesScaleAndCappedOrSingleUpgradesLeaveTheShop()
    {
        Session s = shop();
        UpgradePurchaseManager prices = cm.upgradePurchaseManager;
        // Price growth differs by id. Id 13 adds its base once per purchase, so two buys give 500
        // × 3 = 1500. Ids 12 and 24 add 10000 after one buy, and id 22 doubles, from 2000 to 4000.
        Assert.Equal(500, prices.getAdjustedCostById(13, 500));
        prices.increaseUpgradeById(13);
        prices.increaseUpgradeById(13);
        Assert.Equal(1500, prices.getAdjustedCostById(13, 500));
        prices.increaseUpgradeById(12);
        Assert.Equal(10500, prices.getAdjustedCostById(12, 500));
        prices.increaseUpgradeById(24);
        Assert.Equal(11000, prices.getAdjustedCostById(24, 1000));
        prices.increaseUpgradeById(22);
        Assert.Equal(4000, prices.getAdjustedCostById(22, 2000));

        // Upgrade 24 is bought three times and 28 once, across up to eight shop visits of ten
        // rerolls each, with money topped up before every roll.
        var wanted = new Dictionary<int, int> { [24] = 3, [28] = 1 };
        for (int visit = 0; visit < 8 && wanted.Values.Any(n => n > 0); visit++)
        {
            if (visit > 0) nextShop(s);
            for (int roll = 0; roll < 10 && wanted.Values.Any(n => n > 0); roll++)
            {
                cm.shopManager.adjustMoney(100000);
                for (int slot = 1; slot <= 5; slot++)
                {
                    int id = offer(slot).id;
                    if (wanted.TryGetValue(id, out int left) && left > 0)
                    {
                        s.run("click Upgrade" + slot);
                        wanted[id] = left - 1;
                    }
                }
                s.run("click ReRollButton");
            }
        }
        Assert.All(wanted.Values, n => Assert.Equal(0, n));
        // Three engine purchases at 15% each give +45%.
        Assert.Equal("+45%", cm.playerMovement.getEngineUpgradeString());

        nextShop(s);
        cm.playerDamageTaker.giveShield();
        for (int roll = 0; roll < 10; roll++)
        {
            cm.shopManager.adjustMoney(100000);
            s.run("click ReRollButton");
            // After three buys of 24, one buy of 28 and with a shield in place, none of ids 24, 28
            // or 2 is offered again.
            Assert.DoesNotContain(Enumerable.Range(1, 5).Select(i => offer(i).id), id => id == 24 || id == 28 || id == 2);
        }
    }

    static void nextShop(Session s)
    {
        s.run("click ContinueButton");
        Game.quiet(s);
        Game.shop(s);
    }

    [Fact]
    public void rerollsCostAThousandAndDoubleAndTheDiscountHalvesThem()
    {
        Session s = shop();
        Assert.Equal("ReRoll: $1000", Game.text("ReRollButton"));
        // The first reroll costs $1000 and takes all the starting money.
        s.run("click ReRollButton");
        Assert.Equal(0, money());
        cm.shopManager.adjustMoney(3000);
        string[] before = Enumerable.Range(1, 5).Select(i => Game.text("Upgrade" + i + "Name")).ToArray();
        s.run("click ReRollButton");
        // Each reroll doubles the next price, from $1000 to $2000 to $4000, and changes the
        // offers.
        Assert.Equal((2000, "ReRoll: $2000"), (money(), Game.text("ReRollButton")));
        Assert.NotEqual(before, Enumerable.Range(1, 5).Select(i => Game.text("Upgrade" + i + "Name")).ToArray());
        s.run("click ReRollButton");
        Assert.Equal((0, "ReRoll: $4000"), (money(), Game.text("ReRollButton")));
        cm.upgradeAssetManager.applyUpgradeById(31);
        s.run("click ReRollButton");
        // With upgrade 31 applied, a reroll with $0 changes nothing. With $2000 the reroll goes
        // through for half of the $4000 label, leaving 0, and the label stays at $4000.
        Assert.Equal("ReRoll: $4000", Game.text("ReRollButton"));
        cm.shopManager.adjustMoney(2000);
        s.run("click ReRollButton");
        Assert.Equal((0, "ReRoll: $4000"), (money(), Game.text("ReRollButton")));

        Assert.Equal("ReRoll: $1000", Game.text("QuestRerollButton"));
        cm.shopManager.adjustMoney(3000);
        int quest = cm.questManager.currentQuestId;
        s.run("click QuestRerollButton");
        // The quest reroll swaps the quest and doubles its own price in the same way.
        Assert.NotEqual(quest, cm.questManager.currentQuestId);
        Assert.Equal((2000, "ReRoll: $2000"), (money(), Game.text("QuestRerollButton")));
        cm.upgradeAssetManager.applyUpgradeById(30);
        // Upgrade 30 halves the quest reroll price once the button is refreshed, taking $2000 down
        // to $1000.
        cm.questManager.updateQuestRollButton();
        Assert.Equal("ReRoll: $1000", Game.text("QuestRerollButton"));

        nextShop(s);
        // The next shop resets both rerolls to $1000, and the two discounts halve them to $500.
        Assert.Equal("ReRoll: $500", Game.text("ReRollButton"));
        Assert.Equal("ReRoll: $500", Game.text("QuestRerollButton"));
    }
}
