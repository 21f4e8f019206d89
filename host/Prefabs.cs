/*
 * Builds every template PrefabManager hands out: projectiles, pickups, enemy ships and bosses.
 * root creates each template's base object, registers it through Engine.prefab and tags it. ship
 * lays down the shared enemy skeleton, and the behaviour helpers (waypoint, enemyLaser, shield,
 * shooter, homer, windmill) add movement and attacks onto it. build calls these helpers in turn
 * and stores each result on a PrefabManager field. How templates collide follows from Contacts:
 * two colliders pair only when one of them has a rigidbody, and particle systems with collision on
 * reach targets through radius, or through length and width when length is above zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs SampleScene's scripts instantiate, each with the components and child layout its
/// scripts read. An enemy ship is: root tagged Enemy with a collider and BulletTaker; child 0 the
/// sprite (its child 0 the explosion, child 1 a laser where it has one); child 1 the health bar
/// (its child 0 the fill); children from 2 on its waypoints.
/// </summary>
static class Prefabs
{
    /// <summary>
    /// Fills the fields Contacts.reaches reads: a length above zero makes the shape a beam of that
    /// length and width along the object's up, otherwise it is a circle of radius. Collision
    /// defaults to off, so explosions and other visual systems never reach colliders. Unity's
    /// module structs write through to their system, so enabling the local copy is enough;
    /// destroyWhenDone sets the stop action to Destroy.
    /// </summary>
    public static ParticleSystem particles(GameObject go, float duration, bool loop = false, bool playOnAwake = false,
        float radius = 0, float length = 0, float width = 0, bool collision = false, bool destroyWhenDone = false)
    {
        var ps = go.AddComponent<ParticleSystem>();
        ps.duration = duration;
        ps.loop = loop;
        ps.playOnAwake = playOnAwake;
        ps.radius = radius;
        ps.length = length;
        ps.width = width;
        ps.stopAction = destroyWhenDone ? ParticleSystemStopAction.Destroy : ParticleSystemStopAction.None;
        ParticleSystem.CollisionModule module = ps.collision;
        module.enabled = collision;
        return ps;
    }

    /// <summary>
    /// Every template passes through Engine.prefab here; the tag defaults to Untagged.
    /// </summary>
    static GameObject root(string name, string tag = "Untagged")
    {
        GameObject go = Engine.prefab(Ui.obj(name));
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// Child order matters: Sprite is made first so it is child 0, the HealthBar second so it is
    /// child 1, and waypoints added later follow from index 2. The collider is size by size before
    /// scale. The kinematic rigidbody lets Contacts pair the ship with colliders that carry no
    /// rigidbody. The explosion is a one-second system with collision off.
    /// </summary>
    static GameObject ship(string name, float health, int score, float size = 1f, bool boss = false)
    {
        GameObject go = root(name, "Enemy");
        go.AddComponent<BoxCollider>().size = new Vector3(size, size, 1);
        go.AddComponent<Rigidbody>().isKinematic = true;
        var sprite = Ui.obj("Sprite", go.transform);
        sprite.AddComponent<SpriteRenderer>().sprite = GameData.sprite(name);
        particles(Ui.obj("Explosion", sprite.transform), 1f);
        Ui.image("Fill", Ui.obj("HealthBar", go.transform).transform);
        var taker = go.AddComponent<BulletTaker>();
        taker.health = health;
        taker.scoreOnKill = score;
        taker.isEnemyShip = true;
        taker.isBoss = boss;
        go.AddComponent<DestroyOnWall>().type = DestroyOnWall.ObjectType.Enemy;
        return go;
    }

    /// <summary>
    /// Relies on ship creating Sprite before any other child.
    /// </summary>
    static Transform sprite(GameObject ship) => ship.transform.GetChild(0);

    /// <summary>
    /// Each call appends the next child, so waypoint order is the order of the calls; direction
    /// stays zero for points that do not shoot.
    /// </summary>
    static void waypoint(GameObject ship, float x, float y, bool shoot = false, Vector3 direction = default)
    {
        var point = Ui.at(Ui.obj("WayPoint", ship.transform), x, y).AddComponent<WayPointController>();
        point.shootPoint = shoot;
        point.shootDirection = direction;
    }

    static GameObject enemyLaser(Transform parent, float length, float zRotation = 0, bool playOnAwake = true)
    {
        var laser = Ui.obj("Laser", parent, !playOnAwake);
        laser.tag = "EnemyLaser";
        // The z rotation turns the object's up, which is the axis Contacts measures the beam
        // along; windmill uses it to fan its lasers out.
        laser.transform.localRotation = Quaternion.Euler(0, 0, zRotation);
        // Enemy beams loop, are 0.8 wide and have collision on, so they reach colliders whenever
        // they play on an active object.
        particles(laser, 1f, loop: true, playOnAwake: playOnAwake, length: length, width: 0.8f, collision: true);
        laser.AddComponent<LaserParticleController>().isPlayer = false;
        return laser;
    }

    static void shieldObject(GameObject ship)
    {
        // The shield is a child of the sprite and starts inactive; BulletTaker holds the reference
        // to it.
        var shield = Ui.obj("Shield", sprite(ship), false);
        shield.AddComponent<SpriteRenderer>().sprite = GameData.sprite("Shield");
        ship.GetComponent<BulletTaker>().shieldObject = shield;
    }

    static void shield(GameObject ship, float cooldown)
    {
        shieldObject(ship);
        var interval = ship.AddComponent<EnemyIntervalShield>();
        interval.shieldCooldown = cooldown;
        interval.shieldOnAtStart = true;
        // The interval bounds run from half to one and a half times the base, so a cooldown of 3
        // gives 1.5 to 4.5.
        interval.minCooldown = cooldown * 0.5f;
        interval.maxCooldown = cooldown * 1.5f;
    }

    static EnemyIntervalShooter shooter(GameObject ship, EnemyIntervalShooter.ShotType type, float cooldown, bool slower = false, float delay = 0)
    {
        var s = ship.AddComponent<EnemyIntervalShooter>();
        s.shotType = type;
        // Every interval shooter deals 1 damage; only type, cooldown, slower shots and start delay
        // differ.
        s.damage = 1;
        s.shotCooldown = cooldown;
        s.slowerShots = slower;
        s.shotDelay = delay;
        return s;
    }

    static void homer(GameObject ship, float speed)
    {
        var h = ship.AddComponent<HomingBombController>();
        // A speed of 0 leaves overrideSpeed off, so the plain homing bomb keeps
        // HomingBombController's own speed.
        h.overrideSpeed = speed > 0;
        h.overriddenSpeed = speed;
    }

    /// <summary>
    /// A ship that flies its waypoints; x flips the path for ships entering from the right, y for
    /// ships entering from the bottom.
    /// </summary>
    static GameObject swooper(string name, float x, float y)
    {
        GameObject go = ship(name, 2, 100);
        var movement = go.AddComponent<EnemyMovement>();
        movement.speed = 8;
        movement.damage = 1;
        // Example: SwoopLeft (1, 1) gets (6, -6) shooting down, then (16, -4) and (32, 0);
        // BotLeftSwoop (1, -1) mirrors this to (6, 6) shooting up, then (16, 4) and (32, 0). Only
        // the first point shoots.
        waypoint(go, 6 * x, -6 * y, true, y > 0 ? Vector3.down : Vector3.up);
        waypoint(go, 16 * x, -4 * y);
        waypoint(go, 32 * x, 0);
        return go;
    }

    static GameObject deadEye(string name, float x)
    {
        GameObject go = ship(name, 3, 150);
        var movement = go.AddComponent<EnemyMovement>();
        movement.speed = 5;
        movement.damage = 1;
        go.AddComponent<DeadeyeShoot>().damage = 1;
        // Three shooting stops at 6, 14 and 22 along x, mirrored by x and all firing down, then an
        // exit point at 32.
        waypoint(go, 6 * x, 0, true, Vector3.down);
        waypoint(go, 14 * x, 0, true, Vector3.down);
        waypoint(go, 22 * x, 0, true, Vector3.down);
        waypoint(go, 32 * x, 0);
        return go;
    }

    static GameObject laserShip(string name, float x, float health, int score)
    {
        GameObject go = ship(name, health, score);
        // Added after the explosion, so the laser becomes the sprite's child 1.
        enemyLaser(sprite(go), 30, playOnAwake: true);
        var movement = go.AddComponent<EnemyMovement>();
        movement.speed = 4;
        movement.damage = 1;
        go.AddComponent<EnemyLaserShoot>().damage = 1;
        // Two shooting stops at 4 and 28 along x, then an exit at 32.
        waypoint(go, 4 * x, 0, true, Vector3.down);
        waypoint(go, 28 * x, 0, true, Vector3.down);
        waypoint(go, 32 * x, 0);
        return go;
    }

    static GameObject tripleSwooper(string name, float x)
    {
        GameObject group = root(name);
        for (int i = 0; i < 3; i++)
        {
            // Members take the bottom-entry path (y = -1) and become children of an untagged group
            // root that has no collider or rigidbody of its own.
            GameObject member = swooper(name + "Member", x, -1);
            member.transform.SetParent(group.transform, false);
            // Members step back and down: for x = 1 they sit at (-16, -8), (-17.5, -9) and (-19,
            // -10).
            Ui.at(member, -(16 + 1.5f * i) * x, -8 - i);
        }
        return group;
    }

    static GameObject guard(string name, float health, int score, float moveSpeed, float maxRotation)
    {
        GameObject go = ship(name, health, score);
        go.AddComponent<EnemyGuardMovement>().moveSpeed = moveSpeed;
        var pivot = go.AddComponent<PivotShooter>();
        // turnSpeed is fixed at 1; maxRotation is 40 for the two sentries, 30 for the waller and
        // 60 for the mini gunship.
        pivot.turnSpeed = 1;
        pivot.maxRotation = maxRotation;
        return go;
    }

    static GameObject windmill(GameObject go, Vector3 destination, float spinSpeed, int laserCount, float laserLength)
    {
        var w = go.AddComponent<EnemyWindmillLaser>();
        w.destination = destination;
        w.damage = 1;
        w.spinSpeed = spinSpeed;
        w.lasers = new List<ParticleSystem>();
        for (int i = 0; i < laserCount; i++)
        {
            // Lasers are spread evenly: four get rotations 0, 90, 180 and 270, and two get 0 and
            // 180. They are built with playOnAwake false.
            w.lasers.Add(enemyLaser(sprite(go), laserLength, 360f / laserCount * i, playOnAwake: false).GetComponent<ParticleSystem>());
        }
        return go;
    }

    static GameObject circler(string name, float health, int score, bool boss)
    {
        // Bosses get a collider twice as large and isBoss set on their BulletTaker.
        GameObject go = ship(name, health, score, boss ? 2f : 1f, boss);
        var circle = go.AddComponent<EnemyCircleMovement>();
        // Both circlers share these fixed sunrise and sunset points, 16 units apart at y 2.
        circle.sunrisePos = new Vector3(-8, 2, 0);
        circle.sunsetPos = new Vector3(8, 2, 0);
        circle.journeyTime = 4;
        circle.initialApproachSpeed = 5;
        circle.isCircleLandMineBoss = boss;
        return go;
    }

    /// <summary>
    /// Fills each PrefabManager field once; no template reads another's field, so the order of
    /// these calls only sets creation order.
    /// </summary>
    public static void build(PrefabManager p)
    {
        p.asteroid = asteroid();
        p.bullet = bullet("Bullet", "Bullet", DestroyOnWall.ObjectType.Bullet);
        p.enemyBullet = bullet("EnemyBullet", "EnemyBullet", DestroyOnWall.ObjectType.EnemyBullet);
        p.dropBomb = dropBomb();
        p.landMine = landMine();
        p.wallAttack = wallAttack();
        p.enemyWallAttack = enemyWallAttack();
        p.enemyLandmine = enemyLandmine();
        p.coin = coin();

        // x picks the horizontal side and y the vertical side, so the four swoopers cover each
        // corner.
        p.swoopLeft = swooper("SwoopLeft", 1, 1);
        p.swoopRight = swooper("SwoopRight", -1, 1);
        p.botLeftSwoop = swooper("BotLeftSwoop", 1, -1);
        p.botRightSwoop = swooper("BotRightSwoop", -1, -1);
        p.rightDeadEye = deadEye("RightDeadEye", 1);
        p.leftDeadEye = deadEye("LeftDeadEye", -1);
        p.laserLeftEnemy = laserShip("LaserLeftEnemy", 1, 4, 200);
        p.laserRightEnemy = laserShip("LaserRightEnemy", -1, 4, 200);
        p.superLaserLeft = laserShip("SuperLaserLeft", -1, 8, 400);
        p.superLaserRight = laserShip("SuperLaserRight", 1, 8, 400);
        p.tripleBotLeftSwooper = tripleSwooper("TripleBotLeftSwooper", 1);
        p.tripleBotRightSwooper = tripleSwooper("TripleBotRightSwooper", -1);

        // The plain homing bomb is marked isHomer and keeps its default speed; the other homers
        // override speed, from 1.5 for the slow tank to 6 for the super homer.
        p.homingBomb = ship("HomingBomb", 1, 50);
        p.homingBomb.GetComponent<BulletTaker>().isHomer = true;
        homer(p.homingBomb, 0);
        p.homerMaxCount = 24;
        p.superHomer = ship("SuperHomer", 3, 150);
        homer(p.superHomer, 6);
        p.shieldedHomer = ship("ShieldedHomer", 2, 150);
        homer(p.shieldedHomer, 4);
        shield(p.shieldedHomer, 2);
        p.homerShooter = ship("HomerShooter", 2, 150);
        homer(p.homerShooter, 2);
        shooter(p.homerShooter, EnemyIntervalShooter.ShotType.At_Player, 2);
        p.slowTankHomer = ship("SlowTankHomer", 8, 300, 1.5f);
        homer(p.slowTankHomer, 1.5f);
        p.weakHomerShooter = ship("WeakHomerShooter", 1, 100);
        homer(p.weakHomerShooter, 2.5f);
        shooter(p.weakHomerShooter, EnemyIntervalShooter.ShotType.At_Player, 3, true);

        p.enemyWander = ship("EnemyWander", 2, 100);
        p.enemyWander.AddComponent<EnemyRandomWanderMovement>().speed = 3;
        shooter(p.enemyWander, EnemyIntervalShooter.ShotType.At_Player, 2, true, 1);
        p.shieldedWanderEnemy = ship("ShieldedWanderEnemy", 3, 150);
        p.shieldedWanderEnemy.AddComponent<EnemyRandomWanderMovement>().speed = 3;
        shield(p.shieldedWanderEnemy, 3);
        // Set after shield() so it changes the EnemyIntervalShield that shield() added.
        p.shieldedWanderEnemy.GetComponent<EnemyIntervalShield>().useCooldownInterval = true;
        p.starShooter = ship("StarShooter", 4, 200);
        p.starShooter.AddComponent<EnemyRandomWanderMovement>().speed = 2;
        shooter(p.starShooter, EnemyIntervalShooter.ShotType.Star, 3);
        p.wallShooterEnemy = ship("WallShooterEnemy", 4, 200);
        p.wallShooterEnemy.AddComponent<EnemyRandomWanderMovement>().speed = 2;
        var waller = p.wallShooterEnemy.AddComponent<EnemyWallShooter>();
        waller.damage = 1;
        waller.shootCooldown = 3;

        p.sentryShooter = guard("SentryShooter", 4, 200, 3, 40);
        shooter(p.sentryShooter, EnemyIntervalShooter.ShotType.Facing_Direction, 1.5f);
        p.shieldedSentry = guard("ShieldedSentry", 4, 250, 3, 40);
        shooter(p.shieldedSentry, EnemyIntervalShooter.ShotType.Facing_Direction, 1.5f);
        shield(p.shieldedSentry, 3);
        p.wallerSentry = guard("WallerSentry", 4, 250, 3, 30);
        var sentryWaller = p.wallerSentry.AddComponent<EnemyWallShooter>();
        sentryWaller.damage = 1;
        sentryWaller.shootCooldown = 3;
        p.miniGunship = guard("MiniGunship", 6, 300, 2, 60);
        shooter(p.miniGunship, EnemyIntervalShooter.ShotType.Facing_Direction, 0.5f);

        p.windmillLaser = ship("WindmillLaser", 6, 300);
        p.windmillLaser.AddComponent<EnemyMoveToCenter>().moveSpeed = 3;
        // Windmill ships head for the centre with four lasers 8 long; the windmill boss below uses
        // lasers 12 long.
        windmill(p.windmillLaser, Vector3.zero, 1, 4, 8);
        p.shieldedWindmill = ship("ShieldedWindmill", 6, 350);
        p.shieldedWindmill.AddComponent<EnemyMoveToCenter>().moveSpeed = 3;
        windmill(p.shieldedWindmill, Vector3.zero, 1, 4, 8);
        shield(p.shieldedWindmill, 3);
        p.topLeftSpinner = spinner("TopLeftSpinner", new Vector3(-8, 4, 0));
        p.botRightSpinner = spinner("BotRightSpinner", new Vector3(8, -4, 0));

        p.circleEnemy = circler("CircleEnemy", 4, 200, false);
        shooter(p.circleEnemy, EnemyIntervalShooter.ShotType.At_Player, 2);

        p.landMineDeadEye = ship("LandMineDeadEye", 3, 200);
        p.landMineDeadEye.AddComponent<FlyByMovement>().speed = 4;
        var dropper = p.landMineDeadEye.AddComponent<IntervalLandMineDropper>();
        dropper.cooldown = 2;
        dropper.damage = 1;
        p.diagonalDeadEye = ship("DiagonalDeadEye", 3, 150);
        p.diagonalDeadEye.AddComponent<DiagonalFlyBy>().speed = 5;
        shooter(p.diagonalDeadEye, EnemyIntervalShooter.ShotType.At_Player, 1.5f);
        p.laserDeadEye = ship("LaserDeadEye", 3, 200);
        enemyLaser(sprite(p.laserDeadEye), 30, playOnAwake: true);
        p.laserDeadEye.AddComponent<FlyByMovement>().speed = 3;
        var stationary = p.laserDeadEye.AddComponent<StationaryLaser>();
        stationary.laserWarmUpTime = 1;
        stationary.damage = 1;

        // Bosses pass a size and the boss flag to ship: 3 for the gunship and asteroid boss, 2 for
        // the others, with 30 to 40 health and 5000 score each.
        p.gunShipBoss = ship("GunShipBoss", 30, 5000, 3, true);
        var gunship = p.gunShipBoss.AddComponent<GunShipBossController>();
        gunship.moveSpeed = 3;
        gunship.shootRate = 0.8f;
        gunship.damage = 1;
        gunship.turnSpeed = 1;
        gunship.maxRotation = 90;
        p.asteroidBoss = ship("AsteroidBoss", 30, 5000, 3, true);
        var asteroidBoss = p.asteroidBoss.AddComponent<AsteroidBossController>();
        asteroidBoss.moveSpeed = 2;
        asteroidBoss.timeBetweenForms = 4;
        // The asteroid boss gets a shield object but no EnemyIntervalShield, so no script added
        // here switches that shield.
        shieldObject(p.asteroidBoss);
        p.windMillBoss = ship("WindMillBoss", 40, 5000, 2, true);
        var centre = p.windMillBoss.AddComponent<EnemyMoveToCenter>();
        centre.moveSpeed = 3;
        centre.isBoss = true;
        windmill(p.windMillBoss, Vector3.zero, 1, 4, 12);
        p.circleLandmineBoss = circler("CircleLandmineBoss", 30, 5000, true);
        var bossDropper = p.circleLandmineBoss.AddComponent<IntervalLandMineDropper>();
        // The boss dropper sets userIntervalCooldown with a span of 1 to 3 seconds, while the
        // regular dropper above sets only a cooldown of 2.
        bossDropper.userIntervalCooldown = true;
        bossDropper.minCooldown = 1;
        bossDropper.maxCooldown = 3;
        bossDropper.damage = 1;
        p.spaceInvaderBoss = ship("SpaceInvaderBoss", 30, 5000, 2, true);
        var invader = p.spaceInvaderBoss.AddComponent<SpaceInvaderBossController>();
        invader.speed = 5;
        invader.deadSpotSize = 4;
        invader.verticalPosition = 7;
        invader.damage = 1;
        invader.shootCooldown = 0.4f;
        p.dangerDonutBoss = ship("DangerDonutBoss", 35, 5000, 2, true);
        var donutMover = p.dangerDonutBoss.AddComponent<DangerDonutMovement>();
        donutMover.speed = 4;
        donutMover.damageMaterial = GameData.damageMaterial;
        // The donut starts inactive under the boss as a looping circle of radius 4; its collision
        // module stays off, so Contacts does not test it against colliders.
        var donut = Ui.obj("Donut", p.dangerDonutBoss.transform, false);
        particles(donut, 1f, loop: true, playOnAwake: true, radius: 4);
        donut.AddComponent<ParticleSystemRenderer>();
        donut.AddComponent<LaserParticleController>().damage = 1;
    }

    static GameObject spinner(string name, Vector3 destination)
    {
        GameObject go = ship(name, 5, 250);
        var mover = go.AddComponent<EnemyMoveToPosition>();
        mover.moveSpeed = 3;
        mover.destination = destination;
        // windmill returns the same object, so spinner can end with it; the spinner moves to and
        // spins at one destination with two lasers 6 long.
        return windmill(go, destination, 1.5f, 2, 6);
    }

    static GameObject asteroid()
    {
        // Asteroids have a non-kinematic rigidbody and a 0.4 collider; unlike ships they have no
        // Sprite child, so the explosion is child 0 of the root.
        GameObject go = root("Asteroid", "Asteroid");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 1);
        go.AddComponent<Rigidbody>();
        var taker = go.AddComponent<BulletTaker>();
        taker.health = 1;
        taker.scoreOnKill = 100;
        go.AddComponent<AsteroidBreaker>();
        go.AddComponent<AsteroidArtPicker>().asteroidSprites = new List<Sprite>
        {
            GameData.sprite("AsteroidOne"), GameData.sprite("AsteroidTwo"), GameData.sprite("AsteroidThree"), GameData.sprite("AsteroidFour")
        };
        go.AddComponent<AsteroidSpinController>();
        go.AddComponent<DestroyOnWall>().type = DestroyOnWall.ObjectType.Asteroid;
        particles(Ui.obj("Explosion", go.transform), 1f);
        return go;
    }

    static GameObject bullet(string name, string tag, DestroyOnWall.ObjectType type)
    {
        // Player and enemy bullets share this build and differ only in name, tag and DestroyOnWall
        // type.
        GameObject go = root(name, tag);
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1);
        go.AddComponent<BulletDamageController>();
        go.AddComponent<DestroyOnWall>().type = type;
        Ui.obj("Trail", go.transform).AddComponent<TrailRenderer>();
        return go;
    }

    static GameObject dropBomb()
    {
        GameObject go = root("DropBomb");
        // With a collider and a rigidbody, Contacts pairs the bomb with other colliders; its blast
        // is a circle of radius 3 with collision on and a fuse of 2.
        go.AddComponent<Rigidbody>().drag = 1;
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 1);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<DropBombCollisionDetector>();
        var blast = Ui.obj("Blast", go.transform);
        particles(blast, 0.5f, radius: 3, collision: true);
        blast.AddComponent<DropBombParticleController>().fuseTime = 2;
        return go;
    }

    static GameObject landMine()
    {
        GameObject go = root("LandMine", "LandMine");
        // The land mine has no collider, so Contacts never pairs it; only its blast particles
        // reach colliders.
        go.AddComponent<Rigidbody>().drag = 3;
        go.AddComponent<SpriteRenderer>();
        var blast = Ui.obj("Blast", go.transform);
        particles(blast, 0.5f, radius: 3, collision: true);
        blast.AddComponent<LandMineParticleController>();
        return go;
    }

    static GameObject wallAttack()
    {
        GameObject go = root("WallAttack");
        // A beam 1 long and 6 wide along the object's up: for a target with half extent 0.5 it
        // reaches from -0.5 to 1.5 along the beam and 3.5 to each side. It plays on awake, lasts 3
        // seconds and destroys itself when done.
        particles(go, 3f, playOnAwake: true, length: 1, width: 6, collision: true, destroyWhenDone: true);
        go.AddComponent<WallParticleController>();
        go.AddComponent<ProjectileMoveController>().speed = 8;
        return go;
    }

    static GameObject enemyWallAttack()
    {
        GameObject go = root("EnemyWallAttack");
        // Like the player's wall, but 5 wide, 4 seconds long and moving at 5.
        particles(go, 4f, playOnAwake: true, length: 1, width: 5, collision: true, destroyWhenDone: true);
        go.AddComponent<LaserParticleController>().isPlayer = false;
        go.AddComponent<ProjectileMoveController>().speed = 5;
        return go;
    }

    static GameObject enemyLandmine()
    {
        GameObject go = root("EnemyLandMine", "EnemyLandMine");
        // A collider without a rigidbody, so Contacts pairs it only with colliders that carry one.
        go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 1);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<EnemyLandMineCollisionDetector>();
        var blast = Ui.obj("Blast", go.transform);
        particles(blast, 0.5f, radius: 2, collision: true);
        blast.AddComponent<EnemyLandMineController>().fuseTime = 3;
        return go;
    }

    static GameObject coin()
    {
        GameObject go = root("Coin", "Coin");
        var trigger = go.AddComponent<BoxCollider>();
        // Trigger plus kinematic rigidbody: when a ready collider under another root overlaps the
        // coin, both receive OnTriggerEnter.
        trigger.isTrigger = true;
        trigger.size = new Vector3(0.6f, 0.6f, 1);
        go.AddComponent<Rigidbody>().isKinematic = true;
        Ui.obj("Sprite", go.transform).AddComponent<SpriteRenderer>().sprite = GameData.sprite("Coin");
        go.AddComponent<CoinController>();
        go.AddComponent<DestroyOnWall>().type = DestroyOnWall.ObjectType.Coin;
        return go;
    }
}
