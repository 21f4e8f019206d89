/*
 * Chooses and places enemy formations and bosses for a wave-based Unity game. setSpawnPool
 * rebuilds a pool of integer pattern ids from the score manager's completed round count.
 * spawnRandomEnemy draws one id uniformly from that pool, a switch routes the id to a spawner, and
 * the pool is rebuilt after every spawn. Spawners combine fixed screen points from the corner,
 * grouped-side and side helpers with coin flips, then instantiate a prefab from the prefab manager
 * or, for plain homers, activate an object it hands out; many also tell the movement script which
 * side the enemy enters from. Start must run before any spawn call, because it fetches the shared
 * managers and fills the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Every spawner is private and is reached only through the four public entry points:
/// spawnRandomEnemy, spawnRandomBoss, waveStarted and waveEnded.
/// </summary>
public class EnemyManager : MonoBehaviour
{   
    // Pattern Ids
    private const int WANDER_SIDE_GROUP = 10;
    /// <summary>
    /// Pattern ids only need to be distinct, because each one is a case label in spawnRandomEnemy
    /// and C# rejects duplicate labels. Grouping by tens is a convention here, and the 200-series
    /// homer ids sit outside it.
    /// </summary>
    private const int SHIELDED_WANDER_SIDE_GROUP = 11;
    
    private const int HOMER_LEVEL_ZERO_GROUP = 20;
    private const int HOMER_CROSS = 22;
    private const int HOMER_DOUBLE_GROUP = 23;
    private const int SUPER_HOMER_RANDOM_SIDE_GROUP = 25;
    private const int HOMER_SINGLE_SHOOTER = 26;
    private const int HOMER_DOUBLE_SHOOTER = 27;
    private const int HOMER_SLOW_TANK = 28;
    private const int SUPER_HOMER_DOUBLE_GROUP = 29;
    private const int HOMER_QUAD_GROUPS = 200;
    private const int HOMER_SHIELDED_SINGLE_GROUP = 201;
    private const int HOMER_SHIELDED_DOUBLE_GROUP = 202;
    private const int HOMER_SHIELDED_FOUR_CORNER = 203;
    private const int HOMER_WEAK_SHOOTER = 204;

    private const int DEAD_EYE_DOUBLE = 30;
    private const int DEAD_EYE_LANDMINE_DROP_RANDOM_SIDE = 32;
    private const int DEAD_EYE_LANDMINE_DROP_BOTH_SIDES = 33;
    private const int DEAD_EYE_QUAD = 34;
    private const int DEAD_EYE_LASER = 35;
    private const int DEAD_EYE_CORNER_AND_SIDE = 36;

    private const int LASER_RANDOM_SINGLE = 40;
    private const int LASER_DOUBLE_TOP = 41;
    private const int LASER_WINDMILL_RANDOM = 42;
    private const int LASER_SUPER_RANDOM_SINGLE = 43;
    private const int LASER_SINGLE_SPINNER = 44;
    private const int LASER_WINDMILL_SHIELDED_RANDOM = 45;

    private const int WALLER_RANDOM_CORNER = 50;
    private const int WALLER_DOUBLE_CORNER = 51;
    private const int WALLER_SENTRY_RANDOM_CORNER = 52;
    private const int WALLER_SENTRY_DOUBLE = 53;

    private const int SWOOPER_DOUBLE = 60;
    private const int SWOOPER_TRIPLE_RANDOM = 61;
    private const int SWOOPER_TRIPLE_BOTH_BOTTOM = 62;

    private const int STAR_RANDOM_CORNER = 70;
    private const int STAR_FOUR_CORNERS = 71;

    private const int SENTRY_RANDOM_SIDE = 80;
    private const int SENTRY_DOUBLE_SIDE = 81;
    private const int SENTRY_RANDOM_SIDE_SHIELDED = 82;
    private const int SENTRY_DOUBLE_SIDE_SHIELDED = 83;
    private const int SENTRY_MINI_GUNSHIP = 84;

    private const int SWOOPER_DEADEYE_COMBO = 90;
    private const int HOMER_GROUP_SWOOPER_COMBO = 91;
    private const int HOMER_GROUP_SENTRY_COMBO = 92;
    private const int HOMER_GROUP_STAR_COMBO = 93;
    private const int HOMER_GROUP_LASER_SPIN_COMBO = 94;
    private const int HOMER_GROUP_SHIELDED_LASER_SPIN_COMBO = 95;

    private const int CIRCLE_RANDOM_SIDE = 110;
    private const int CIRCLE_BOTH_SIDES = 111;

    // Bosses
    private const int GUNSHIP_BOSS = 100;
    /// <summary>
    /// Boss ids are used only in the local list inside spawnRandomBoss. setSpawnPool never adds
    /// them to patterns, so spawnRandomEnemy never draws a boss.
    /// </summary>
    private const int ASTEROID_BOSS = 101;
    private const int WINDMILL_BOSS = 102;
    private const int CIRCLE_LANDMINE_BOSS = 103;
    private const int SPACE_INVADER_BOSS = 104;
    private const int DANGER_DONUT_BOSS = 105;

    /// <summary>
    /// Set to 10 in Awake; nothing in this class reads or changes it after that.
    /// </summary>
    public int nextBossWave;
    /// <summary>
    /// Ids that spawnRandomEnemy can draw. Each id is added at most once, so every entry has the
    /// same chance. setSpawnPool rebuilds the list from scratch each time.
    /// </summary>
    List<int> patterns;
    /// <summary>
    /// These four references are null until Start fills them from ClassManager.instance.
    /// </summary>
    private PrefabManager prefabManager;
    private EnemyBulletPool enemyBulletPool;
    private WaveManager waveManager;
    private ScoreManager scoreManager;

    void Awake()
    {
        nextBossWave = 10;
        // Created in Awake so the list exists early; it stays empty until setSpawnPool fills it in
        // Start.
        patterns = new List<int>();
    }

    void Start()
    {
        // setSpawnPool below reads scoreManager, so it must stay after these assignments.
        prefabManager = ClassManager.instance.prefabManager;
        enemyBulletPool = ClassManager.instance.enemyBulletPool;
        waveManager = ClassManager.instance.waveManager;
        scoreManager = ClassManager.instance.scoreManager;
        setSpawnPool();
    }

    /// <summary>
    /// Spawns one formation drawn from the current pool, then refreshes the pool for the next call.
    /// </summary>
    public void spawnRandomEnemy() 
    {
        // The integer overload of Range excludes its upper bound, so range is a valid index from 0
        // to Count-1. With 22 entries, each pattern has a 1 in 22 chance. An empty list would make
        // patterns[0] throw; the base tier of setSpawnPool keeps the list non-empty once Start has
        // run.
        int range = UnityEngine.Random.Range(0, patterns.Count);
        switch (patterns[range])
        { 
            case WANDER_SIDE_GROUP:
                spawnWanderSideGroup();
                break;

            case HOMER_LEVEL_ZERO_GROUP:
                spawnHomerLevelZeroGroup();
                break;

            case HOMER_CROSS:
                spawnCrossHomers();
                break;

            case DEAD_EYE_DOUBLE:
                spawnTwoDeadEyes();
                break;

            case LASER_RANDOM_SINGLE:
                spawnRandomLaserEnemy();
                break;

            case WALLER_RANDOM_CORNER:
                spawnWallShooterRandomCorner();
                break;

            case SWOOPER_DOUBLE:
                spawnDoubleSwooper();
                break;

            case SWOOPER_DEADEYE_COMBO:
                spawnSwooperAndDeadEye();
                break;

            case STAR_RANDOM_CORNER:
                spawnRandomCornerStarShooter();
                break;

            case LASER_DOUBLE_TOP:
                spawnDoubleTopLasers();
                break;

            case STAR_FOUR_CORNERS:
                spawnFourCornerStarShooters();
                break;

            case HOMER_DOUBLE_GROUP:
                spawnDoubleHomerGroup();
                break;

            case WALLER_DOUBLE_CORNER:
                spawnDoubleWallShooter();
                break;

            case WALLER_SENTRY_RANDOM_CORNER:
                spawnWallSentry();
                break;

            case WALLER_SENTRY_DOUBLE:
                spawnDoubleWallSentry();
                break;

            case SWOOPER_TRIPLE_RANDOM:
                spawnRandomTripleSwooper();
                break;

            case SWOOPER_TRIPLE_BOTH_BOTTOM:
                spawnBothBottomTripleSwooper();
                break;

            case SENTRY_RANDOM_SIDE:
                spawnRandomSentryShooter();
                break;

            case SENTRY_DOUBLE_SIDE:
                spawnDoubleSentryShooter();
                break;

            case SENTRY_RANDOM_SIDE_SHIELDED:
                spawnSentryRandomShielded();
                break;

            case HOMER_GROUP_SWOOPER_COMBO:
                spawnHomerGroupAndSwooper();
                break;

            case HOMER_GROUP_SENTRY_COMBO:
                spawnHomerGroupAndSentry();
                break;

            case LASER_WINDMILL_RANDOM:
                spawnLaserWindmillRandom();
                break;

            case HOMER_GROUP_STAR_COMBO:
                spawnHomerGroupAndStar();
                break;

            case SUPER_HOMER_RANDOM_SIDE_GROUP:
                spawnSuperHomerRandomSideGroup();
                break;

            case SHIELDED_WANDER_SIDE_GROUP:
                spawnShieldedWanderSideGroup();
                break;

            case LASER_SUPER_RANDOM_SINGLE:
                spawnRandomSuperLaser();
                break;

            case CIRCLE_RANDOM_SIDE:
                spawnCircleRandomSide();
                break;

            case CIRCLE_BOTH_SIDES:
                spawnCircleBothSides();
                break;

            case HOMER_SINGLE_SHOOTER:
                spawnSingleHomerShooter();
                break;

            case HOMER_DOUBLE_SHOOTER:
                spawnDoubleHomerShooter();
                break;
            
            case HOMER_SLOW_TANK:
                spawnSlowHomerTank();
                break;
            
            case LASER_SINGLE_SPINNER:
                spawnSingleSpinner();
                break;

            case DEAD_EYE_LANDMINE_DROP_RANDOM_SIDE:
                spawnLandMineDeadEyeRandomSide();
                break;

            case DEAD_EYE_LANDMINE_DROP_BOTH_SIDES:
                spawnLandMineDeadEyeBothSides();
                break;

            case SUPER_HOMER_DOUBLE_GROUP:
                spawnDoubleSuperHomerGroup();
                break;

            case HOMER_QUAD_GROUPS:
                spawnQuadHomerGroups();
                break;

            case DEAD_EYE_QUAD:
                spawnDeadEyeQuad();
                break;

            case HOMER_GROUP_LASER_SPIN_COMBO:
                spawnHomerLaserSpinCombo();
                break;

            case DEAD_EYE_LASER:
                spawnDeadEyeLaser();
                break;

            case DEAD_EYE_CORNER_AND_SIDE:
                spawnCornerAndSideDeadEye();
                break;

            case HOMER_SHIELDED_SINGLE_GROUP:
                spawnRandomShieldedHomerGroup();
                break;

            case HOMER_SHIELDED_DOUBLE_GROUP:
                spawnDoubleShieldedHomerGroup();
                break;

            case HOMER_SHIELDED_FOUR_CORNER:
                spawnShieldedHomerFourCorner();
                break;

            case HOMER_GROUP_SHIELDED_LASER_SPIN_COMBO:
                spawnHomerShieldedLaserCombo();
                break;

            case LASER_WINDMILL_SHIELDED_RANDOM:
                spawnLaserWindmillShieldedRandom();
                break;

            case SENTRY_DOUBLE_SIDE_SHIELDED:
                spawnDoubleSentryShielded();
                break;

            case SENTRY_MINI_GUNSHIP:
                spawnMiniGunship();
                break;

            case HOMER_WEAK_SHOOTER:
                spawnSingleWeakHomerShooter();
                break;

            // Reached only for an id that has no case here. Nothing spawns, but the pool is still
            // rebuilt below.
            default:
                break;
        }

        // Rebuilding after each spawn lets a change in completedRoundCount take effect on the very
        // next draw.
        setSpawnPool();
    }

    /// <summary>
    /// Spawns one boss chosen uniformly from six, then clears the wave manager's spawning flag.
    /// </summary>
    public void spawnRandomBoss()
    {
        // Built fresh on every call and never filtered, so each boss has a 1 in 6 chance at any
        // round.
        List<int> bossPatterns = new List<int>()
        {
            GUNSHIP_BOSS,
            ASTEROID_BOSS,
            WINDMILL_BOSS,
            CIRCLE_LANDMINE_BOSS,
            SPACE_INVADER_BOSS,
            DANGER_DONUT_BOSS
        };

        int range = UnityEngine.Random.Range(0, bossPatterns.Count);
        switch (bossPatterns[range])
        { 
            case GUNSHIP_BOSS:
                spawnGunShipBoss();
                break;

            case ASTEROID_BOSS:
                spawnAsteroidBoss();
                break;

            case WINDMILL_BOSS:
                spawnWindMillBoss();
                break;

            case CIRCLE_LANDMINE_BOSS:
                spawnCircleLandMineBoss();
                break;

            case SPACE_INVADER_BOSS:
                spawnSpaceInvaderBoss();
                break;

            case DANGER_DONUT_BOSS:
                spawnDangerDonut();
                break;

            default:
                break;
        }

        // Set to false once the boss has been placed; nothing in this class sets it back to true.
        waveManager.spawning = false;
    }

    /// <summary>
    /// Called at the start of a wave. The pool is refreshed first so the opening draw already
    /// reflects the current round count.
    /// </summary>
    public void waveStarted() 
    {
        setSpawnPool();
        spawnRandomEnemy();
    }

    /// <summary>
    /// Clears the field at the end of a wave.
    /// </summary>
    public void waveEnded() 
    {
        // Removes enemies, bullets and landmines, and passes giveScore false so the cleanup awards
        // no score.
        destroyAllEnemies(true, false);
    }

    /// <summary>
    /// Removes every enemy, and optionally every enemy bullet and landmine, found by tag at the
    /// moment of the call.
    /// </summary>
    private void destroyAllEnemies(bool includeBullets, bool giveScore) 
    {
        // FindGameObjectsWithTag returns only active objects, so inactive ones are left alone.
        List<GameObject> allEnemies = GameObject.FindGameObjectsWithTag("Enemy").ToList();

        // Bullets and landmines are appended after the enemies, and only when includeBullets is
        // true.
        if(includeBullets) {
            allEnemies.AddRange(GameObject.FindGameObjectsWithTag("EnemyBullet").ToList());
            allEnemies.AddRange(GameObject.FindGameObjectsWithTag("EnemyLandMine").ToList());      
        }

        // Walks the list from the end. The null test uses Unity's overloaded equality, so entries
        // already destroyed while this loop runs are skipped.
        for (int i = allEnemies.Count - 1; i > -1; i--)
        {
            if (allEnemies[i] != null)
            {
                if (allEnemies[i].gameObject.CompareTag("Enemy"))
                {
                    // Every Enemy-tagged object must carry a BulletTaker; if it does not,
                    // GetComponent returns null and the call throws. giveScore is passed straight
                    // through, along with a fixed false flag and KilledBy.Unknown.
                    allEnemies[i].GetComponent<BulletTaker>().kill(giveScore, false, KilledBy.Unknown);
                }
                else if (allEnemies[i].gameObject.CompareTag("EnemyBullet"))
                {
                    var obj = allEnemies[i];
                    // Bullets are handed back to the bullet pool instead of being destroyed.
                    enemyBulletPool.returnBullet(obj);
                }
                else if (allEnemies[i].gameObject.CompareTag("EnemyLandMine"))
                {
                    // Landmines are destroyed outright; Unity carries out Destroy at the end of
                    // the frame.
                    Destroy(allEnemies[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds patterns from the base tier plus every tier unlocked by completedRoundCount,
    /// applying each tier's removals after its additions.
    /// </summary>
    private void setSpawnPool()
    {
        // Clearing first means repeated calls never duplicate an id.
        patterns.Clear();

        // Base tier, always present: 7 ids.
        patterns.AddRange(new List<int>() {
            HOMER_LEVEL_ZERO_GROUP,
            DEAD_EYE_DOUBLE,
            LASER_RANDOM_SINGLE,
            SWOOPER_DOUBLE,
            SWOOPER_DEADEYE_COMBO,
            DEAD_EYE_LASER,
            HOMER_WEAK_SHOOTER
        });

        // The thresholds use strict comparison, so this tier joins at completedRoundCount 3,
        // giving 22 ids (7 + 15).
        if (scoreManager.completedRoundCount > 2)
        {
            patterns.AddRange(new List<int>()
            {
                HOMER_DOUBLE_GROUP,
                HOMER_CROSS,
                SENTRY_RANDOM_SIDE,
                WANDER_SIDE_GROUP,
                LASER_DOUBLE_TOP,
                SWOOPER_TRIPLE_RANDOM,
                STAR_RANDOM_CORNER,
                LASER_WINDMILL_RANDOM,
                HOMER_GROUP_STAR_COMBO,
                HOMER_DOUBLE_SHOOTER,
                LASER_SINGLE_SPINNER,
                WALLER_RANDOM_CORNER,
                CIRCLE_RANDOM_SIDE,
                DEAD_EYE_CORNER_AND_SIDE,
                SENTRY_MINI_GUNSHIP
            });
        }

        // From round count 5: adds 18 ids and removes 2, giving 38. The removals run after the
        // earlier AddRange calls, so a later tier can drop ids added by an earlier one.
        if (scoreManager.completedRoundCount > 4)
        {
            patterns.AddRange(new List<int>()
            {
                WALLER_DOUBLE_CORNER,
                STAR_FOUR_CORNERS,
                SENTRY_DOUBLE_SIDE,
                SWOOPER_TRIPLE_BOTH_BOTTOM,
                HOMER_GROUP_SWOOPER_COMBO,
                HOMER_GROUP_SENTRY_COMBO,
                SUPER_HOMER_RANDOM_SIDE_GROUP,
                SHIELDED_WANDER_SIDE_GROUP,
                LASER_SUPER_RANDOM_SINGLE,
                HOMER_SLOW_TANK,
                CIRCLE_BOTH_SIDES,
                DEAD_EYE_LANDMINE_DROP_RANDOM_SIDE,
                HOMER_GROUP_LASER_SPIN_COMBO,
                HOMER_SHIELDED_SINGLE_GROUP,
                HOMER_SHIELDED_FOUR_CORNER,
                WALLER_SENTRY_RANDOM_CORNER,
                WALLER_SENTRY_DOUBLE,
                HOMER_SINGLE_SHOOTER
            });

            // List.Remove drops only the first match. That is enough here, because each id is
            // added once.
            patterns.Remove(LASER_RANDOM_SINGLE);
            patterns.Remove(CIRCLE_RANDOM_SIDE);
        }


        // From round count 8: 38 + 5 - 1 = 42 ids.
        if (scoreManager.completedRoundCount > 7)
        {
            patterns.AddRange(new List<int>()
            {
                SUPER_HOMER_DOUBLE_GROUP,
                DEAD_EYE_QUAD,
                HOMER_GROUP_SHIELDED_LASER_SPIN_COMBO,
                LASER_WINDMILL_SHIELDED_RANDOM,
                SENTRY_RANDOM_SIDE_SHIELDED
            });

            patterns.Remove(LASER_SINGLE_SPINNER);
        }


        // From round count 10: 42 + 4 - 1 = 45 ids, so each pattern then has a 1 in 45 chance.
        if (scoreManager.completedRoundCount > 9)
        {
            patterns.AddRange(new List<int>()
            {
                DEAD_EYE_LANDMINE_DROP_BOTH_SIDES,
                HOMER_QUAD_GROUPS,
                HOMER_SHIELDED_DOUBLE_GROUP,
                SENTRY_DOUBLE_SIDE_SHIELDED
            });

            // Takes out the single shielded homer group that joined at round count 5, while the
            // double shielded group comes in above.
            patterns.Remove(HOMER_SHIELDED_SINGLE_GROUP);
        }
    }

    private void spawnHomerShieldedLaserCombo()
    {
        // The homer group and the spinner always start on opposite sides: a left group with a
        // bottom-right spinner, or a right group with a top-left spinner.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnShieldedHomerGroupLeftSide();
            spawnBotRightSpinner();
        }
        else
        {
            spawnShieldedHomerGroupRightSide();
            spawnTopLeftSpinner();
        }
    }

    /// <summary>
    /// Places one stationary laser dead eye on a random side, with its beam aimed by the half of
    /// the screen it starts in.
    /// </summary>
    private void spawnDeadEyeLaser()
    {
        Vector3 position;
        Side spawnSide;
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            // y comes from the integer overload of Range, so it is always a whole number.
            position = new Vector3(-16f, UnityEngine.Random.Range(8, -8), 0);
            spawnSide = Side.Left;
        }
        else
        {
            position = new Vector3(16f, UnityEngine.Random.Range(8, -8), 0);
            spawnSide = Side.Right;
        }

        Vector3 laserDirection;
        // The beam points toward the vertical middle. For example, y = 5 gives down, y = -3 gives
        // up, and y = 0 counts as the top half and gives down.
        if (position.y >= 0)
        {
            laserDirection = Vector3.down;
        }
        else
        {
            laserDirection = Vector3.up;
        }

        StationaryLaser laser = Instantiate(prefabManager.laserDeadEye, position, Quaternion.identity).GetComponent<StationaryLaser>();
        // Both the laser and its FlyByMovement get the same side, so the two scripts agree on the
        // entry edge.
        laser.setLaserFacingDirection(laserDirection, spawnSide);
        laser.gameObject.GetComponent<FlyByMovement>().setStartingSide(spawnSide);
    }

    private void spawnShieldedHomerFourCorner()
    {
        // These are the same four points the corner helpers return: x = ±16, y = ±8.
        spawnShieldedHomerSpecificPosition(new Vector3(16f, 8f, 0f));
        spawnShieldedHomerSpecificPosition(new Vector3(-16f, 8f, 0f));

        spawnShieldedHomerSpecificPosition(new Vector3(16f, -8f, 0f));
        spawnShieldedHomerSpecificPosition(new Vector3(-16f, -8f, 0f));
    }

    /// <summary>
    /// Spawns one shielded cluster of four, on the left or right with equal chance.
    /// </summary>
    private void spawnRandomShieldedHomerGroup()
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnShieldedHomerGroupLeftSide();
        }
        else
        {
            spawnShieldedHomerGroupRightSide();
        }
    }

    /// <summary>
    /// Spawns eight shielded homers: one cluster on each side.
    /// </summary>
    private void spawnDoubleShieldedHomerGroup()
    {
        spawnShieldedHomerGroupLeftSide();
        spawnShieldedHomerGroupRightSide();
    }

    private void spawnShieldedHomerGroupLeftSide()
    {
        foreach (var spawnPos in getFourGroupedLeftSide())
        {
            spawnShieldedHomerSpecificPosition(spawnPos);
        }
    }

    private void spawnShieldedHomerGroupRightSide()
    {
        foreach (var spawnPos in getFourGroupedRightSide())
        {
            spawnShieldedHomerSpecificPosition(spawnPos);
        }
    }

    /// <summary>
    /// Shielded homers are instantiated fresh, unlike plain homers, which come from
    /// prefabManager.getHomer.
    /// </summary>
    private void spawnShieldedHomerSpecificPosition(Vector3 position)
    {
        Instantiate(prefabManager.shieldedHomer, position, Quaternion.identity);
    }

    private void spawnCornerAndSideDeadEye()
    {
        // One dead eye on a random side plus one diagonal dead eye in a random corner. The two
        // rolls are independent, so both can land on the same side.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnLeftDeadEye();
        }
        else
        {
            spawnRightDeadEye();
        }

        spawnCornerDeadEye();
    }

    private void spawnCornerDeadEye()
    {
        // The numbering here runs clockwise from top left: 0 TL, 1 TR, 2 BR, 3 BL. The number is
        // passed to setStartingCorner, so it must match what DiagonalFlyBy expects. It differs
        // from the order in getRandomCornerPosition, so the two helpers are not interchangeable.
        int cornerNumber = UnityEngine.Random.Range(0, 4);
        // The zero default is replaced in every case, because Range(0, 4) yields only 0 to 3.
        Vector3 cornerPosition = Vector3.zero;

        switch (cornerNumber)
        {
            case 0:
                cornerPosition = getTopLeftPosition();
                break;
            case 1:
                cornerPosition = getTopRightPosition();
                break;
            case 2:
                cornerPosition = getBottomRightPosition();
                break;
            case 3:
                cornerPosition = getBottomLeftPosition();
                break;
        }

        Instantiate(prefabManager.diagonalDeadEye, cornerPosition, Quaternion.identity).GetComponent<DiagonalFlyBy>().setStartingCorner(cornerNumber);
    }

    /// <summary>
    /// Two landmine dead eyes, one per side, each at its own random height.
    /// </summary>
    private void spawnLandMineDeadEyeBothSides()
    {
        spawnLandMineDeadEyeLeftSide();
        spawnLandMineDeadEyeRightSide();
    }

    private void spawnLandMineDeadEyeRandomSide()
    {
        if(UnityEngine.Random.Range(0,2) == 0)
        {
            spawnLandMineDeadEyeLeftSide();
        } 
        else
        {
            spawnLandMineDeadEyeRightSide();
        }
    }

    private void spawnDeadEyeQuad()
    {
        // Two dead eyes per side. Each rolls its own whole-number y, so the two on one side can
        // share a height.
        spawnLeftDeadEye();
        spawnLeftDeadEye();
        
        spawnRightDeadEye();
        spawnRightDeadEye();
    }

    private void spawnLandMineDeadEyeLeftSide()
    {
        // The float overload of Range includes both ends, so y lies in [-8, 8]. x = -18 puts the
        // spawn two units beyond the corner points at x = ±16.
        float yPos = UnityEngine.Random.Range(-8f, 8f);
        Vector3 leftSpawnPos = new Vector3(-18f, yPos, 0);
        GameObject obj = Instantiate(prefabManager.landMineDeadEye, leftSpawnPos, Quaternion.identity);
        // Tells the fly-by which edge it entered from; the right-side twin below passes
        // Side.Right.
        obj.GetComponent<FlyByMovement>().setStartingSide(Side.Left);
    }

    private void spawnLandMineDeadEyeRightSide()
    {
        float yPos = UnityEngine.Random.Range(-8f, 8f);
        Vector3 rightSpawnPos = new Vector3(18f, yPos, 0);
        GameObject obj = Instantiate(prefabManager.landMineDeadEye, rightSpawnPos, Quaternion.identity);
        obj.GetComponent<FlyByMovement>().setStartingSide(Side.Right);
    }

    private void spawnSingleSpinner() 
    {
        // Spinners come in only two fixed variants, top-left and bottom-right, each with a 1 in 2
        // chance.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnTopLeftSpinner();
        }
        else 
        {
            spawnBotRightSpinner();
        }
    }

    private void spawnTopLeftSpinner()
    {
        Instantiate(prefabManager.topLeftSpinner, getTopLeftPosition(), Quaternion.identity);
    }

    private void spawnBotRightSpinner()
    {
        Instantiate(prefabManager.botRightSpinner, getBottomRightPosition(), Quaternion.identity);
    }

    private void spawnCircleRandomSide()
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnCircleLeftSide();
        }
        else
        {
            spawnCircleRightSide();
        }
    }

    private void spawnCircleBothSides()
    {
        spawnCircleLeftSide();
        spawnCircleRightSide();
    }

    private void spawnCircleLeftSide()
    {
        // Circle enemies enter on the vertical centre line, 18 units out, and are told their entry
        // side.
        Vector3 leftSpawnPos = new Vector3(-18f, 0, 0);
        GameObject obj = Instantiate(prefabManager.circleEnemy, leftSpawnPos, Quaternion.identity);
        obj.GetComponent<EnemyCircleMovement>().setEnterSide(Side.Left);
    }

    private void spawnCircleRightSide()
    {
        Vector3 rightSpawnPos = new Vector3(18f, 0, 0);
        GameObject obj = Instantiate(prefabManager.circleEnemy, rightSpawnPos, Quaternion.identity);
        obj.GetComponent<EnemyCircleMovement>().setEnterSide(Side.Right);
    }

    private void spawnSingleHomerShooter()
    {
        // Any of the four corners, each with a 1 in 4 chance.
        var randomSpawnPoint = getRandomCornerPosition();
        Instantiate(prefabManager.homerShooter, randomSpawnPoint, Quaternion.identity);
    }

    private void spawnDoubleHomerShooter()
    {
        var randomSpawnPoint = getRandomCornerPosition();
        // For example, a top-left roll gives bottom-right, so the two shooters always sit
        // diagonally apart.
        var oppositeCorner = getOppositeCornerPosition(randomSpawnPoint);

        Instantiate(prefabManager.homerShooter, randomSpawnPoint, Quaternion.identity);
        Instantiate(prefabManager.homerShooter, oppositeCorner, Quaternion.identity);
    }

    private void spawnSlowHomerTank()
    {
        var randomSpawnPoint = getRandomCornerPosition();
        Instantiate(prefabManager.slowTankHomer, randomSpawnPoint, Quaternion.identity);
    }

    private void spawnLaserWindmillRandom()
    {
        // Windmill lasers, plain or shielded, are placed at one random corner and get no side
        // information.
        var randomSpawnPoint = getRandomCornerPosition();
        Instantiate(prefabManager.windmillLaser, randomSpawnPoint, Quaternion.identity);
    }

    private void spawnLaserWindmillShieldedRandom()
    {
        var randomSpawnPoint = getRandomCornerPosition();
        Instantiate(prefabManager.shieldedWindmill, randomSpawnPoint, Quaternion.identity);
    }

    private void spawnHomerGroupAndStar()
    {
        // The star shooter appears at x = 18 or x = -18, on the side opposite the homer group.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnHomerGroupLeftSide();
            spawnStarShooterInPosition(new Vector3(18, 0, 0));
        }
        else
        {
            spawnHomerGroupRightSide();
            spawnStarShooterInPosition(new Vector3(-18, 0, 0));
        }
    }

    private void spawnHomerGroupAndSentry()
    {
        // The sentry goes on the side opposite the homer group, at a random point along that edge.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnHomerGroupLeftSide();
            spawnSentryBySide(Side.Right);
        }
        else
        {
            spawnHomerGroupRightSide();
            spawnSentryBySide(Side.Left);
        }
    }

    private void spawnRandomSentryShooter()
    {
        // Each of the four sides has a 1 in 4 chance; the default branch cannot be reached.
        int range = UnityEngine.Random.Range(0, 4);

        switch (range)
        {
            case 0:
                spawnSentryBySide(Side.Top);
                break;
            case 1:
                spawnSentryBySide(Side.Bottom);
                break;
            case 2:
                spawnSentryBySide(Side.Left);
                break;
            case 3:
                spawnSentryBySide(Side.Right);
                break;
            default:
                break;
        }
    }

    private void spawnDoubleSentryShielded()
    {
        // The first shielded sentry takes a random side and a random point along it; the switch
        // below puts the second on the opposite side.
        SideInfo randomSideOne = getRandomSideRandomized();
        Instantiate(prefabManager.shieldedSentry, randomSideOne.position, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(randomSideOne.side);
        switch (randomSideOne.side)
        {
            case Side.Top:
                // The opposite placement uses its own ranges: x in [-16, 16] at y = ±11 for top
                // and bottom, and y in [-8, 8] at x = ±18 for left and right. The first sentry
                // instead sits on y = ±8 or x = ±16.
                var bottomPosition = new Vector3(UnityEngine.Random.Range(-16f, 16f), -11f, 0);
                Instantiate(prefabManager.shieldedSentry, bottomPosition, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Bottom);
                break;
            case Side.Bottom:
                var topPosition = new Vector3(UnityEngine.Random.Range(-16f, 16f), 11f, 0);
                Instantiate(prefabManager.shieldedSentry, topPosition, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Top);
                break;
            case Side.Left:
                // The two-argument Vector3 constructor leaves z at 0, matching the three-argument
                // forms elsewhere.
                var rightPosition = new Vector3(18f, UnityEngine.Random.Range(-8f, 8f));
                Instantiate(prefabManager.shieldedSentry, rightPosition, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Right);
                break;
            case Side.Right:
                var leftPosition = new Vector3(-18f, UnityEngine.Random.Range(-8f, 8f));
                Instantiate(prefabManager.shieldedSentry, leftPosition, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Left);
                break;
            default:
                break;
        }
    }

    private void spawnMiniGunship()
    {
        // Uses the fixed edge midpoints from getRandomSide, not the randomized variant.
        SideInfo mainSide = getRandomSide();
        Instantiate(prefabManager.miniGunship, mainSide.position, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(mainSide.side);
    }

    private void spawnSingleWeakHomerShooter()
    {
        var randomSpawnPoint = getRandomCornerPosition();
        Instantiate(prefabManager.weakHomerShooter, randomSpawnPoint, Quaternion.identity);
    }

    /// <summary>
    /// Single shielded sentry at a random side, spread along that edge by getRandomSideRandomized.
    /// </summary>
    private void spawnSentryRandomShielded()
    {
        SideInfo randomSide = getRandomSideRandomized();
        Instantiate(prefabManager.shieldedSentry, randomSide.position, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(randomSide.side);
    }

    private void spawnSentryBySide(Side side)
    {
        // Any Side value other than the four handled cases leaves the position at the origin.
        Vector3 specificPosition = new Vector3();
        switch (side)
        {
            case Side.Top:
                // Top and bottom spawn at y = ±11 with x in [-16, 16]; left and right spawn at x =
                // ±18 with y in [-8, 8].
                specificPosition = new Vector3(UnityEngine.Random.Range(-16f, 16f), 11f, 0);
                break;
            case Side.Bottom:
                specificPosition = new Vector3(UnityEngine.Random.Range(-16f, 16f), -11f, 0);
                break;
            case Side.Left:
                specificPosition = new Vector3(-18f, UnityEngine.Random.Range(-8f, 8f), 0);
                break;
            case Side.Right:
                specificPosition = new Vector3(18f, UnityEngine.Random.Range(-8f, 8f), 0);
                break;
        }

        Instantiate(prefabManager.sentryShooter, specificPosition, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(side);
    }

    private void spawnDoubleSentryShooter()
    {
        // rand is used twice: the first switch places a sentry on side rand, and the second places
        // another on the opposite side. For example, rand = 2 puts one at x = -18 marked Left and
        // one at x = 18 marked Right.
        var rand = UnityEngine.Random.Range(0, 4);
        Vector3 specificPosition = new Vector3();
        // The initial Top is overwritten in every case of the switch below.
        Side spawnSide = Side.Top;
        switch (rand)
        {
            case 0:
                spawnSide = Side.Top;
                specificPosition = new Vector3(UnityEngine.Random.Range(-16f, 16f), 11f, 0);
                break;
            case 1:
                spawnSide = Side.Bottom;
                specificPosition = new Vector3(UnityEngine.Random.Range(-16f, 16f), -11f, 0);
                break;
            case 2:
                spawnSide = Side.Left;
                specificPosition = new Vector3(-18f, UnityEngine.Random.Range(-8f, 8f), 0);
                break;
            case 3:
                spawnSide = Side.Right;
                specificPosition = new Vector3(18f, UnityEngine.Random.Range(-8f, 8f), 0);
                break;
        }

        Instantiate(prefabManager.sentryShooter, specificPosition, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(spawnSide);

        // Must switch on the same rand as above, or the pair would no longer face each other.
        switch (rand)
        {
            case 0:
                var bottomPosition = new Vector3(UnityEngine.Random.Range(-16f, 16f), -11f, 0);
                Instantiate(prefabManager.sentryShooter, bottomPosition, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Bottom);
                break;
            case 1:
                var topPosition = new Vector3(UnityEngine.Random.Range(-16f, 16f), 11f, 0);
                Instantiate(prefabManager.sentryShooter, topPosition, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Top);
                break;
            case 2:
                var rightPosition = new Vector3(18f, UnityEngine.Random.Range(-8f, 8f));
                Instantiate(prefabManager.sentryShooter, rightPosition, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Right);
                break;
            case 3:
                var leftPosition = new Vector3(-18f, UnityEngine.Random.Range(-8f, 8f));
                Instantiate(prefabManager.sentryShooter, leftPosition, Quaternion.identity).GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Left);
                break;
        }
    }

    private void spawnHomerGroupAndSwooper()
    {
        // The swooper comes from the bottom corner opposite the homer group.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnHomerGroupLeftSide();
            spawnBotRightSwooper();
        }
        else
        {
            spawnHomerGroupRightSide();
            spawnBotLeftSwooper();
        }
    }

    private void spawnGunShipBoss()
    {
        Vector3 bossPosition;
        Side side;
        // The gunship and asteroid bosses start on the centre line at x = ±18.5, and their
        // controller receives the matching Side.
        if (UnityEngine.Random.Range(0, 2) == 0)
        { 
            bossPosition = new Vector3(18.5f, 0, 0);
            side = Side.Right;
        } else
        {
            bossPosition = new Vector3(-18.5f, 0, 0);
            side = Side.Left;
        }

        Instantiate(prefabManager.gunShipBoss, bossPosition, Quaternion.identity).GetComponent<GunShipBossController>().setSpawnSide(side);
    }

    private void spawnAsteroidBoss()
    {
        Vector3 bossPosition;
        Side side;
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            bossPosition = new Vector3(18.5f, 0, 0);
            side = Side.Right;
        }
        else
        {
            bossPosition = new Vector3(-18.5f, 0, 0);
            side = Side.Left;
        }

        Instantiate(prefabManager.asteroidBoss, bossPosition, Quaternion.identity).GetComponent<AsteroidBossController>().setSpawnSide(side);
    }

    private void spawnWindMillBoss()
    {
        // The windmill boss uses any of the four corner points and gets no side information.
        Vector3 randomCornerPosition = getRandomCornerPosition();
        Instantiate(prefabManager.windMillBoss, randomCornerPosition, Quaternion.identity);
    }

    private void spawnCircleLandMineBoss()
    {
        Side side;
        Vector3 bossPosition;

        // The circle landmine boss enters at x = ±18 on the centre line, and its movement script
        // is told the entry side.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            side = Side.Left;
            bossPosition = new Vector3(-18, 0, 0);
        }
        else
        {
            side = Side.Right;
            bossPosition = new Vector3(18, 0, 0);
        }

        Instantiate(prefabManager.circleLandmineBoss, bossPosition, Quaternion.identity).GetComponent<EnemyCircleMovement>().setEnterSide(side);
    }

    private void spawnSpaceInvaderBoss()
    {
        // Always the top-left corner point, with no side passed and no random roll.
        Instantiate(prefabManager.spaceInvaderBoss, new Vector3(-16, 8, 0), Quaternion.identity);
    }

    private void spawnDangerDonut()
    {
        Vector3 bossPosition;

        // The donut starts at x = -16 or x = 16 on the centre line, with no side passed to it.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            bossPosition = new Vector3(-16, 0, 0);
        } 
        else
        {
            bossPosition = new Vector3(16, 0, 0);
        } 

        Instantiate(prefabManager.dangerDonutBoss, bossPosition, Quaternion.identity);
    }

    private void spawnWanderSideGroup()
    {
        int leftOrRight = UnityEngine.Random.Range(0, 2); // 0 = left, 1 = right
        // Filled with one four-point cluster; each point gets a plain wanderer.
        List<Vector3> wanderPositions = new List<Vector3>();
        if (leftOrRight == 0)
        {
            wanderPositions.AddRange(getFourGroupedLeftSide());
        }
        else
        {
            wanderPositions.AddRange(getFourGroupedRightSide());
        }

        for (int i = 0; i < wanderPositions.Count; i++) 
        {
            spawnRandomWanderInPosition(wanderPositions[i]);
        }
    }

    private void spawnShieldedWanderSideGroup()
    {
        int leftOrRight = UnityEngine.Random.Range(0, 2); // 0 = left, 1 = right
        // Same layout as spawnWanderSideGroup, but each point gets a shielded wanderer.
        List<Vector3> wanderPositions = new List<Vector3>();
        if (leftOrRight == 0)
        {
            wanderPositions.AddRange(getFourGroupedLeftSide());
        }
        else
        {
            wanderPositions.AddRange(getFourGroupedRightSide());
        }

        for (int i = 0; i < wanderPositions.Count; i++)
        {
            spawnShieldedWanderInPosition(wanderPositions[i]);
        }
    }

    /// <summary>
    /// Either side with a 1 in 2 chance; used by spawnHomerLevelZeroGroup.
    /// </summary>
    private void spawnHomerGroupRandomSide()
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnHomerGroupLeftSide();
        }
        else
        {
            spawnHomerGroupRightSide();
        }
    }

    private void spawnHomerGroupLeftSide()
    {
        // Four plain homers in the left diamond cluster, each taken from the homer supply by
        // spawnHomerAtSpecificPosition.
        List<Vector3> spawnPos = getFourGroupedLeftSide();

        for (int i = 0; i < spawnPos.Count; i++)
        {
            spawnHomerAtSpecificPosition(spawnPos[i]);
        }
    }

    private void spawnHomerGroupRightSide()
    {
        List<Vector3> spawnPos = getFourGroupedRightSide();

        for (int i = 0; i < spawnPos.Count; i++)
        {
            spawnHomerAtSpecificPosition(spawnPos[i]);
        }
    }

    private void spawnDoubleHomerGroup()
    {
        // Eight homers: the left cluster followed by the right cluster.
        List<Vector3> doublePositions = new List<Vector3>();
        doublePositions.AddRange(getFourGroupedLeftSide());
        doublePositions.AddRange(getFourGroupedRightSide());
        for (int i = 0; i < doublePositions.Count; i++)
        {
            spawnHomerAtSpecificPosition(doublePositions[i]);
        }
    }

    private void spawnQuadHomerGroups()
    {
        // Sixteen homers in four clusters, above and below centre on each side. No position
        // repeats across the four lists.
        List<Vector3> pos = new List<Vector3>();
        pos.AddRange(getFourGroupedLeftDown());
        pos.AddRange(getFourGroupedLeftUp());
        pos.AddRange(getFourGroupedRightDown());
        pos.AddRange(getFourGroupedRightUp());

        for (int i = 0; i < pos.Count; i++)
        {
            spawnHomerAtSpecificPosition(pos[i]);
        }
    }

    private void spawnSuperHomerRandomSideGroup()
    {
        // Super homer cluster on one side, right or left with equal chance.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnSuperHomerGroupRightSide();
        }
        else
        {
            spawnSuperHomerGroupLeftSide();
        }
    }

    private void spawnDoubleSuperHomerGroup()
    {
        // Eight super homers, one cluster of four per side.
        spawnSuperHomerGroupLeftSide();
        spawnSuperHomerGroupRightSide();
    }

    private void spawnSuperHomerGroupRightSide()
    {
        List<Vector3> spawnPos = getFourGroupedRightSide();

        for (int i = 0; i < spawnPos.Count; i++)
        {
            spawnSuperHomerAtSpecificPosition(spawnPos[i]);
        }
    }

    private void spawnSuperHomerGroupLeftSide()
    {
        List<Vector3> spawnPos = getFourGroupedLeftSide();

        for (int i = 0; i < spawnPos.Count; i++)
        {
            spawnSuperHomerAtSpecificPosition(spawnPos[i]);
        }
    }

    private void spawnRandomTripleSwooper()
    {
        // Rolls one of the two triple swoopers (0 or 1).
        int range = UnityEngine.Random.Range(0, 2);

        switch (range)
        {
            case 0:
                spawnTripleBotLeftSwooper();
                break;

            case 1:
                spawnTripleBotRightSwooper();
                break;
        }

    }

    private void spawnHomerLaserSpinCombo()
    {
        // The spinner and homer group start on opposite sides: a top-left spinner with the right
        // group, or a bottom-right spinner with the left group.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnTopLeftSpinner();
            spawnHomerGroupRightSide();
        }
        else
        {
            spawnBotRightSpinner();
            spawnHomerGroupLeftSide();
        }
    }

    private void spawnTripleBotLeftSwooper()
    {
        // Placed at the world origin rather than at a screen edge, as is the bottom-right variant
        // below.
        Vector3 spawnPosition = new Vector3(0, 0, 0);
        Instantiate(prefabManager.tripleBotLeftSwooper, spawnPosition, Quaternion.identity);
    }

    private void spawnTripleBotRightSwooper()
    {
        Vector3 spawnPosition = new Vector3(0, 0, 0);
        Instantiate(prefabManager.tripleBotRightSwooper, spawnPosition, Quaternion.identity);
    }

    private void spawnBothBottomTripleSwooper()
    {
        // Both triple swooper prefabs at once, each at the origin.
        spawnTripleBotLeftSwooper();
        spawnTripleBotRightSwooper();
    }

    private void spawnSwooperAndDeadEye()
    {
        // The outer coin picks the side and the inner coin picks the top or bottom corner for the
        // swooper; the dead eye goes on the other side. Each of the four combinations has a 1 in 4
        // chance.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                spawnTopLeftSwooper();
            }
            else
            {
                spawnBotLeftSwooper();
            }
            spawnRightDeadEye();
        }
        else
        { 
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                spawnTopRightSwooper();
            }
            else
            {
                spawnBotRightSwooper();
            }
            spawnLeftDeadEye();
        }
    }

    private void spawnDoubleSwooper()
    {
        // The two swoopers always start in diagonally opposite corners.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnTopLeftSwooper();
            spawnBotRightSwooper();
        }
        else
        { 
            spawnBotLeftSwooper();
            spawnTopRightSwooper();
        }
    }

    private void spawnDoubleTopLasers()
    {
        // Both plain laser enemies together, from the top-left and top-right points.
        spawnLeftLaser();
        spawnRightLaser();
    }

    private void spawnHomerLevelZeroGroup() 
    {
        // Half the time a four-homer cluster on one side (1 in 4 per side); otherwise one homer at
        // each corner.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnHomerGroupRandomSide();
        }
        else 
        {
            spawnFourCornerHomers();
        }
    }

    private void spawnFourCornerHomers() 
    {
        spawnHomerAtSpecificPosition(new Vector3(16f, 8f, 0f));
        spawnHomerAtSpecificPosition(new Vector3(-16f, 8f, 0f));

        spawnHomerAtSpecificPosition(new Vector3(16f, -8f, 0f));
        spawnHomerAtSpecificPosition(new Vector3(-16f, -8f, 0f));
    }

    private void spawnCrossHomers() 
    {
        // Cross layout: top and bottom at y = ±10 on the centre line, left and right at x = ±16.
        spawnHomerAtSpecificPosition(new Vector3(0f, 10f, 0f));
        spawnHomerAtSpecificPosition(new Vector3(0f, -10f, 0f));

        spawnHomerAtSpecificPosition(new Vector3(16f, 0f, 0f));
        spawnHomerAtSpecificPosition(new Vector3(-16f, 0f, 0f));
    }

    private void spawnRandomLaserEnemy()
    {
        int range = UnityEngine.Random.Range(0, 2);
        switch (range)
        {
            case 0:
                spawnLeftLaser();
                break;

            case 1:
                spawnRightLaser();
                break;
        }
    }

    private void spawnRandomSuperLaser()
    {
        // Left or right super laser with equal chance; see the spawners below for their positions.
        int range = UnityEngine.Random.Range(0, 2);
        switch (range)
        {
            case 0:
                spawnLeftSuperLaser();
                break;

            case 1:
                spawnRightSuperLaser();
                break;
        }
    }

    private void spawnRandomCornerStarShooter()
    {
        spawnStarShooterInPosition(getRandomCornerPosition());
    }

    private void spawnFourCornerStarShooters()
    {
        // One star shooter at every corner point.
        spawnStarShooterInPosition(getBottomLeftPosition());
        spawnStarShooterInPosition(getBottomRightPosition());
        spawnStarShooterInPosition(getTopLeftPosition());
        spawnStarShooterInPosition(getTopRightPosition());
    }

    private void spawnTwoDeadEyes()
    {
        // Half the time one dead eye on each side; otherwise both on the same side, 1 in 4 per
        // side.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            spawnLeftDeadEye();
            spawnRightDeadEye();
        }
        else 
        {
            spawnDeadEyeSameSide();
        }
    }

    private void spawnDeadEyeSameSide()
    {
        if(UnityEngine.Random.Range(0,2) == 0)
        {
            spawnLeftDeadEye();
            spawnLeftDeadEye();
        } 
        else
        {
            spawnRightDeadEye();
            spawnRightDeadEye();
        }
    }

    //Corner Positions

    private Vector3 getRandomCornerPosition()
    {
        // The order here is 0 BR, 1 BL, 2 TL, 3 TR. The default branch cannot be reached, because
        // Range(0, 4) returns 0 to 3.
        var rand = UnityEngine.Random.Range(0, 4);

        switch (rand)
        {
            case 0:
                return getBottomRightPosition();

            case 1:
                return getBottomLeftPosition();

            case 2:
                return getTopLeftPosition();

            case 3:
                return getTopRightPosition();

            default:
                throw new System.Exception("Out of bounds");
        }
    }

    private Vector3 getOppositeCornerPosition(Vector3 corner)
    {
        // Unity's Vector3 == compares with a small tolerance. Any input that is not top-left,
        // top-right or bottom-right falls through to top-right; that covers bottom-left, but also
        // any point that is not a corner.
        if (corner == getTopLeftPosition())
        {
            return getBottomRightPosition();
        }
        else if (corner == getTopRightPosition())
        {
            return getBottomLeftPosition();
        }
        else if (corner == getBottomRightPosition())
        {
            return getTopLeftPosition();
        }
        else
        {
            return getTopRightPosition();
        }
    }

    private Vector3 getTopLeftPosition()
    {
        // Corner points sit at x = ±16, y = ±8. Many spawners share them, so changing one moves
        // every formation that uses that corner.
        return new Vector3(-16f, 8f, 0f);
    }

    private Vector3 getTopRightPosition()
    {
        return new Vector3(16f, 8f, 0f);
    }

    private Vector3 getBottomLeftPosition()
    {
        return new Vector3(-16f, -8f, 0f);
    }

    private Vector3 getBottomRightPosition()
    {
        return new Vector3(16f, -8f, 0f);
    }

    //Grouped Side Positions
    private List<Vector3> getFourGroupedRightSide()
    {
        // A diamond around (16.5, 0): two points on the centre line one unit apart, plus one above
        // and one below. A new list is returned on every call, so callers may append to it.
        List<Vector3> pos = new List<Vector3>();
        pos.Add(new Vector3(16f, 0f, 0f));
        pos.Add(new Vector3(17f, 0f, 0f));
        pos.Add(new Vector3(16.5f, 1f, 0f));
        pos.Add(new Vector3(16.5f, -1f, 0f));
        return pos;
    }

    private List<Vector3> getFourGroupedLeftSide()
    {
        // Mirror of the right-side cluster, around (-16.5, 0).
        List<Vector3> pos = new List<Vector3>();
        pos.Add(new Vector3(-16f, 0f, 0f));
        pos.Add(new Vector3(-17f, 0f, 0f));
        pos.Add(new Vector3(-16.5f, 1f, 0f));
        pos.Add(new Vector3(-16.5f, -1f, 0f));
        return pos;
    }

    private List<Vector3> getFourGroupedLeftUp()
    {
        List<Vector3> pos = new List<Vector3>();
        // Three points on y = 2 and one at y = 1, just above centre; getFourGroupedRightUp mirrors
        // it.
        pos.Add(new Vector3(-16f, 2f, 0f));
        pos.Add(new Vector3(-17f, 2f, 0f));
        pos.Add(new Vector3(-16.5f, 2f, 0f));
        pos.Add(new Vector3(-16.5f, 1f, 0f));
        return pos;
    }

    private List<Vector3> getFourGroupedLeftDown()
    {
        List<Vector3> pos = new List<Vector3>();
        // The down cluster is not a mirror of the up cluster: it spans y from -1 to -3.
        pos.Add(new Vector3(-16f, -2f, 0f));
        pos.Add(new Vector3(-17f, -2f, 0f));
        pos.Add(new Vector3(-16.5f, -1f, 0f));
        pos.Add(new Vector3(-16.5f, -3f, 0f));
        return pos;
    }

    private List<Vector3> getFourGroupedRightUp()
    {
        List<Vector3> pos = new List<Vector3>();
        pos.Add(new Vector3(16f, 2f, 0f));
        pos.Add(new Vector3(17f, 2f, 0f));
        pos.Add(new Vector3(16.5f, 2f, 0f));
        pos.Add(new Vector3(16.5f, 1f, 0f));
        return pos;
    }

    private List<Vector3> getFourGroupedRightDown()
    {
        List<Vector3> pos = new List<Vector3>();
        pos.Add(new Vector3(16f, -2f, 0f));
        pos.Add(new Vector3(17f, -2f, 0f));
        pos.Add(new Vector3(16.5f, -1f, 0f));
        pos.Add(new Vector3(16.5f, -3f, 0f));
        return pos;
    }

    //Laser
    private void spawnLeftLaser()
    {
        // The plain left laser starts at the top-left point and the plain right laser at the
        // top-right point.
        Vector3 spawnPosition = new Vector3(-16, 8, 0);
        Instantiate(prefabManager.laserLeftEnemy, spawnPosition, Quaternion.identity);
    }

    private void spawnRightLaser()
    {
        Vector3 spawnPosition = new Vector3(16, 8, 0);
        Instantiate(prefabManager.laserRightEnemy, spawnPosition, Quaternion.identity);
    }

    private void spawnLeftSuperLaser()
    {
        // superLaserLeft is placed at the top-right point (16, 8), while the plain left laser uses
        // top-left. The right super laser mirrors this at (-16, 8).
        Vector3 spawnPosition = new Vector3(16, 8, 0);
        Instantiate(prefabManager.superLaserLeft, spawnPosition, Quaternion.identity);
    }

    private void spawnRightSuperLaser()
    {
        Vector3 spawnPosition = new Vector3(-16, 8, 0);
        Instantiate(prefabManager.superLaserRight, spawnPosition, Quaternion.identity);
    }

    //Swooper
    private void spawnTopLeftSwooper()
    {
        // Each swooper prefab has a fixed corner: top-left, top-right, bottom-left and
        // bottom-right at x = ±16, y = ±8.
        Vector3 spawnPosition = new Vector3(-16, 8, 0);
        Instantiate(prefabManager.swoopLeft, spawnPosition, Quaternion.identity);
    }

    private void spawnTopRightSwooper()
    {
        Vector3 spawnPosition = new Vector3(16, 8, 0);
        Instantiate(prefabManager.swoopRight, spawnPosition, Quaternion.identity);
    }

    private void spawnBotLeftSwooper()
    {
        Vector3 spawnPosition = new Vector3(-16, -8, 0);
        Instantiate(prefabManager.botLeftSwoop, spawnPosition, Quaternion.identity);
    }

    private void spawnBotRightSwooper()
    {
        Vector3 spawnPosition = new Vector3(16, -8, 0);
        Instantiate(prefabManager.botRightSwoop, spawnPosition, Quaternion.identity);
    }

    //Dead Eye
    private void spawnLeftDeadEye()
    {
        // The left spawn uses the rightDeadEye prefab at x = -16, and the right spawn below uses
        // leftDeadEye at x = 16. y again comes from the integer Range overload, so it is a whole
        // number.
        Vector3 spawnPosition = new Vector3(-16, UnityEngine.Random.Range(8, -8), 0);
        Instantiate(prefabManager.rightDeadEye, spawnPosition, Quaternion.identity);
    }

    private void spawnRightDeadEye()
    {
        Vector3 spawnPosition = new Vector3(16, UnityEngine.Random.Range(8, -8), 0);
        Instantiate(prefabManager.leftDeadEye, spawnPosition, Quaternion.identity);
    }

    //Waller
    private void spawnWallShooterRandomCorner() {
        // One wall shooter at any of the four corners, each with a 1 in 4 chance.
        Vector3 randomCornerPosition = getRandomCornerPosition();
        Instantiate(prefabManager.wallShooterEnemy, randomCornerPosition, Quaternion.identity);
    }

    private void spawnDoubleWallShooter() {
        // The double wall shooter always takes the two top corners.
        Vector3 spawnPosition = getTopLeftPosition();
        Instantiate(prefabManager.wallShooterEnemy, spawnPosition, Quaternion.identity);

        Vector3 spawnPosition2 = getTopRightPosition();
        Instantiate(prefabManager.wallShooterEnemy, spawnPosition2, Quaternion.identity);
    }

    private void spawnDoubleWallSentry()
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            // Either a vertical pair at y = ±9 or a horizontal pair at x = ±16, each told its
            // side.
            GameObject obj = Instantiate(prefabManager.wallerSentry, new Vector3(0, 9, 0), Quaternion.identity);
            obj.GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Top);

            GameObject obj1 = Instantiate(prefabManager.wallerSentry, new Vector3(0, -9, 0), Quaternion.identity);
            obj1.GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Bottom);
        }
        else
        {
            GameObject obj = Instantiate(prefabManager.wallerSentry, new Vector3(-16, 0, 0), Quaternion.identity);
            obj.GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Left);

            GameObject obj1 = Instantiate(prefabManager.wallerSentry, new Vector3(16, 0, 0), Quaternion.identity);
            obj1.GetComponent<EnemyGuardMovement>().setSpawnSide(Side.Right);
        }
    }

    private void spawnWallSentry()
    {
        // Both defaults are replaced in every case of the switch. Top and bottom use y = ±8 here,
        // not the ±9 of the double variant.
        Vector3 spawnPosition = Vector3.down;
        Side spawnSide = Side.Bottom;
        var rand = UnityEngine.Random.Range(0, 4);
        switch (rand)
        {
            case 0:
                spawnPosition = new Vector3(0, -8, 0);
                spawnSide = Side.Bottom;
                break;
            case 1:
                spawnSide = Side.Left;
                spawnPosition = new Vector3(-16, 0, 0);
                break;
            case 2:
                spawnSide = Side.Right;
                spawnPosition = new Vector3(16, 0, 0);
                break;
            case 3:
                spawnSide = Side.Top;
                spawnPosition = new Vector3(0, 8, 0);
                break;
        }

        GameObject obj = Instantiate(prefabManager.wallerSentry, spawnPosition, Quaternion.identity);
        obj.GetComponent<EnemyGuardMovement>().setSpawnSide(spawnSide);

    }

    //Homer

    private void spawnHomerAtSpecificPosition(Vector3 position)
    {
        // Plain homers are not instantiated. getHomer hands out an object that is moved, activated
        // and then told it has spawned, in that order.
        GameObject homer = prefabManager.getHomer();
        homer.transform.position = position;
        homer.SetActive(true);
        homer.GetComponent<HomingBombController>().spawned();
    }

    private void spawnSuperHomerAtSpecificPosition(Vector3 position)
    {
        // Super homers, wanderers and star shooters are each instantiated fresh at the given
        // point.
        Instantiate(prefabManager.superHomer, position, Quaternion.identity);
    }

    //Wander

    private void spawnRandomWanderInPosition(Vector3 position)
    {
        Instantiate(prefabManager.enemyWander, position, Quaternion.identity);
    }

    private void spawnShieldedWanderInPosition(Vector3 position)
    {
        Instantiate(prefabManager.shieldedWanderEnemy, position, Quaternion.identity);
    }

    //Star

    private void spawnStarShooterInPosition(Vector3 position)
    {
        Instantiate(prefabManager.starShooter, position, Quaternion.identity);
    }

    // Sides
    private SideInfo getRandomSide()
    {
        // Fixed edge midpoints: top (0, 8), bottom (0, -8), right (16, 0) and left (-16, 0). The
        // default branch cannot be reached.
        SideInfo info = new SideInfo();
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                info.position = new Vector3(0, 8, 0);
                info.side = Side.Top;
                break;
            case 1:
                info.position = new Vector3(0, -8, 0);
                info.side = Side.Bottom;
                break;
            case 2:
                info.position = new Vector3(16, 0, 0);
                info.side = Side.Right;
                break;
            case 3:
                info.position = new Vector3(-16, 0, 0);
                info.side = Side.Left;
                break;
            default:
                throw new System.Exception("Unknown Roll");
        }

        return info;
    }

    private SideInfo getRandomSideRandomized()
    {
        // Starts from the same four midpoints as getRandomSide and then spreads the point along
        // the chosen edge.
        SideInfo info = new SideInfo();
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                info.position = new Vector3(0, 8, 0);
                info.side = Side.Top;
                break;
            case 1:
                info.position = new Vector3(0, -8, 0);
                info.side = Side.Bottom;
                break;
            case 2:
                info.position = new Vector3(16, 0, 0);
                info.side = Side.Right;
                break;
            case 3:
                info.position = new Vector3(-16, 0, 0);
                info.side = Side.Left;
                break;
            default:
                throw new System.Exception("Unknown Roll");
        }

        // Top and bottom keep y = ±8 and get x in [-16, 16]; left and right keep x = ±16 and get y
        // in [-11, 11]. For example, roll 3 gives Left with x = -16 and y anywhere from -11 to 11.
        if (info.side == Side.Top || info.side == Side.Bottom)
        {
            info.position.x = UnityEngine.Random.Range(-16f, 16f);
        }
        else
        {
            info.position.y = UnityEngine.Random.Range(-11f, 11f);
        }

        return info;
    }
}
