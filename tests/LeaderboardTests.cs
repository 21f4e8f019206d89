/*
 * Checks the score boards and lifetime stats: the web board's pages, submitting a score by name to
 * the web board or under the Steam persona, saving lifetime kill counts to PlayerPrefs, and each
 * achievement at its threshold. WebBoard runs a local web server that answers the game's
 * leaderboard requests once Game.start is given the server's address as proxy; without it the
 * board shows no rows. rows reads the menu's ScoreHolder as rank, name and score per row, and die
 * kills the ship so the game-over panel can offer submission.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Steamworks;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
    static ClassManager cm => ClassManager.instance;

    /// <summary>
    /// The stand-in web leaderboard on a free local port, reached as the game reaches it: by proxy.
    /// </summary>
    sealed class WebBoard : IDisposable
    {
        readonly WebApplication app = DreamloServer.build(0);

        /// <summary>
        /// The server starts in the constructor, so proxy, the first address in Urls, is read only
        /// after it is listening.
        /// </summary>
        public WebBoard() => app.StartAsync().GetAwaiter().GetResult();

        public string proxy => app.Urls.First();

        public void add(string name, int score)
        {
            // Requests name the board's public host, but the WebProxy sends them to the local
            // server, as the game's own requests are sent.
            using var client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy) });
            client.GetStringAsync("http://dreamlo.com/lb/YOUR_PRIVATE_CODE/add/" + name + "/" + score).GetAwaiter().GetResult();
        }

        public string list()
        {
            using var client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy) });
            return client.GetStringAsync("http://dreamlo.com/lb/YOUR_PUBLIC_CODE/json/").GetAwaiter().GetResult();
        }

        /// <summary>
        /// Stopping the server on Dispose, with using var in each test, keeps it running until the
        /// end of the test.
        /// </summary>
        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();
    }

    /// <summary>
    /// Each child of the active ScoreHolder is one row whose first three children hold the rank,
    /// name and score texts.
    /// </summary>
    static string[][] rows() => Game.find("ScoreHolder").transform.Cast<Transform>()
        .Select(r => Enumerable.Range(0, 3).Select(i => r.GetChild(i).GetComponent<TMPro.TMP_Text>().text).ToArray()).ToArray();

    static void die(Session s)
    {
        // Waits first, as in DamageTests a hit right after play left health unchanged; the hit of
        // 10 then kills the ship and the second wait brings up the game-over panel.
        s.run("wait 1");
        // The pooled bullet is activated only to serve as the hit's source.
        GameObject shot = cm.enemyBulletPool.getBullet();
        shot.SetActive(true);
        cm.playerDamageTaker.hitPlayer(shot, 10);
        s.run("wait 1");
    }

    [Fact]
    public void theWebBoardShowsTenRowsAPageBestFirst()
    {
        using var board = new WebBoard();
        // Twenty-three scores, 100 to 2300; a + in the name comes back as a space, as in Pilot 23.
        for (int i = 1; i <= 23; i++) board.add("Pilot+" + i, 100 * i);
        Session s = Game.start(proxy: board.proxy);
        s.run("click LeaderboardButton");
        // Ten rows a page, best first: page two starts at rank 11 with 1300, page three holds
        // ranks 21 to 23, Next on the last page stays there and Prev stops at page one.
        Assert.Equal(10, rows().Length);
        Assert.Equal(new[] { "1.", "Pilot 23", "2300" }, rows()[0]);
        Assert.Equal("10.", rows()[9][0]);

        s.run("click NextPageButton");
        Assert.Equal(("11.", "1300"), (rows()[0][0], rows()[0][2]));
        s.run("click NextPageButton");
        Assert.Equal(3, rows().Length);
        Assert.Equal(new[] { "23.", "Pilot 1", "100" }, rows()[2]);
        s.run("click NextPageButton");
        Assert.Equal("21.", rows()[0][0]);
        s.run("click PrevPageButton");
        s.run("click PrevPageButton");
        s.run("click PrevPageButton");
        Assert.Equal("1.", rows()[0][0]);
        Assert.Empty(Engine.errors);

        // A new session without the board's proxy reaches no board: no rows, and paging the empty
        // board raises no error.
        s = Game.start();
        s.run("click LeaderboardButton");
        Assert.Empty(rows());
        s.run("click NextPageButton");
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void aSubmittedScoreGoesToTheWebBoardAndShowsAtTheNextMenu()
    {
        using var board = new WebBoard();
        Session s = Game.play();
        Game.quiet(s);
        cm.scoreManager.adjustScore(1500, false, false);
        die(s);
        Assert.Contains("SubmitScoreText: Score: 1500", s.run("click SubmitScoreButton"));
        Assert.NotNull(Game.find("NameField"));
        Assert.Null(Game.find("SteamNameText"));
        // Submit stays off until a name is typed, and moving to it with RightKeyboard and Select
        // leaves its label at Submit.
        Assert.Contains("SubmitButton is not interactable", s.run("click SubmitButton"));
        s.run("RightKeyboard");
        s.run("Select");
        Assert.Equal("Submit", Game.text("SubmitButton"));

        s.run("type NameField Ace Pilot");
        // With the default proxy the first submit fails and offers Try Again; pointing
        // HttpClient.DefaultProxy at the board makes the retry succeed, the name is sent with +
        // for the space, and the button is off after success.
        s.run("click SubmitButton");
        Assert.Equal("Try Again", Game.text("SubmitButton"));
        HttpClient.DefaultProxy = new WebProxy(board.proxy);
        s.run("click SubmitButton");
        Assert.Equal("Succeeded", Game.text("SubmitButton"));
        Assert.Contains("\"name\":\"Ace+Pilot\",\"score\":1500", board.list());
        Assert.Contains("SubmitButton is not interactable", s.run("click SubmitButton"));

        // Back at the game-over panel and then the main menu, the new score is the board's only
        // row.
        s.run("click SubmitBackButton");
        Assert.NotNull(Game.find("GameOverPanel"));
        s.run("click MainMenuButton");
        s.run("click LeaderboardButton");
        Assert.Equal(new[] { "1.", "Ace Pilot", "1500" }, rows().Single());
    }

    [Fact]
    public void aSteamBuildSubmitsUnderThePersonaToTheSteamBoardKeepingTheBest()
    {
        Session s = Game.play(steam: true);
        // A rival at 5000 is put on the Steam board first; the persona Tester comes from
        // Game.start, and no name field is shown.
        SteamClient.addPlayer(76561197960287931, "Rival", "High Score", 5000);
        Game.quiet(s);
        cm.scoreManager.adjustScore(3000, false, false);
        die(s);
        var lines = s.run("click SubmitScoreButton");
        Assert.Contains("SteamNameText: Tester", lines);
        Assert.Null(Game.find("NameField"));
        s.run("click SubmitButton");
        Assert.Equal("Succeeded", Game.text("SubmitButton"));

        s.run("click SubmitBackButton");
        // The keyboard steps from the game-over panel lead into a second run scored 2000 and
        // submitted; the board still shows Tester at 3000 below the rival, so only the best is
        // kept.
        s.run("RightKeyboard");
        s.run("wait 0.2");
        s.run("Select");
        Game.quiet(s);
        cm.scoreManager.adjustScore(2000, false, false);
        die(s);
        s.run("click SubmitScoreButton");
        s.run("click SubmitButton");
        s.run("click SubmitBackButton");
        s.run("click MainMenuButton");
        s.run("click LeaderboardButton");
        Assert.Equal(new[] { new[] { "1.", "Rival", "5000" }, new[] { "2.", "Tester", "3000" } }, rows());
    }

    [Fact]
    public void lifetimeCountsAreSavedAtTheEndOfAWaveAndReadBackAtTheNextStart()
    {
        string prefs = Game.newPrefsFile();
        Session s = Game.play(steam: true, prefs: prefs);
        Game.quiet(s);
        // SteamStatsManager is taken from the SoundSettingsHolder-tagged object, found the same
        // way after the second start.
        SteamStatsManager stats = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamStatsManager>();
        // Three enemies and three asteroids are killed, each after one step so it is live, then
        // the asteroid boss; enemiesKilled reaching 4 shows the boss also counts as an enemy.
        for (int i = 0; i < 3; i++)
        {
            GameObject enemy = UnityEngine.Object.Instantiate(cm.prefabManager.enemyWander, new Vector3(5, 5, 0), Quaternion.identity);
            GameObject rock = cm.asteroidPooling.getAsteroid();
            rock.SetActive(true);
            s.run("wait 0.02");
            enemy.GetComponent<BulletTaker>().kill(true, false);
            rock.GetComponent<BulletTaker>().kill(true, false);
        }
        GameObject boss = UnityEngine.Object.Instantiate(cm.prefabManager.asteroidBoss, new Vector3(-18.5f, 0, 0), Quaternion.identity);
        boss.GetComponent<AsteroidBossController>().setSpawnSide(Side.Left);
        s.run("wait 0.02");
        boss.GetComponent<BulletTaker>().kill(true, false);
        Assert.Equal((4, 3, 1), (stats.enemiesKilled, stats.asteroidsKilled, stats.bossesKilled));
        // The counts are not in PlayerPrefs yet but the first-boss achievement is already set; the
        // 3.1-second wait ends the wave and saves them.
        Assert.False(PlayerPrefs.HasKey("EnemiesKilled"));
        Assert.Contains("KILL_FIRST_BOSS", SteamClient.achievements.Keys);

        s.run("wait 3.1");
        Assert.Equal((4, 3, 1), (PlayerPrefs.GetInt("EnemiesKilled"), PlayerPrefs.GetInt("AsteroidsKilled"), PlayerPrefs.GetInt("BossesKilled")));
        // A new session on the same prefs file reads the counts back into its stats manager.
        Game.start(steam: true, prefs: prefs);
        stats = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamStatsManager>();
        Assert.Equal((4, 3, 1), (stats.enemiesKilled, stats.asteroidsKilled, stats.bossesKilled));
    }

    [Fact]
    public void eachAchievementIsSetOnceAtItsThresholdAndNeverInAWebBuild()
    {
        // The same steps run as a Steam and a web build; the web pass finding no achievements
        // shows Game.start cleared those from the Steam pass.
        foreach (bool steam in new[] { true, false })
        {
            Game.play(steam: steam);
            SteamStatsManager stats = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamStatsManager>();
            // Stops one short of the target, so DoesNotContain shows each achievement is not set
            // before its threshold.
            void count(Action increase, Func<int> value, int target)
            {
                while (value() < target - 1) increase();
            }
            var edges = new (string achievement, Action reach)[]
            {
                ("KILL_50_SHIPS_LIFETIME", () => count(stats.increaseEnemiesKilled, () => stats.enemiesKilled, 50)),
                ("KILL_100_SHIPS_LIFETIME", () => count(stats.increaseEnemiesKilled, () => stats.enemiesKilled, 100)),
                ("KILL_500_SHIPS_LIFETIME", () => count(stats.increaseEnemiesKilled, () => stats.enemiesKilled, 500)),
                ("KILL_50_ASTEROIDS_LIFETIME", () => count(stats.increaseAsteroidsKilled, () => stats.asteroidsKilled, 50)),
                ("KILL_100_ASTEROIDS_LIFETIME", () => count(stats.increaseAsteroidsKilled, () => stats.asteroidsKilled, 100)),
                ("KILL_500_ASTEROIDS_LIFETIME", () => count(stats.increaseAsteroidsKilled, () => stats.asteroidsKilled, 500)),
                ("KILL_TEN_BOSS", () => count(stats.increaseBossesKilled, () => stats.bossesKilled, 10)),
                ("KILL_FIFTY_BOSS", () => count(stats.increaseBossesKilled, () => stats.bossesKilled, 50)),
            };
            foreach (var (achievement, reach) in edges)
            {
                reach();
                Assert.DoesNotContain(achievement, SteamClient.achievements.Keys);
            }
            // The lifetime counters now reach 500, 500 and 50, and the per-run checks get other
            // values than the later ones; only KILL_THREE_BOSSES_ONE_RUN is asserted still unset
            // here.
            stats.increaseEnemiesKilled();
            stats.increaseAsteroidsKilled();
            stats.increaseBossesKilled();
            stats.checkBossesKilledThisRound(2);
            stats.checkGameOverScore(49999);
            stats.checkHealthAmount(9);
            stats.checkDamageAmount(4);
            stats.checkAbilityCount(3);
            stats.checkAbilityCount(5);
            stats.checkShieldHitless(false);
            stats.checkAsteroidsSmashedOneRun(49);
            Assert.DoesNotContain("KILL_THREE_BOSSES_ONE_RUN", SteamClient.achievements.Keys);

            stats.checkBossesKilledThisRound(5);
            stats.checkGameOverScore(300000);
            stats.checkHealthAmount(10);
            stats.checkDamageAmount(5);
            stats.checkAbilityCount(4);
            stats.checkShieldHitless(true);
            stats.checkAsteroidsSmashedOneRun(50);
            // storeCount is read before a repeated score and kill and must stay the same: on Steam
            // 19 achievements end up set with 19 stores, one each, and a web build sets none.
            int stores = SteamClient.storeCount;
            stats.checkGameOverScore(400000);
            stats.increaseEnemiesKilled();
            if (steam)
            {
                Assert.Equal(19, SteamClient.achievements.Count);
                Assert.Equal(19, stores);
                Assert.Equal(19, SteamClient.storeCount);
            }
            else
            {
                Assert.Empty(SteamClient.achievements);
            }
        }
    }
}
