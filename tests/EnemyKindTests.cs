/*
 * Spawns each enemy pattern and each boss through EnemyManager's own spawn methods, then checks by
 * sampling every tenth of a second that it moves, attacks and dies as the assertions require. The
 * field helper quiets the game and turns off the ship's collider so the ship takes no hits; spawn
 * returns every Enemy-tagged object after the call. reset ends the wave and waits 0.1 seconds so
 * the next pattern starts on an empty field. watch runs a sampling callback that keeps the largest
 * count seen, as bullets, lasers and mines come and go between samples.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyKindTests
{
    static ClassManager cm => ClassManager.instance;

    static Session field()
    {
        Session s = Game.play();
        Game.quiet(s);
        cm.player.GetComponent<BoxCollider>().enabled = false;
        return s;
    }

    /// <summary>
    /// Spawns a pattern through EnemyManager's own spawn method of that name.
    /// </summary>
    static GameObject[] spawn(string pattern)
    {
        // The spawn methods are non-public, parameterless instance methods reached by reflection;
        // a misspelt name makes GetMethod return null and the call then throws a
        // NullReferenceException.
        typeof(EnemyManager).GetMethod(pattern, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cm.enemyManager, null);
        return GameObject.FindGameObjectsWithTag("Enemy");
    }

    /// <summary>
    /// Counts only objects right of x = -50, which leaves out objects parked far left, as a
    /// returned player shot is at x = -100.
    /// </summary>
    static int flying(string tag) => GameObject.FindGameObjectsWithTag(tag).Count(b => b.transform.position.x > -50);

    /// <summary>
    /// A laser counts only while its object is active in the hierarchy and its particle system is
    /// playing.
    /// </summary>
    static int lasersOn() => Engine.sceneObjects.Count(o => o.CompareTag("EnemyLaser") && o.activeInHierarchy && o.GetComponent<ParticleSystem>().isPlaying);

    /// <summary>
    /// Lets the pattern play, watching it every tenth of a second.
    /// </summary>
    static void watch(Session s, float seconds, Action look)
    {
        // Runs seconds × 10 samples, rounded up: 3.5 seconds gives 35 samples, i from 0 to 34.
        for (int i = 0; i < seconds * 10; i++)
        {
            s.run("wait 0.1");
            look();
        }
    }

    static void reset(Session s)
    {
        cm.enemyManager.waveEnded();
        s.run("wait 0.1");
    }

    [Fact]
    public void eachPatternMovesAndShootsItsOwnWay()
    {
        Session s = field();

        GameObject deadEye = spawn("spawnLeftDeadEye").Single();
        int shots = 0;
        watch(s, 3, () => shots = Math.Max(shots, flying("EnemyBullet")));
        // The dead-eye ends right of x = -4 and had at least two bullets in flight at once.
        Assert.True(deadEye.transform.position.x > -4 && shots >= 2);
        reset(s);

        GameObject laser = spawn("spawnLeftLaser").Single();
        int beams = 0;
        watch(s, 3, () => beams = Math.Max(beams, lasersOn()));
        // Exactly one beam at its peak, and the laser enemy stays at y = 8.
        Assert.Equal((1, 8f), (beams, laser.transform.position.y));
        reset(s);

        GameObject sentry = spawn("spawnRandomSentryShooter").Single();
        Vector3 entry = sentry.transform.position;
        shots = 0;
        watch(s, 4, () => shots = Math.Max(shots, flying("EnemyBullet")));
        // Over four seconds the sentry ends 2.8 to 3 units from its entry point and fires at least
        // once.
        Assert.InRange(Vector3.Distance(entry, sentry.transform.position), 2.8f, 3f);
        Assert.True(shots >= 1);
        reset(s);

        GameObject windmill = spawn("spawnLaserWindmillRandom").Single();
        beams = 0;
        watch(s, 8, () => beams = Math.Max(beams, lasersOn()));
        float spin = windmill.transform.GetChild(0).eulerAngles.z;
        s.run("wait 0.2");
        // The windmill settles within 0.1 of the origin with four beams at once, and its first
        // child's z angle still changes over 0.2 more seconds.
        Assert.True(Vector3.Distance(windmill.transform.position, Vector3.zero) < 0.1f && beams == 4);
        Assert.NotEqual(spin, windmill.transform.GetChild(0).eulerAngles.z);
        reset(s);

        GameObject spinner = spawn("spawnTopLeftSpinner").Single();
        watch(s, 4, () => { });
        // The spinner settles within 0.1 of (-8, 4, 0) with two beams on.
        Assert.True(Vector3.Distance(spinner.transform.position, new Vector3(-8, 4, 0)) < 0.1f && lasersOn() == 2);
        reset(s);

        GameObject flyBy = spawn("spawnDeadEyeLaser").Single();
        float startX = flyBy.transform.position.x;
        watch(s, 2, () => { });
        // The fly-by moves more than 4 units in x and has one beam on.
        Assert.True(Math.Abs(flyBy.transform.position.x - startX) > 4 && lasersOn() == 1);
        reset(s);

        GameObject diagonal = spawn("spawnCornerDeadEye").Single();
        Vector3 corner = diagonal.transform.position;
        watch(s, 2, () => { });
        Vector3 moved = diagonal.transform.position - corner;
        // The corner dead-eye moves more than 2 in x and more than 1 in y, so it travels
        // diagonally.
        Assert.True(Math.Abs(moved.x) > 2 && Math.Abs(moved.y) > 1);
        reset(s);

        GameObject circler = spawn("spawnCircleLeftSide").Single();
        watch(s, 5, () => { });
        Assert.True(circler.transform.position.y > 2.5f);
        reset(s);

        GameObject[] wanderers = spawn("spawnShieldedWanderSideGroup");
        bool shieldOff = false;
        // The shield counts as dropped if any wanderer lost it at any sample; all must end left of
        // x = 15.
        watch(s, 5, () => shieldOff |= wanderers.Any(w => !w.GetComponent<BulletTaker>().isShielded()));
        Assert.True(shieldOff && wanderers.All(w => w.transform.position.x < 15));
        reset(s);

        spawn("spawnRandomCornerStarShooter");
        shots = 0;
        watch(s, 3.5f, () => shots = Math.Max(shots, flying("EnemyBullet")));
        Assert.True(shots >= 8);
        reset(s);

        spawn("spawnWallShooterRandomCorner");
        int walls = 0;
        // Wall attacks are found by their instantiated name, not by a tag.
        watch(s, 3.5f, () => walls = Math.Max(walls, Engine.sceneObjects.Count(o => o.name == "EnemyWallAttack(Clone)")));
        Assert.True(walls >= 1);
        reset(s);

        spawn("spawnLandMineDeadEyeLeftSide");
        int mines = 0;
        watch(s, 3, () => mines = Math.Max(mines, flying("EnemyLandMine")));
        Assert.True(mines >= 1);
        reset(s);

        GameObject[] homers = spawn("spawnFourCornerHomers");
        watch(s, 2, () => { });
        Assert.All(homers, h => Assert.True(h.transform.position.magnitude < 15));
        reset(s);

        GameObject[] swoopers = spawn("spawnDoubleSwooper");
        watch(s, 1, () => { });
        Assert.All(swoopers, w => Assert.True(Math.Abs(w.transform.position.x) < 15));
        watch(s, 8, () => { });
        // The swoopers are on the field after one second and every Enemy object is gone eight
        // seconds later.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void eachBossMovesAttacksAndCountsItsDeath()
    {
        Session s = field();
        int bosses = 0;
        // Kills a boss and checks the shared end: the defeated count rises by one per boss across
        // all six, the message reads Wave Ending in 3... after 0.1 seconds, and the shop opens 3.1
        // seconds later.
        void dies(GameObject boss)
        {
            boss.GetComponent<BulletTaker>().kill(true, false);
            Assert.Equal(++bosses, cm.statsManager.totalBossesDefeated);
            s.run("wait 0.1");
            Assert.Equal("Wave Ending in 3...", Game.text("MessageText"));
            s.run("wait 3.1");
            Assert.NotNull(Game.find("ShopPanel"));
        }

        GameObject gunship = spawn("spawnGunShipBoss").Single();
        int shots = 0, homers = 0;
        watch(s, 10, () =>
        {
            shots = Math.Max(shots, flying("EnemyBullet"));
            homers = Math.Max(homers, GameObject.FindGameObjectsWithTag("Enemy").Count(e => e.name == "HomingBomb(Clone)"));
        });
        // The gunship settles within 0.1 of the origin, with at least two bullets at once and a
        // homing bomb seen.
        Assert.True(gunship.transform.position.magnitude < 0.1f && shots >= 2 && homers >= 1);
        dies(gunship);

        // Asteroids are started first so the boss's effect on the interval can be read: 1 second
        // while it lives and 3 after it dies.
        cm.asteroidManager.startAsteroids();
        GameObject asteroidBoss = spawn("spawnAsteroidBoss").Single();
        s.run("wait 0.4");
        Assert.Equal(1f, cm.asteroidManager.secondsBetweenSpawns, 2);
        bool shielded = false;
        watch(s, 11, () => shielded |= asteroidBoss.GetComponent<BulletTaker>().isShielded());
        Assert.True(shielded);
        dies(asteroidBoss);
        Assert.Equal(3f, cm.asteroidManager.secondsBetweenSpawns, 2);

        GameObject windmill = spawn("spawnWindMillBoss").Single();
        int beams = 0;
        watch(s, 8, () => beams = Math.Max(beams, lasersOn()));
        Assert.Equal(4, beams);
        dies(windmill);

        GameObject circler = spawn("spawnCircleLandMineBoss").Single();
        int mines = 0;
        watch(s, 6, () => mines = Math.Max(mines, flying("EnemyLandMine")));
        Assert.True(mines >= 1);
        dies(circler);

        GameObject invader = spawn("spawnSpaceInvaderBoss").Single();
        shots = 0;
        // Counts only bullets moving down faster than 5 units a second; the invader must hold y =
        // 7 to one decimal.
        watch(s, 7, () => shots = Math.Max(shots, GameObject.FindGameObjectsWithTag("EnemyBullet").Count(b => b.GetComponent<Rigidbody>().velocity.y < -5)));
        Assert.Equal(7f, invader.transform.position.y, 1);
        Assert.True(shots >= 2);
        dies(invader);

        GameObject donut = spawn("spawnDangerDonut").Single();
        watch(s, 12, () => { });
        Transform ring = donut.transform.GetChild(2);
        // The donut's third child must be active with particle collision on after twelve seconds,
        // and inactive once the boss is dead.
        Assert.True(ring.gameObject.activeSelf && ring.GetComponent<ParticleSystem>().collision.enabled);
        dies(donut);
        Assert.False(ring.gameObject.activeSelf);
        Assert.Empty(Engine.errors);
    }
}
