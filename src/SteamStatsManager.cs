/*
 * Keeps lifetime kill counters and unlocks Steam achievements when counters or per-run values
 * cross fixed thresholds. Awake loads the three counters from PlayerPrefs, and Start then asks
 * Steam which achievements are already unlocked, filling the private has* flags. Game code calls
 * the increase* methods and the check* methods; each unlock calls SetAchievement, sets the
 * matching flag so it is not sent again this session, and calls StoreStats. Every Steam call is
 * skipped unless isSteamBuild is set and the Steamworks client is available.
 */
using Steamworks;
using UnityEngine;

public class SteamStatsManager : MonoBehaviour
{
    /// <summary>
    /// Also read by SteamLeaderboardManager.isSteamBuild on the same GameObject, so this one flag
    /// gates both achievements and the leaderboard path.
    /// </summary>
    public bool isSteamBuild;
    /// <summary>
    /// Lifetime counters; loaded in Awake and written back only by savePlayerPrefs.
    /// </summary>
    public int enemiesKilled;
    public int asteroidsKilled;
    public int bossesKilled;

    /// <summary>
    /// Achievement API names sent to Steam; each must match an achievement defined for the app or
    /// SetAchievement and GetAchievement will not find it.
    /// </summary>
    private const string kill50Enemies = "KILL_50_SHIPS_LIFETIME";
    private const string kill100Enemies = "KILL_100_SHIPS_LIFETIME";
    private const string kill500Enemies = "KILL_500_SHIPS_LIFETIME";

    private const string kill50Asteroids = "KILL_50_ASTEROIDS_LIFETIME";
    private const string kill100Asteroids = "KILL_100_ASTEROIDS_LIFETIME";
    private const string kill500Asteroids = "KILL_500_ASTEROIDS_LIFETIME";

    private const string killFirstBoss = "KILL_FIRST_BOSS";
    private const string killTenBosses = "KILL_TEN_BOSS";
    private const string killFiftyBosses = "KILL_FIFTY_BOSS";

    private const string killThreeBossesOneRun = "KILL_THREE_BOSSES_ONE_RUN";
    private const string killFiveBossesOneRun = "KILL_FIVE_BOSSES_ONE_RUN";

    private const string fiftyKScore = "SCORE_50_K";
    private const string hundredKScore = "SCORE_100_K";
    private const string threeHundredKScore = "SCORE_300_K";

    private const string tenHealth = "TEN_HEALTH";
    private const string fiveDamage = "FIVE_DAMAGE";
    private const string fullAbilities = "FULL_ABILITIES";
    private const string shieldHitless = "SHIELD_HITLESS";
    private const string asteroidSmasher = "ASTEROID_SMASHER";

    /// <summary>
    /// Local mirror of each achievement's unlocked state; filled from Steam in Start and set to
    /// true here after an unlock so the same achievement is not sent twice.
    /// </summary>
    private bool hasKilled50Enemies;
    private bool hasKilled100Enemies;
    private bool hasKilled500Enemies;

    private bool hasKilled50Asteroids;
    private bool hasKilled100Asteroids;
    private bool hasKilled500Asteroids;

    private bool hasKilledFirstBoss;
    private bool hasKilled10Bosses;
    private bool hasKilled50Bosses;

    private bool hasKilledThreeBossesOneRun;
    private bool hasKilledFiveBossesOneRun;

    private bool has50KScore;
    private bool has100KScore;
    private bool has300KScore;

    private bool hasTenHealth;
    private bool hasFiveDamage;
    private bool hasFullAbilities;
    private bool hasShieldHitless;
    private bool hasAsteroidSmasher;

    /// <summary>
    /// Counters come first so they already hold saved values before any increase call adds to them.
    /// </summary>
    private void Awake() {
        getPlayerPrefs();
    }

    private void Start() {
        getAchievementsUnlocked();
    }

    /// <summary>
    /// The counter grows on every build, so it is still saved by savePlayerPrefs when Steam is not
    /// in use; only the achievement check is skipped.
    /// </summary>
    public void increaseEnemiesKilled() {
        enemiesKilled++;

        if (isSteamBuild) {
            checkEnemiesKilledAchievements();
        }
    }

    public void increaseAsteroidsKilled() {
        asteroidsKilled++;

        if (isSteamBuild) {
            checkAsteroidsKilledAchievements();
        }
    }

    public void increaseBossesKilled() {
        bossesKilled++;
        
        if (isSteamBuild) {
            checkBossesKilledAchievements();
        }
    }

    /// <summary>
    /// Each threshold is checked on its own, so one high score can unlock several at once: with no
    /// flags set, 120000 unlocks 50K and 100K, calls StoreStats twice, and skips 300K.
    /// </summary>
    public void checkGameOverScore(int score) {
        if (!isSteamBuild || !InteropHelp.IsAvailableClient()) {
            return;
        }

        if (score >= 50000 && !has50KScore) {
            SteamUserStats.SetAchievement(fiftyKScore);
            has50KScore = true;
            SteamUserStats.StoreStats();
        }

        if (score >= 100000 && !has100KScore) {
            SteamUserStats.SetAchievement(hundredKScore);
            has100KScore = true;
            SteamUserStats.StoreStats();
        }

        if (score >= 300000 && !has300KScore) {
            SteamUserStats.SetAchievement(threeHundredKScore);
            has300KScore = true;
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// Any value of 5 or more unlocks this the first time it is reported.
    /// </summary>
    public void checkDamageAmount(int currentDamage) {
        if (!isSteamBuild || !InteropHelp.IsAvailableClient()) {
            return;
        }

        if (!hasFiveDamage && currentDamage >= 5) {
            SteamUserStats.SetAchievement(fiveDamage);
            hasFiveDamage = true;
            SteamUserStats.StoreStats();
        }
    }

    public void checkHealthAmount(int currentHealth) {
        if (!isSteamBuild || !InteropHelp.IsAvailableClient()) {
            return;
        }

        if (!hasTenHealth && currentHealth >= 10) {
            SteamUserStats.SetAchievement(tenHealth);
            hasTenHealth = true;
            SteamUserStats.StoreStats();
        }
    }

    public void checkAbilityCount(int abilityCount) {
        if (!isSteamBuild || !InteropHelp.IsAvailableClient()) {
            return;
        }

        // Requires exactly 4 abilities; a count above 4 does not match this test.
        if (!hasFullAbilities && abilityCount == 4) {
            SteamUserStats.SetAchievement(fullAbilities);
            hasFullAbilities = true;
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// Takes the run's own boss count rather than the lifetime bossesKilled; 5 unlocks both the
    /// three and the five achievement in one call.
    /// </summary>
    public void checkBossesKilledThisRound(int amount) {
        if (!isSteamBuild || !InteropHelp.IsAvailableClient()) {
            return;
        }

        if (amount >= 3 && !hasKilledThreeBossesOneRun) {
            SteamUserStats.SetAchievement(killThreeBossesOneRun);
            hasKilledThreeBossesOneRun = true;
            SteamUserStats.StoreStats();
        }

        if (amount >= 5 && !hasKilledFiveBossesOneRun) {
            SteamUserStats.SetAchievement(killFiveBossesOneRun);
            hasKilledFiveBossesOneRun = true;
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// The caller decides what counts as hitless; any call with true unlocks this once.
    /// </summary>
    public void checkShieldHitless(bool hasShield) {
        if (!isSteamBuild || !InteropHelp.IsAvailableClient()) {
            return;
        }

        if (hasShield && !hasShieldHitless) {
            SteamUserStats.SetAchievement(shieldHitless);
            hasShieldHitless = true;
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// Per-run asteroid count passed by the caller; 50 or more unlocks it.
    /// </summary>
    public void checkAsteroidsSmashedOneRun(int amount) {
        if (!isSteamBuild || !InteropHelp.IsAvailableClient()) {
            return;
        }

        if (amount >= 50 && !hasAsteroidSmasher) {
            SteamUserStats.SetAchievement(asteroidSmasher);
            hasAsteroidSmasher = true;
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// Keys here must match those read in getPlayerPrefs, or saved counters will not load on the
    /// next start.
    /// </summary>
    public void savePlayerPrefs() {
        PlayerPrefs.SetInt("EnemiesKilled", enemiesKilled);
        PlayerPrefs.SetInt("AsteroidsKilled", asteroidsKilled);
        PlayerPrefs.SetInt("BossesKilled", bossesKilled);
    }

    /// <summary>
    /// When this returns early every flag stays false, but the check methods return early under the
    /// same condition, so no achievement is sent.
    /// </summary>
    private void getAchievementsUnlocked() {
        if (!isSteamBuild || !InteropHelp.IsAvailableClient()) {
            return;
        }

        SteamUserStats.GetAchievement(kill50Enemies, out hasKilled50Enemies);
        SteamUserStats.GetAchievement(kill100Enemies, out hasKilled100Enemies);
        SteamUserStats.GetAchievement(kill500Enemies, out hasKilled500Enemies);

        SteamUserStats.GetAchievement(kill50Asteroids, out hasKilled50Asteroids);
        SteamUserStats.GetAchievement(kill100Asteroids, out hasKilled100Asteroids);
        SteamUserStats.GetAchievement(kill500Asteroids, out hasKilled500Asteroids);

        SteamUserStats.GetAchievement(killFirstBoss, out hasKilledFirstBoss);
        SteamUserStats.GetAchievement(killTenBosses, out hasKilled10Bosses);
        SteamUserStats.GetAchievement(killFiftyBosses, out hasKilled50Bosses);

        SteamUserStats.GetAchievement(killThreeBossesOneRun, out hasKilledThreeBossesOneRun);
        SteamUserStats.GetAchievement(killFiveBossesOneRun, out hasKilledFiveBossesOneRun);

        SteamUserStats.GetAchievement(fiftyKScore, out has50KScore);
        SteamUserStats.GetAchievement(hundredKScore, out has100KScore);
        SteamUserStats.GetAchievement(threeHundredKScore, out has300KScore);

        SteamUserStats.GetAchievement(tenHealth, out hasTenHealth);
        SteamUserStats.GetAchievement(fiveDamage, out hasFiveDamage);
        SteamUserStats.GetAchievement(fullAbilities, out hasFullAbilities);
        SteamUserStats.GetAchievement(shieldHitless, out hasShieldHitless);
        SteamUserStats.GetAchievement(asteroidSmasher, out hasAsteroidSmasher);
    }

    /// <summary>
    /// Missing keys leave a counter at its current value, which is 0 on a fresh install unless it
    /// was set in the Inspector.
    /// </summary>
    private void getPlayerPrefs() {
        if (PlayerPrefs.HasKey("EnemiesKilled")) {
            enemiesKilled = PlayerPrefs.GetInt("EnemiesKilled");
        }
        if (PlayerPrefs.HasKey("AsteroidsKilled")) {
            asteroidsKilled = PlayerPrefs.GetInt("AsteroidsKilled");
        }
        if (PlayerPrefs.HasKey("BossesKilled")) {
            bossesKilled = PlayerPrefs.GetInt("BossesKilled");
        }
    }

    /// <summary>
    /// Called after each increment; the thresholds are tested in rising order, so a counter
    /// restored above 500 unlocks all three on the next kill if none were unlocked yet.
    /// </summary>
    private void checkEnemiesKilledAchievements() {
        if (!isSteamBuild || !InteropHelp.IsAvailableClient()) {
            return;
        }

        if (enemiesKilled >= 50 && !hasKilled50Enemies) {
            SteamUserStats.SetAchievement(kill50Enemies);
            hasKilled50Enemies = true;
            SteamUserStats.StoreStats();
        }

        if (enemiesKilled >= 100 && !hasKilled100Enemies) {
            SteamUserStats.SetAchievement(kill100Enemies);
            hasKilled100Enemies = true;
            SteamUserStats.StoreStats();
        }

        if (enemiesKilled >= 500 && !hasKilled500Enemies) {
            SteamUserStats.SetAchievement(kill500Enemies);
            hasKilled500Enemies = true;
            SteamUserStats.StoreStats();
        }
    }

    private void checkAsteroidsKilledAchievements() {
        if (!isSteamBuild || !InteropHelp.IsAvailableClient()) {
            return;
        }

        if (asteroidsKilled >= 50 && !hasKilled50Asteroids) {
            SteamUserStats.SetAchievement(kill50Asteroids);
            hasKilled50Asteroids = true;
            SteamUserStats.StoreStats();
        }

        if (asteroidsKilled >= 100 && !hasKilled100Asteroids) {
            SteamUserStats.SetAchievement(kill100Asteroids);
            hasKilled100Asteroids = true;
            SteamUserStats.StoreStats();
        }

        if (asteroidsKilled >= 500 && !hasKilled500Asteroids) {
            SteamUserStats.SetAchievement(kill500Asteroids);
            hasKilled500Asteroids = true;
            SteamUserStats.StoreStats();
        }
    }

    private void checkBossesKilledAchievements() {
        if (!isSteamBuild || !InteropHelp.IsAvailableClient()) {
            return;
        }

        // The first boss achievement needs only one kill, so it unlocks on the first increase that
        // runs while Steam is available.
        if (bossesKilled >= 1 && !hasKilledFirstBoss) {
            SteamUserStats.SetAchievement(killFirstBoss);
            hasKilledFirstBoss = true;
            SteamUserStats.StoreStats();
        }

        if (bossesKilled >= 10 && !hasKilled10Bosses) {
            SteamUserStats.SetAchievement(killTenBosses);
            hasKilled10Bosses = true;
            SteamUserStats.StoreStats();
        }

        if (bossesKilled >= 50 && !hasKilled50Bosses) {
            SteamUserStats.SetAchievement(killFiftyBosses);
            hasKilled50Bosses = true;
            SteamUserStats.StoreStats();
        }
    }
}
