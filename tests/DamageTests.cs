/*
 * Checks how the ship takes damage from enemy bullets, rammers, mines and lasers, and how
 * blocking, shields, absorb, rage and upgrades change what a hit costs. Every test reads health
 * from the one PlayerDamageTaker reached through ClassManager.instance and moves time with
 * Session.run waits. The first shot right after play leaves health at 3, and a shot costs health
 * only after a one-second wait, which is why the tests wait after starting and after healing
 * before the next hit.
 */
using UnityEngine;
using Xunit;

public class DamageTests
{
    static ClassManager cm => ClassManager.instance;
    static PlayerDamageTaker player => cm.playerDamageTaker;

    /// <summary>
    /// An enemy bullet from the pool, placed on the ship; the next physics step brings the contact.
    /// </summary>
    static GameObject shoot(Session s, float damage)
    {
        GameObject bullet = cm.enemyBulletPool.getBullet();
        bullet.GetComponent<BulletDamageController>().setDamage(damage);
        bullet.transform.position = cm.player.transform.position;
        bullet.SetActive(true);
        // One 0.02-second wait is the physics step the contact needs; callers read health right
        // after this returns.
        s.run("wait 0.02");
        return bullet;
    }

    [Fact]
    public void enemyShotsHurtTheShipUntilItDiesAndTheGameOverPanelFollows()
    {
        Session s = Game.play();
        Game.quiet(s);
        shoot(s, 1);
        Assert.Equal(3f, player.health);
        s.run("wait 1");

        // The multiplier is raised before the hit so the MultiText check shows the hit brought it
        // back to x 1.0.
        cm.scoreManager.increaseMultiplier();
        shoot(s, 1);
        Assert.Equal(2f, player.health);
        Assert.Equal("2 / 3", Game.text("HealthText"));
        Assert.Equal(2f / 3f, player.playerHealthBar.fillAmount, 3);
        Assert.Equal("Multi: x 1.0", Game.text("MultiText"));

        // A shot of 2 at health 2 kills the ship: the second child's particles play and the first
        // child is hidden, while the game-over panel appears only after one more second, with
        // input switched to GameOver.
        shoot(s, 2);
        Assert.True(cm.player.transform.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
        Assert.False(cm.player.transform.GetChild(0).gameObject.activeSelf);
        Assert.Null(Game.find("GameOverPanel"));
        var lines = s.run("wait 1");
        Assert.Contains("FinalScoreText: Score: 0", lines);
        Assert.Equal(InputType.GameOver, cm.inputManager.inputType);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ramsMinesAndEnemyLasersHurtByTheScaledDamageOnce()
    {
        Session s = Game.play();
        Game.quiet(s);
        // After one increaseScaling, a rammer, a mine and a laser each take health from 3 to 1, so
        // each hit costs 2 here; the waits after healPlayer keep the hits apart.
        cm.enemyScalingManager.increaseScaling();
        s.run("wait 1");
        Vector3 ship = cm.player.transform.position;

        GameObject rammer = Object.Instantiate(cm.prefabManager.enemyWander, ship, Quaternion.identity);
        s.run("wait 0.04");
        Assert.Equal(1f, player.health);
        // The rammer's collider is off after the contact, so it cannot hit a second time.
        Assert.False(rammer.GetComponent<BoxCollider>().enabled);

        player.healPlayer();
        s.run("wait 0.5");
        GameObject dropper = Object.Instantiate(cm.prefabManager.landMineDeadEye, ship + Vector3.right * 2, Quaternion.identity);
        s.run("wait 0.04");
        // The dropper is destroyed at once; the 3.1-second wait gives its mine time to go off, and
        // health still ends at 1, so only one hit landed.
        Object.Destroy(dropper);
        s.run("wait 3.1");
        Assert.Equal(1f, player.health);

        player.healPlayer();
        s.run("wait 0.5");
        Object.Instantiate(cm.prefabManager.laserDeadEye, ship + Vector3.down * 3, Quaternion.identity);
        s.run("wait 1.1");
        Assert.Equal(1f, player.health);
    }

    [Fact]
    public void blocksShieldsAndUpgradesChangeWhatAHitCosts()
    {
        Session s = Game.play();
        Game.quiet(s);
        s.run("wait 1");
        GameObject enemy = Object.Instantiate(cm.prefabManager.enemyWander, new Vector3(8, 8, 0), Quaternion.identity);
        s.run("wait 0.02");

        // Two hits from the same enemy in the same frame cost one point, 3 to 2.
        player.hitPlayer(enemy, 1);
        player.hitPlayer(enemy, 1);
        Assert.Equal(2f, player.health);
        player.healPlayer();

        // At block chance 100 the shot is blocked: health stays 3 and timesBlocked reaches 1;
        // adding -100 then takes the chance back off.
        player.increaseBlockChance(100);
        shoot(s, 1);
        Assert.Equal((3f, 1), (player.health, cm.statsManager.timesBlocked));
        player.increaseBlockChance(-100);

        // The shield takes the first shot and is spent; the second shot, sent with no wait
        // between, also costs nothing.
        player.giveShield();
        shoot(s, 1);
        Assert.Equal(3f, player.health);
        Assert.False(player.hasShield);
        shoot(s, 1);
        Assert.Equal(3f, player.health);
        s.run("wait 1");

        // With absorb, a shot of 1 at health 1 raises health to 2.
        player.health = 1;
        player.giveAbsorb();
        shoot(s, 1);
        Assert.Equal(2f, player.health);
        player.resetAbsorb();

        // Under the super shield a shot of 2 leaves health at 2.
        player.giveSuperShield();
        shoot(s, 2);
        Assert.Equal(2f, player.health);
        player.removeSuperShield();

        // With rage on, a shot of 1 costs two, 3 to 1.
        player.setRage(true);
        player.healPlayer();
        shoot(s, 1);
        Assert.Equal(1f, player.health);
        player.setRage(false);
        player.healPlayer();

        // With the asteroid smasher an asteroid's hit costs nothing, while the enemy shot after it
        // still drops health from 3 to 1.
        player.giveAsteroidSmasher();
        GameObject asteroid = cm.asteroidPooling.getAsteroid();
        asteroid.SetActive(true);
        s.run("wait 0.02");
        player.hitPlayer(asteroid, 1);
        Assert.Equal(3f, player.health);
        shoot(s, 1);
        Assert.Equal(1f, player.health);

        // With ramming armor, a rammer's hit at health 1 leaves health at 1.
        player.giveRammingArmor();
        GameObject rammer = Object.Instantiate(cm.prefabManager.enemyWander, new Vector3(-8, 8, 0), Quaternion.identity);
        s.run("wait 0.02");
        player.hitPlayer(rammer, 1);
        Assert.Equal(1f, player.health);
    }
}
