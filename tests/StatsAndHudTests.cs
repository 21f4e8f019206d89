/*
 * Checks the all-stats panel and the in-game HUD through a played session. Upgrades applied by id
 * feed the stats lines. The panel hides whichever panel opened it and switches the input mode,
 * then restores both on close. The HUD's score, money, multiplier and banners are read after short
 * timed waits.
 */
using UnityEngine;
using Xunit;

public class StatsAndHudTests
{
    static ClassManager cm => ClassManager.instance;

    [Fact]
    public void theAllStatsPanelShowsTheRunAndReturnsWhereItWasOpened()
    {
        Session s = Game.play();
        Game.quiet(s);
        // The upgrades are applied directly before the shop opens, so the expected stat lines
        // below are their combined result.
        foreach (int id in new[] { 13, 12, 17, 24, 31 }) cm.upgradeAssetManager.applyUpgradeById(id);
        Game.shop(s);

        var lines = s.run("click AllStatsButton");
        Assert.Contains("MaxHealthStat: Max Health: 4", lines);
        Assert.Contains("DamageStat: Damage: 2", lines);
        Assert.Contains("BlockChanceStat: Block Chance: 10%", lines);
        Assert.Contains("EngineStat: Engine Speed Increase: +15%", lines);
        Assert.Contains("ShopDiscountStat: Shop Re-roll Discount: -50%", lines);
        Assert.Contains("QuestTierStat: Current Quest Tier: 1", lines);
        Assert.Contains("MultiRateStat: Multi Increase Per Enemy Wave: 10%", lines);
        Assert.Contains("EnemyHealthStat: Enemy Bonus Health: +0", lines);
        // While the panel is open, the input mode is Shop_All_Stats and the shop panel is gone;
        // the Done button brings both back.
        Assert.Equal(InputType.Shop_All_Stats, cm.inputManager.inputType);
        Assert.Null(Game.find("ShopPanel"));
        s.run("click AllStatsDoneButton");
        Assert.NotNull(Game.find("ShopPanel"));
        Assert.Equal(InputType.Shop, cm.inputManager.inputType);

        // This is the second way in: continue out of the shop, cancel to pause, then open the
        // stats from the pause menu. Select then returns to the pause panel and the Paused mode,
        // not to the shop.
        s.run("click ContinueButton");
        s.run("Cancel");
        s.run("click ViewAllStatsButton");
        Assert.NotNull(Game.find("AllStatsPanel"));
        Assert.Null(Game.find("PausePanel"));
        Assert.Equal(InputType.ALL_STATS_PAUSE_PANEL, cm.inputManager.inputType);
        s.run("Select");
        Assert.Null(Game.find("AllStatsPanel"));
        Assert.NotNull(Game.find("PausePanel"));
        Assert.Equal(InputType.Paused, cm.inputManager.inputType);
    }

    [Fact]
    public void theHudShowsScoreMoneyWithIncomeTheMultiplierAndBanners()
    {
        Session s = Game.play();
        Game.quiet(s);
        // The text shows $1250, which is more than the 1000 added, so money held before the
        // adjustment is part of the total.
        cm.shopManager.adjustMoney(1000);
        cm.scoreManager.adjustScore(250, false, false);
        var lines = s.run("wait 0.02");
        Assert.Contains("ScoreText: Score: 250", lines);
        Assert.Contains("MoneyText: $1250", lines);
        // Right after a change the money text is enlarged to 80, and it is back to 60 within 0.4
        // s.
        Assert.Equal(80f, cm.uiManager.moneyText.fontSize);
        s.run("wait 0.4");
        Assert.Equal(60f, cm.uiManager.moneyText.fontSize);

        // One increase shows x 1.1, and doubling then shows x 2.2, twice the current multiplier.
        cm.scoreManager.increaseMultiplier();
        Assert.Equal("Multi: x 1.1", Game.text("MultiText"));
        cm.scoreManager.toggleDoubleMultiplier();
        Assert.Equal("Multi: x 2.2", Game.text("MultiText"));

        cm.uiManager.showMessage("Incoming!");
        Assert.Contains("MessageText: Incoming!", s.run("wait 0.02"));
        cm.uiManager.stopShowingMessage();
        Assert.Contains("hidden: MessageText", s.run("wait 0.02"));
        // The secondary banner shows a fixed boss message, which is still up at 2.9 s and hidden
        // by 3.1 s.
        cm.uiManager.showSecondaryMessage();
        Assert.Contains("SecondaryMessageText: Boss Defeated!", s.run("wait 2.9"));
        Assert.Contains("hidden: SecondaryMessageText", s.run("wait 0.2"));
    }
}
