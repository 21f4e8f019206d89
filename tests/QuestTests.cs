/*
 * Checks quests from the first round on: progress text, rewards, the quest ids each tier can draw,
 * and the special rewards of ids 6, 10, 11 and 12. destroyAsteroids kills pooled asteroids one at
 * a time. runQuest opens the shop, forces a quest id and continues, so the next round runs that
 * quest.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests
{
    static ClassManager cm => ClassManager.instance;

    static void destroyAsteroids(Session s, int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject rock = cm.asteroidPooling.getAsteroid();
            rock.SetActive(true);
            s.run("wait 0.02");
            rock.GetComponent<BulletTaker>().kill(true, false);
        }
    }

    /// <summary>
    /// Starts a new round with the given quest, as the shop does after picking it.
    /// </summary>
    static void runQuest(Session s, int id)
    {
        Game.shop(s);
        cm.questManager.currentQuestId = id;
        s.run("click ContinueButton");
        Game.quiet(s);
    }

    [Fact]
    public void theFirstRoundRunsTheAsteroidQuestAndPaysItsReward()
    {
        Session s = Game.play();
        Game.quiet(s);
        Assert.Equal(("Quest: Destroy 0/10 asteroids", "Reward: +$1000 and score"), (Game.text("QuestTrackerText"), Game.text("QuestRewardText")));
        destroyAsteroids(s, 9);
        Assert.Equal("Quest: Destroy 9/10 asteroids", Game.text("QuestTrackerText"));
        destroyAsteroids(s, 1);
        Assert.Equal("Quest: Complete!", Game.text("QuestTrackerText"));
        // Ten asteroids at 100 points each give 1000, and the quest adds 1000 more for a total of
        // 2000. One more asteroid adds only its own 100.
        Assert.Equal(2000, cm.scoreManager.score);
        destroyAsteroids(s, 1);
        Assert.Equal(2100, cm.scoreManager.score);

        Game.shop(s);
        // While no boss has been beaten, the next quest is drawn from ids 0, 3 and 6.
        Assert.Contains(cm.questManager.currentQuestId, new[] { 0, 3, 6 });
        Assert.Equal(cm.questManager.quests[cm.questManager.currentQuestId].questName, Game.text("QuestTitle"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void questsAreDrawnFromTheTierAndPayTheirSpecialRewards()
    {
        Session s = Game.play();
        Game.quiet(s);
        for (int i = 0; i < 20; i++)
        {
            cm.questManager.setNewQuest();
            Assert.Contains(cm.questManager.currentQuestId, new[] { 0, 3, 6 });
        }
        cm.statsManager.totalBossesDefeated = 1;
        var drawn = Enumerable.Range(0, 60).Select(_ => { cm.questManager.setNewQuest(); return cm.questManager.currentQuestId; }).Distinct().OrderBy(i => i);
        // One defeated boss widens the draw to eight ids, and sixty draws must show every one of
        // them.
        Assert.Equal(new[] { 0, 1, 3, 4, 6, 7, 8, 10 }, drawn);
        cm.statsManager.totalBossesDefeated = 0;
        cm.questManager.currentQuestId = 3;

        runQuest(s, 6);
        Assert.Equal("Quest: Take No Damage", Game.text("QuestTrackerText"));
        Assert.Equal("Reward: +1 max health", Game.text("QuestRewardText"));
        Game.shop(s);
        // Finishing Take No Damage raises max health from 3 to 4 at the next shop.
        Assert.Equal(4f, cm.playerDamageTaker.maxHealth);

        cm.questManager.currentQuestId = 6;
        s.run("click ContinueButton");
        Game.quiet(s);
        s.run("wait 1");
        GameObject shot = cm.enemyBulletPool.getBullet();
        shot.SetActive(true);
        cm.playerDamageTaker.hitPlayer(shot, 1);
        // A single hit fails the quest at once, and no health is added at the next shop.
        Assert.Equal("Quest: FAILED", Game.text("QuestTrackerText"));
        Game.shop(s);
        Assert.Equal(4f, cm.playerDamageTaker.maxHealth);

        cm.questManager.currentQuestId = 10;
        s.run("click ContinueButton");
        Game.quiet(s);
        for (int i = 0; i < 3; i++) cm.statsManager.enemyKilled(KilledBy.Bomb);
        // Three bomb kills cut the bomb cooldown by a second and count one completion. A fourth
        // kill changes neither.
        Assert.Equal("-1 seconds", cm.playerAbilityController.getBombCooldownString());
        Assert.Equal(1, cm.questCompletionManager.bombQuestCount);
        cm.statsManager.enemyKilled(KilledBy.Bomb);
        Assert.Equal("-1 seconds", cm.playerAbilityController.getBombCooldownString());

        runQuest(s, 11);
        for (int i = 0; i < 25; i++) cm.statsManager.enemyKilled(KilledBy.Laser);
        // Twenty-five laser kills unlock the double laser, and twenty-five sniper kills count one
        // sniper completion.
        Assert.Equal("True", cm.playerAbilityController.getDoubleLaserString());
        runQuest(s, 12);
        for (int i = 0; i < 25; i++) cm.statsManager.enemyKilled(KilledBy.Sniper);
        Assert.Equal(1, cm.questCompletionManager.sniperQuestCount);

        cm.statsManager.totalBossesDefeated = 3;
        // After three bosses, quest 11 drops out of the draw.
        Assert.DoesNotContain(11, Enumerable.Range(0, 60).Select(_ => { cm.questManager.setNewQuest(); return cm.questManager.currentQuestId; }));
    }
}
