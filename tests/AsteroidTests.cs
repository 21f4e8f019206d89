/*
 * Drives the asteroid field in a running session and checks spawning, splitting, scoring and the
 * spawn interval. The field helper starts play, stops wave spawning, ends the current wave, turns
 * off the ship's collider and waits 0.1 seconds, so that only asteroids act. Time moves only
 * through Session.run wait commands, so each assertion reads the state after a known number of
 * simulated seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AsteroidTests
{
    static ClassManager cm => ClassManager.instance;

    static GameObject[] asteroids() => GameObject.FindGameObjectsWithTag("Asteroid");

    static Session field()
    {
        Session s = Game.play();
        cm.waveManager.spawning = false;
        cm.enemyManager.waveEnded();
        // With the ship's collider off, an asteroid drifting onto the ship makes no contact, so
        // the asteroid counts below are not changed by collisions.
        cm.player.GetComponent<BoxCollider>().enabled = false;
        s.run("wait 0.1");
        return s;
    }

    [Fact]
    public void asteroidsEnterFromTheEdgesAndALargeOneSplitsInTwo()
    {
        Session s = field();
        // Polls in 0.02-second steps, at most 200 times (4 simulated seconds), until the first
        // asteroid shows; Single then fails on none or on more than one.
        for (int frame = 0; frame < 200 && asteroids().Length == 0; frame++) s.run("wait 0.02");
        GameObject rock = asteroids().Single();
        s.run("wait 0.02");
        Vector3 p = rock.transform.position;
        Vector3 v = rock.GetComponent<Rigidbody>().velocity;
        // The rock must sit within 0.5 of x = ±18 or y = ±11, move toward the origin (positive dot
        // product with -p), at a speed from 1.9 to 5.1.
        Assert.True(System.Math.Abs(System.Math.Abs(p.x) - 18) < 0.5f || System.Math.Abs(System.Math.Abs(p.y) - 11) < 0.5f);
        Assert.InRange(rock.transform.localScale.x, 1f, 6f);
        Assert.True(Vector3.Dot(v, p * -1) > 0);
        Assert.InRange(v.magnitude, 1.9f, 5.1f);

        // Scale 4 plus setBreakable sends the kill down the splitting path; the pieces are told
        // from the parent by a scale of at most 2.5, and the kill scores 100.
        rock.transform.localScale = new Vector3(4, 4, 1);
        rock.GetComponent<AsteroidBreaker>().setBreakable();
        rock.transform.position = new Vector3(2, 3, 0);
        rock.GetComponent<BulletTaker>().kill(true, false);
        s.run("wait 0.04");
        var pieces = asteroids().Where(a => a != rock && a.transform.localScale.x <= 2.5f).ToList();
        Assert.Equal(2, pieces.Count);
        // A negative dot product means the two pieces fly apart.
        Assert.True(Vector3.Dot(pieces[0].GetComponent<Rigidbody>().velocity, pieces[1].GetComponent<Rigidbody>().velocity) < 0);
        Assert.Equal("Score: 100", Game.text("ScoreText"));

        pieces[0].GetComponent<BulletTaker>().kill(true, false);
        s.run("wait 0.04");
        // Killed asteroids stay tagged and active for a while: the count is still three here, and
        // the parent is only inactive after another second.
        Assert.Equal(3, asteroids().Length);
        s.run("wait 1");
        Assert.False(rock.activeSelf);

        // The field must be empty at once and stay empty for four more seconds, so the reset also
        // stops further spawns.
        cm.asteroidManager.stopAndResetAsteroids();
        Assert.Empty(asteroids());
        s.run("wait 4");
        Assert.Empty(asteroids());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void upgradesAndTheAsteroidBossChangeTheInterval()
    {
        Session s = field();
        AsteroidManager manager = cm.asteroidManager;
        cm.upgradeAssetManager.applyUpgradeById(1);
        // Upgrade 1 sets the interval to 2.1 and upgrade 3 then to 2.73; the boss cuts it to 0.91
        // within 0.4 seconds, and startNewRound brings back 2.73.
        Assert.Equal(2.1f, manager.secondsBetweenSpawns, 3);
        cm.upgradeAssetManager.applyUpgradeById(3);
        Assert.Equal(2.73f, manager.secondsBetweenSpawns, 3);

        Object.Instantiate(cm.prefabManager.asteroidBoss, new Vector3(18.5f, 0, 0), Quaternion.identity).GetComponent<AsteroidBossController>().setSpawnSide(Side.Right);
        s.run("wait 0.4");
        Assert.Equal(0.91f, manager.secondsBetweenSpawns, 3);
        manager.startNewRound();
        Assert.Equal(2.73f, manager.secondsBetweenSpawns, 3);
    }
}
