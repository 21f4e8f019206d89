/*
 * Exercises wave spawning, boss rounds, the pattern pools chosen by round count, and the object
 * pools. Each test runs with asteroids stopped and the ship's collider off, so nothing ends the
 * run. Helpers clear the field without scoring. Each test then steps time with waits and reads the
 * wave counter, enemy names, health values and what the pools hand out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WaveTests
{
    static ClassManager cm => ClassManager.instance;

    static GameObject[] enemies() => GameObject.FindGameObjectsWithTag("Enemy");

    /// <summary>
    /// Removes every enemy as leaving the field does: no score, homers back to their pool.
    /// </summary>
    static void clear(Session s)
    {
        // The short wait afterwards lets the removals take effect, so the next enemies() lookup
        // starts from an empty field.
        foreach (GameObject e in enemies()) e.GetComponent<BulletTaker>().kill(false, false);
        s.run("wait 0.02");
    }

    /// <summary>
    /// Keeps the ship out of every contact, so the waves run on without a death.
    /// </summary>
    static Session untouchable()
    {
        Session s = Game.play();
        cm.asteroidManager.stopAndResetAsteroids();
        // With the player's BoxCollider disabled, contacts no longer register, and the asteroids
        // are stopped and reset so none remain in play.
        cm.player.GetComponent<BoxCollider>().enabled = false;
        return s;
    }

    [Fact]
    public void eachEmptyFieldBringsANewWaveUntilTheRoundEndsInTheShop()
    {
        Session s = untouchable();
        // First wave: nothing is on the field at 0.9 s, enemies are there by 1.3 s, and the
        // counter reads 1.
        s.run("wait 0.9");
        Assert.Empty(enemies());
        s.run("wait 0.4");
        Assert.NotEmpty(enemies());
        Assert.Equal(1, cm.waveManager.totalWaveCount);
        for (int wave = 2; wave <= 5; wave++)
        {
            // Each cleared field brings the next wave within 1.4 s and raises the counter by one,
            // checked for waves 2 through 5.
            clear(s);
            s.run("wait 1.4");
            Assert.NotEmpty(enemies());
            Assert.Equal(wave, cm.waveManager.totalWaveCount);
        }
        // Clearing the fifth wave brings no sixth. Instead a countdown message appears, and about
        // 4 s later the shop opens with the field still empty; Continue starts spawning at once.
        clear(s);
        var lines = s.run("wait 1");
        Assert.Contains("MessageText: Wave Ending in 3...", lines);
        Assert.Empty(enemies());
        s.run("wait 3");
        Assert.NotNull(Game.find("ShopPanel"));
        Assert.Empty(enemies());

        s.run("click ContinueButton");
        Assert.NotEmpty(enemies());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void theRoundCountChoosesThePatternPool()
    {
        Session s = untouchable();
        // Automatic waves are switched off, so only spawnRandomEnemy adds enemies; each of the 150
        // draws per round is spawned, recorded by name, then cleared.
        cm.waveManager.spawning = false;
        clear(s);
        var seen = new Dictionary<int, HashSet<string>>();
        var mostHomers = new Dictionary<int, int>();
        foreach (int round in new[] { 0, 3, 5, 8, 10 })
        {
            cm.scoreManager.completedRoundCount = round;
            seen[round] = new HashSet<string>();
            mostHomers[round] = 0;
            for (int i = 0; i < 150; i++)
            {
                cm.enemyManager.spawnRandomEnemy();
                s.run("wait 0.02");
                foreach (GameObject e in enemies()) seen[round].Add(e.name);
                // This tracks the largest homer count seen in one draw: at round 10 some pattern
                // puts 16 homers out at once, while no round-8 draw reaches 16.
                mostHomers[round] = System.Math.Max(mostHomers[round], enemies().Count(e => e.name == "HomingBomb(Clone)"));
                clear(s);
            }
        }
        // Round 0 must draw exactly these eleven patterns. SentryShooter appears by round 3,
        // ShieldedWanderEnemy by round 5 and ShieldedWindmill by round 8.
        var firstPool = new[] { "HomingBomb", "LeftDeadEye", "RightDeadEye", "LaserLeftEnemy", "LaserRightEnemy", "SwoopLeft", "SwoopRight", "BotLeftSwoop", "BotRightSwoop", "LaserDeadEye", "WeakHomerShooter" }
            .Select(n => n + "(Clone)");
        Assert.Equal(firstPool.OrderBy(n => n), seen[0].OrderBy(n => n));
        Assert.Contains("SentryShooter(Clone)", seen[3]);
        Assert.DoesNotContain("ShieldedWanderEnemy(Clone)", seen[3]);
        Assert.Contains("ShieldedWanderEnemy(Clone)", seen[5]);
        Assert.DoesNotContain("ShieldedWindmill(Clone)", seen[5]);
        Assert.Contains("ShieldedWindmill(Clone)", seen[8]);
        Assert.True(mostHomers[8] < 16);
        Assert.Equal(16, mostHomers[10]);
    }

    [Fact]
    public void aBossWaveHoldsTheSpawnsUntilTheBossDiesAndRaisesTheDifficulty()
    {
        Session s = untouchable();
        s.run("wait 1.3");
        clear(s);
        // With the counter at 10, the next wave is the 11th and leaves the field empty. The wait
        // and Continue then move the run past that round's end.
        cm.waveManager.totalWaveCount = 10;
        s.run("wait 1.5");
        Assert.Equal(11, cm.waveManager.totalWaveCount);
        Assert.Empty(enemies());
        s.run("wait 3");
        s.run("click ContinueButton");
        clear(s);

        // With the counter at 20, the next wave brings a single boss with 30 health and switches
        // spawning off; the counter still advances to 21 while the boss lives.
        cm.waveManager.totalWaveCount = 20;
        s.run("wait 1.4");
        GameObject boss = enemies().Single();
        Assert.True(boss.GetComponent<BulletTaker>().isBoss);
        Assert.Equal(30f, boss.GetComponent<BulletTaker>().health);
        Assert.False(cm.waveManager.spawning);
        s.run("wait 3");
        Assert.Equal(21, cm.waveManager.totalWaveCount);

        // Killing the boss with the first flag true counts it as defeated, starts the end-of-wave
        // countdown and shows the secondary banner; the shop then reports tier 2.
        boss.GetComponent<BulletTaker>().kill(true, false);
        Assert.Equal(1, cm.statsManager.totalBossesDefeated);
        Assert.Contains("MessageText: Wave Ending in 3...", s.run("wait 0.1"));
        Assert.NotNull(Game.find("SecondaryMessageText"));
        s.run("wait 3.5");
        Assert.NotNull(Game.find("ShopPanel"));
        Assert.Equal("Current Tier: 2", Game.text("TierText"));

        s.run("click ContinueButton");
        clear(s);
        // After the tier rises, new instances start with raised stats: a wanderer with 3 health
        // and 2 shot damage, and a gunship boss with 60 health.
        GameObject wanderer = Object.Instantiate(cm.prefabManager.enemyWander, new Vector3(5, 5, 0), Quaternion.identity);
        s.run("wait 0.02");
        Assert.Equal(3f, wanderer.GetComponent<BulletTaker>().health);
        Assert.Equal(2f, wanderer.GetComponent<EnemyIntervalShooter>().damage);
        GameObject nextBoss = Object.Instantiate(cm.prefabManager.gunShipBoss, new Vector3(5, 5, 0), Quaternion.identity);
        s.run("wait 0.02");
        Assert.Equal(60f, nextBoss.GetComponent<BulletTaker>().health);
    }

    [Fact]
    public void aHomerTakenAgainFromThePoolSpeedsUpAfterTenSeconds()
    {
        Session s = untouchable();
        cm.waveManager.spawning = false;
        clear(s);
        // Because speed is a private instance field, it is read through reflection.
        FieldInfo speed = typeof(HomingBombController).GetField("speed", BindingFlags.Instance | BindingFlags.NonPublic);
        // For each of two homers taken from the pool, spawned() starts it, and 10.1 s later its
        // speed is three times the value read just after spawning, so the speed-up also happens on
        // a reused homer.
        for (int life = 0; life < 2; life++)
        {
            GameObject homer = cm.prefabManager.getHomer();
            homer.transform.position = new Vector3(-15, 8, 0);
            homer.SetActive(true);
            homer.GetComponent<HomingBombController>().spawned();
            s.run("wait 0.02");
            float start = (float)speed.GetValue(homer.GetComponent<HomingBombController>());
            s.run("wait 10.1");
            Assert.Equal(start * 3, (float)speed.GetValue(homer.GetComponent<HomingBombController>()));
            // kill(false, false) returns the homer to its pool, which leaves it inactive.
            homer.GetComponent<BulletTaker>().kill(false, false);
            Assert.False(homer.activeSelf);
        }
    }

    [Fact]
    public void poolsRunOutOrGrowAsWritten()
    {
        Session s = untouchable();
        cm.waveManager.spawning = false;
        clear(s);
        // The homer pool holds 24: once all are active, a further request throws instead of
        // growing, and the asteroid pool does the same at 40.
        for (int i = 0; i < 24; i++) cm.prefabManager.getHomer().SetActive(true);
        Assert.Equal("Not Enough Homers!", Assert.Throws<System.Exception>(() => cm.prefabManager.getHomer()).Message);

        for (int i = 0; i < 40; i++) cm.asteroidPooling.getAsteroid().SetActive(true);
        Assert.Equal("Out of Asteroids", Assert.Throws<System.Exception>(() => cm.asteroidPooling.getAsteroid()).Message);

        // The enemy bullet pool grows instead: with 30 bullets active, the 31st request returns a
        // new inactive bullet, and activating it makes 31 found by tag.
        for (int i = 0; i < 30; i++) cm.enemyBulletPool.getBullet().SetActive(true);
        GameObject extra = cm.enemyBulletPool.getBullet();
        Assert.False(extra.activeSelf);
        extra.SetActive(true);
        Assert.Equal(31, GameObject.FindGameObjectsWithTag("EnemyBullet").Length);

        // When all 30 player bullets are active, the next request hands back an existing one,
        // deactivated: the bullet last placed, at x 29.
        for (int i = 0; i < 30; i++)
        {
            GameObject b = cm.playerBulletPooling.getBullet();
            b.transform.position = new Vector3(i, 0, 0);
            b.SetActive(true);
        }
        GameObject reused = cm.playerBulletPooling.getBullet();
        Assert.False(reused.activeSelf);
        Assert.Equal(29f, reused.transform.position.x);
    }
}
