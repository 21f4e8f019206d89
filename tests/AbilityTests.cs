/*
 * Checks the player's abilities by upgrade id in a running session: each one's spawned effect,
 * timed buffs and their end, cooldown timing and bullet pool reuse. The use helper puts an upgrade
 * in slot two, calls waveStarted and uses slot two, then waits 0.04 s so the effect has appeared.
 * Most checks then find the result by tag, by clone name or as a child object of the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AbilityTests
{
    static ClassManager cm => ClassManager.instance;
    static PlayerAbilityController abilities => cm.playerAbilityController;

    /// <summary>
    /// Puts the upgrade with this id in slot two, with every cooldown spent, and uses it.
    /// </summary>
    static void use(Session s, int id)
    {
        abilities.setAbilityInSpecificSlot(2, cm.upgradeAssetManager.getUpgradeById(id));
        abilities.waveStarted();
        abilities.useAbility(2);
        s.run("wait 0.04");
    }

    /// <summary>
    /// Instantiated prefabs carry the "(Clone)" suffix; gives null when none is in the scene.
    /// </summary>
    static GameObject clone(string name) => Engine.sceneObjects.FirstOrDefault(o => o.name == name + "(Clone)");

    [Fact]
    public void eachAbilityReachesItsEffect()
    {
        Session s = Game.play();
        Game.quiet(s);
        s.run("AimHorizontal 1");

        // Aim was set to x = 1, so id 11 fires one bullet of damage 1 moving right faster than 15.
        use(s, 11);
        GameObject shot = GameObject.FindGameObjectsWithTag("Bullet").Single();
        Assert.Equal((1f, false), (shot.GetComponent<BulletDamageController>().damage, shot.GetComponent<BulletDamageController>().isFlakCannon));
        Assert.True(shot.GetComponent<Rigidbody>().velocity.x > 15);
        use(s, 34);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Bullet"), b => b.GetComponent<BulletDamageController>().damage == 0.5f);
        // Id 10 spreads five flak pellets, each at its own z angle after rounding to whole
        // degrees.
        use(s, 10);
        var pellets = GameObject.FindGameObjectsWithTag("Bullet").Where(b => b.GetComponent<BulletDamageController>().isFlakCannon).ToList();
        Assert.Equal(5, pellets.Count);
        Assert.Equal(5, pellets.Select(b => System.Math.Round(b.transform.eulerAngles.z)).Distinct().Count());

        use(s, 4);
        Transform player = cm.player.transform;
        Assert.True(player.GetChild(2).GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(3f, player.GetChild(2).GetComponent<BombParticleController>().damageAmount);
        use(s, 18);
        Assert.True(Game.find("Nova").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(3f, Game.find("Nova").GetComponent<NovaParticleController>().damage);

        use(s, 6);
        Assert.True(clone("DropBomb").GetComponent<Rigidbody>().velocity.x > 5);
        Assert.Equal(3f, clone("DropBomb").GetComponentInChildren<DropBombParticleController>().damage);
        use(s, 9);
        GameObject wall = clone("WallAttack");
        Assert.Equal(2f, wall.GetComponent<WallParticleController>().damageAmount);
        s.run("wait 0.5");
        Assert.True(wall.transform.position.x > 3);

        // Laying a mine turns slot two into id 16; using that detonates the mine and turns it back
        // to 15, and the mine is destroyed within 0.6 s.
        use(s, 15);
        GameObject mine = GameObject.FindGameObjectWithTag("LandMine");
        Assert.Equal(16, abilities.abilityTwo.id);
        abilities.waveStarted();
        abilities.useAbility(2);
        Assert.True(mine.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Equal(15, abilities.abilityTwo.id);
        s.run("wait 0.6");
        Assert.True(mine == null);

        // The player's fourth child holds the lasers: the first beam lasts under 3 s, and the
        // second beam turns on only after activateSecondLaser.
        use(s, 8);
        Assert.True(player.GetChild(3).GetChild(0).gameObject.activeSelf);
        Assert.False(player.GetChild(3).GetChild(1).gameObject.activeSelf);
        s.run("wait 3");
        Assert.False(player.GetChild(3).GetChild(0).gameObject.activeSelf);
        abilities.activateSecondLaser();
        use(s, 8);
        Assert.True(player.GetChild(3).GetChild(1).gameObject.activeSelf);
        Assert.Equal(1f, player.GetChild(3).GetChild(1).GetComponent<LaserParticleController>().damage);
        s.run("wait 3");

        PlayerDamageTaker damage = cm.playerDamageTaker;
        use(s, 7);
        Assert.True(damage.hasShield);
        // Absorb replaces the shield and is gone 1 s later; the super shield lasts under 3 s,
        // shield bypass under 10 s and the x2 multiplier under 5 s.
        use(s, 21);
        Assert.True(damage.hasAbsorb && !damage.hasShield);
        s.run("wait 1");
        Assert.False(damage.hasAbsorb);
        use(s, 27);
        Assert.True(damage.hasSuperShield);
        s.run("wait 3");
        Assert.False(damage.hasSuperShield);
        use(s, 25);
        Assert.True(abilities.hasShieldBypass());
        s.run("wait 10");
        Assert.False(abilities.hasShieldBypass());
        use(s, 26);
        Assert.Equal("Multi: x 2.0", Game.text("MultiText"));
        s.run("wait 5");
        Assert.Equal("Multi: x 1.0", Game.text("MultiText"));

        // Rage (id 19) sets the ship's red to 255 and raises sniper and laser damage from 1 to 2
        // until it stops within 5 s.
        use(s, 19);
        Assert.True(Game.find("RageParticles").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(255f, Game.find("Ship").GetComponent<SpriteRenderer>().color.r);
        use(s, 11);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Bullet"), b => b.GetComponent<BulletDamageController>().damage == 2f);
        use(s, 8);
        Assert.Equal(2f, player.GetChild(3).GetChild(0).GetComponent<LaserParticleController>().damage);
        s.run("wait 5");
        Assert.False(Game.find("RageParticles").GetComponent<ParticleSystem>().isPlaying);

        // Sniper in slot one cannot fire again 0.1 s after its first shot; using id 20 in slot
        // three lets it fire at once.
        abilities.setAbilityInSpecificSlot(1, cm.upgradeAssetManager.sniper);
        abilities.useAbility(1);
        int before = GameObject.FindGameObjectsWithTag("Bullet").Length;
        s.run("wait 0.1");
        abilities.useAbility(1);
        Assert.Equal(before, GameObject.FindGameObjectsWithTag("Bullet").Length);
        abilities.setAbilityInSpecificSlot(3, cm.upgradeAssetManager.getUpgradeById(20));
        abilities.useAbility(3);
        abilities.useAbility(1);
        Assert.Equal(before + 1, GameObject.FindGameObjectsWithTag("Bullet").Length);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void cooldownsFollowTheBombOffsetSniperBonusAndCooldownUpgrades()
    {
        Session s = Game.play();
        Game.quiet(s);
        ParticleSystem bomb = cm.player.transform.GetChild(2).GetComponent<ParticleSystem>();
        abilities.decreaseBombCooldown();
        abilities.decreaseBombCooldown();
        for (int i = 0; i < 3; i++) abilities.reduceCooldownPurchased();
        use(s, 4);
        // Stopping the particles lets isPlaying show whether the next use fired.
        bomb.Stop();
        // From the 10 s bomb cooldown the panel shows, two bomb reductions and three cooldown
        // upgrades put it between 5.54 s (0.04 + 5.5, refused) and 5.66 s (fires).
        s.run("wait 5.5");
        abilities.useAbility(2);
        Assert.False(bomb.isPlaying);
        s.run("wait 0.12");
        abilities.useAbility(2);
        Assert.True(bomb.isPlaying);

        // With the sniper bonus each shot deals 2; the next one is refused at 1.04 s and fires at
        // 1.14 s.
        abilities.increaseSniperBonus();
        use(s, 11);
        int shots = GameObject.FindGameObjectsWithTag("Bullet").Count(b => b.GetComponent<BulletDamageController>().damage == 2f);
        Assert.Equal(1, shots);
        s.run("wait 1");
        abilities.useAbility(2);
        Assert.Equal(1, GameObject.FindGameObjectsWithTag("Bullet").Count(b => b.GetComponent<BulletDamageController>().damage == 2f));
        s.run("wait 0.1");
        abilities.useAbility(2);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Bullet").Count(b => b.GetComponent<BulletDamageController>().damage == 2f));

        // Nine more cooldown upgrades, twelve in all, let the third shot fire 0.16 s after the
        // second.
        for (int i = 0; i < 9; i++) abilities.reduceCooldownPurchased();
        s.run("wait 0.16");
        abilities.useAbility(2);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Bullet").Count(b => b.GetComponent<BulletDamageController>().damage == 2f));
    }

    [Fact]
    public void aReturnedShotFiredAgainFromAFullPoolKeepsFlying()
    {
        Session s = Game.play();
        Game.quiet(s);
        s.run("AimHorizontal 1");
        // Fills the pool with one shot per bullet, calling waveStarted before each so no cooldown
        // blocks a shot.
        for (int i = 0; i < cm.playerBulletPooling.maxBulletCount; i++)
        {
            abilities.waveStarted();
            abilities.useAbility(1);
        }
        // With the pool full, the next shot reuses the returned bullet, which must get its speed
        // back and still be active 0.6 s later.
        GameObject returned = GameObject.FindGameObjectsWithTag("Bullet").First();
        cm.playerBulletPooling.returnBullet(returned);
        s.run("wait 0.5");
        abilities.waveStarted();
        abilities.useAbility(1);
        s.run("wait 0.04");
        Assert.True(returned.GetComponent<Rigidbody>().velocity.x > 15);
        s.run("wait 0.6");
        Assert.True(returned.activeSelf);
    }
}
