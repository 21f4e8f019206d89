/*
 * Checks how enemies take damage from the player: health and bar, death with score, stats and a
 * coin, per-source hit limits, flak shots, shields, kill attribution by source, the score
 * multiplier and removal at the walls. The enemy helper spawns a wandering enemy, calls died on
 * its movement component and waits one step before returning its BulletTaker. shoot places a
 * pooled player bullet on the target so the next 0.02-second step brings the contact. Score and
 * money are checked both in the managers and in the on-screen texts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyDamageTests
{
    static ClassManager cm => ClassManager.instance;

    static Session field()
    {
        Session s = Game.play();
        Game.quiet(s);
        return s;
    }

    static BulletTaker enemy(Session s, Vector3 at)
    {
        GameObject go = Object.Instantiate(cm.prefabManager.enemyWander, at, Quaternion.identity);
        go.GetComponent<EnemyRandomWanderMovement>().died();
        s.run("wait 0.02");
        return go.GetComponent<BulletTaker>();
    }

    /// <summary>
    /// A player shot from the pool, set on the target as the sniper sets it off.
    /// </summary>
    static GameObject shoot(Session s, BulletTaker target, bool flak = false)
    {
        GameObject bullet = cm.playerBulletPooling.getBullet();
        bullet.transform.position = target.transform.position;
        bullet.GetComponent<BulletDamageController>().setDamage(1);
        bullet.GetComponent<BulletDamageController>().setFlakCannon(flak);
        bullet.SetActive(true);
        s.run("wait 0.02");
        return bullet;
    }

    [Fact]
    public void aShotEnemyLosesHealthThenDiesScoresAndDropsACoin()
    {
        Session s = field();
        // With the drop chance at 100, the test can expect a Coin-tagged object after the kill.
        cm.playerAbilityController.moneyDropChance = 100;
        BulletTaker target = enemy(s, new Vector3(6, 4, 0));
        shoot(s, target);
        // Health 1 after a shot of 1, and the bar (first grandchild under the second child) at
        // 0.5, show the enemy starts at 2.
        Assert.Equal(1f, target.health);
        Assert.Equal(0.5f, target.transform.GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount);

        shoot(s, target);
        // The kill scores 100, and a plain player bullet's kill is counted as a sniper kill.
        Assert.Equal("Score: 100", Game.text("ScoreText"));
        Assert.Equal((1, 1), (cm.statsManager.enemiesKilled, cm.statsManager.sniperKills));
        Assert.True(target.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().isPlaying);
        GameObject coin = GameObject.FindGameObjectWithTag("Coin");
        Assert.NotNull(coin);
        s.run("wait 1");
        // Unity's overloaded == makes a destroyed object equal null, so this checks the enemy was
        // destroyed within the second.
        Assert.True(target == null);

        int amount = coin.GetComponent<CoinController>().amount;
        // The multiplier is reset before the pickup, and the ship is moved onto the coin; money
        // then reads 100 plus the coin's amount.
        cm.scoreManager.resetMultiplier();
        cm.player.transform.position = coin.transform.position;
        s.run("wait 0.04");
        Assert.True(coin == null);
        Assert.Equal("$" + (100 + amount), Game.text("MoneyText"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void hitsCountOncePerSourceAndNotThroughAShield()
    {
        Session s = field();
        BulletTaker target = enemy(s, new Vector3(6, 4, 0));
        target.health = 10;
        GameObject source = Game.find("BombParticleSystem");
        // The same source twice in a row costs one point, 10 to 9; after 0.2 seconds it counts
        // again, 8.
        target.doDamage(1, source);
        target.doDamage(1, source);
        Assert.Equal(9f, target.health);
        s.run("wait 0.2");
        target.doDamage(1, source);
        Assert.Equal(8f, target.health);

        // Two flak shots, each on its own step, take only one point, 8 to 7.
        shoot(s, target, true);
        shoot(s, target, true);
        Assert.Equal(7f, target.health);

        GameObject shielded = Object.Instantiate(cm.prefabManager.shieldedWanderEnemy, new Vector3(-6, 4, 0), Quaternion.identity);
        s.run("wait 0.02");
        BulletTaker guarded = shielded.GetComponent<BulletTaker>();
        Assert.True(guarded.isShielded());
        // The shield stops the shot, leaving health at 3; after the ability in slot 2 (upgrade 25)
        // is set, the wave started and the ability used, the next shot gets through, 3 to 2.
        shoot(s, guarded);
        Assert.Equal(3f, guarded.health);
        cm.playerAbilityController.setAbilityInSpecificSlot(2, cm.upgradeAssetManager.getUpgradeById(25));
        cm.playerAbilityController.waveStarted();
        cm.playerAbilityController.useAbility(2);
        shoot(s, guarded);
        Assert.Equal(2f, guarded.health);
    }

    [Fact]
    public void killsCountByWhatDealtThemAndScoreByTheMultiplier()
    {
        Session s = field();
        BulletTaker weak()
        {
            BulletTaker target = enemy(s, new Vector3(6, 4, 0));
            target.health = 1;
            return target;
        }
        Transform player = cm.player.transform;
        // Five kills from five sources: two player children, the Nova object, a flak shot and a
        // plain shot. All five count in enemiesKilled, but only one each lands in bombKills,
        // laserKills and sniperKills.
        foreach (GameObject source in new[] { player.GetChild(2).gameObject, player.GetChild(3).GetChild(0).gameObject, Game.find("Nova") })
        {
            weak().doDamage(1, source);
        }
        shoot(s, weak(), true);
        shoot(s, weak());
        StatsManager stats = cm.statsManager;
        Assert.Equal((5, 1, 1, 1), (stats.enemiesKilled, stats.bombKills, stats.laserKills, stats.sniperKills));

        int before = cm.scoreManager.score;
        cm.scoreManager.multiplier = 1.5f;
        // At multiplier 1.5 a kill adds 150 (100 × 1.5); after toggleDoubleMultiplier the next
        // adds 300, so the gain is 450.
        weak().kill(true, false);
        Assert.Equal(before + 150, cm.scoreManager.score);
        cm.scoreManager.multiplier = 1.5f;
        cm.scoreManager.toggleDoubleMultiplier();
        weak().kill(true, false);
        Assert.Equal(before + 450, cm.scoreManager.score);
        Assert.Equal("Score: " + (before + 450), Game.text("ScoreText"));
    }

    [Fact]
    public void wallsRemoveWhatLeavesTheFieldWithoutScore()
    {
        Session s = field();
        // An enemy placed at x = 20.2 is destroyed within two steps by the wall.
        BulletTaker runaway = enemy(s, new Vector3(20.2f, 0, 0));
        s.run("wait 0.02");
        Assert.True(runaway == null);

        GameObject shot = cm.playerBulletPooling.getBullet();
        shot.transform.position = new Vector3(0, 13.45f, 0);
        shot.SetActive(true);
        s.run("wait 0.04");
        // A player shot at y = 13.45 is parked at x = -100 rather than destroyed, and counts as
        // one missed bullet.
        Assert.Equal(-100f, shot.transform.position.x);
        Assert.Equal(1, cm.statsManager.bulletsMissed);

        GameObject rock = cm.asteroidPooling.getAsteroid();
        rock.transform.position = new Vector3(-20.4f, 0, 0);
        rock.SetActive(true);
        s.run("wait 0.04");
        // An asteroid at x = -20.4 is deactivated and scores nothing, leaving Score: 0.
        Assert.False(rock.activeSelf);
        Assert.Equal("Score: 0", Game.text("ScoreText"));
    }
}
