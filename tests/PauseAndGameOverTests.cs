/*
 * Plays rounds through Game.play to check that pausing with Cancel freezes time, hides the HUD and
 * edits the same saved settings as the main menu. It also checks that a death leads to the
 * game-over panel and that its buttons work. The die helper kills the player with a pooled enemy
 * bullet. cm reads ClassManager.instance afresh on each use, because Retry loads a new scene with
 * a new ClassManager.
 */
using UnityEngine;
using Xunit;

public class PauseAndGameOverTests
{
    static ClassManager cm => ClassManager.instance;

    static void die(Session s)
    {
        s.run("wait 1");
        GameObject shot = cm.enemyBulletPool.getBullet();
        shot.SetActive(true);
        // Damage of 10 exceeds the player's starting maximum health of 3, so one hit kills.
        cm.playerDamageTaker.hitPlayer(shot, 10);
    }

    [Fact]
    public void pauseStopsTimeShowsTheSettingsAndResumes()
    {
        string prefs = Game.newPrefsFile();
        Game.start(prefs: prefs);
        // A saved ScreenShake of 1 reads as Off on the pause panel.
        PlayerPrefs.SetInt("ScreenShake", 1);
        Session s = Game.play(prefs: prefs);
        Game.quiet(s);
        GameObject enemy = Object.Instantiate(cm.prefabManager.enemyWander, new Vector3(5, 5, 0), Quaternion.identity);
        s.run("wait 0.1");

        var lines = s.run("Cancel");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("PauseShakeButton: Screen Shake: Off", lines);
        Assert.Contains("PauseSfxButton: < Sound Effects: 5 >", lines);
        Assert.Contains("ViewAllStatsButton: All Stats  {selected}", lines);
        Assert.Null(Game.find("ScoreText"));
        Assert.Null(Game.find("AbilityOneText"));
        Assert.False(cm.playerDamageTaker.playerHealthText.enabled);
        Assert.Null(Cursor.texture);
        // The enemy keeps its position through a second of waiting while the time scale is 0.
        Vector3 held = enemy.transform.position;
        s.run("wait 1");
        Assert.Equal(held, enemy.transform.position);

        // The pause cursor starts on ViewAllStatsButton. Down reaches the effects row and right
        // raises it from 5 to 6, then two more downs reach the shake row.
        s.run("DownKeyboard");
        s.run("wait 0.2");
        Assert.Contains("PauseSfxButton: < Sound Effects: 6 >  {selected}", s.run("RightKeyboard"));
        s.run("wait 0.2");
        s.run("DownKeyboard");
        s.run("wait 0.2");
        s.run("DownKeyboard");
        s.run("wait 0.2");
        Assert.Contains("PauseShakeButton: Screen Shake: On  {selected}", s.run("LeftKeyboard"));
        Assert.Contains("PauseMusicButton: < Music: 4 >", s.run("click PauseMusicDownArrow"));
        // Pause edits go straight to PlayerPrefs, and ScreenShake is saved as 0 once the setting
        // reads On.
        Assert.Equal((6, 4, 0), (PlayerPrefs.GetInt("SFXLevel"), PlayerPrefs.GetInt("MusicLevel"), PlayerPrefs.GetInt("ScreenShake")));

        lines = s.run("Cancel");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("hidden: PauseTitle, ViewAllStatsButton, PauseSfxButton, PauseMusicButton, PauseShakeButton, PauseQuitButton", lines);
        Assert.NotNull(Game.find("ScoreText"));
        Assert.Equal("CrossHair", Cursor.texture.name);
        s.run("wait 0.5");
        Assert.NotEqual(held, enemy.transform.position);
    }

    [Fact]
    public void quitFromPauseSavesTheCountsAndReturnsToTheMenu()
    {
        Session s = Game.play();
        Game.quiet(s);
        GameObject enemy = Object.Instantiate(cm.prefabManager.enemyWander, new Vector3(5, 5, 0), Quaternion.identity);
        s.run("wait 0.02");
        enemy.GetComponent<BulletTaker>().kill(true, false);
        s.run("Cancel");
        // Up wraps from ViewAllStatsButton to PauseQuitButton at the end of the list. Select there
        // loads the main menu with time running again and the kill saved.
        s.run("UpKeyboard");
        var lines = s.run("Select");
        Assert.Contains("== scene MainMenu ==", lines);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("EnemiesKilled"));
        Assert.Contains("EnemiesKilledText: Enemies Killed: 1", s.run("click StatsButton"));
    }

    [Fact]
    public void deathShowsTheGameOverPanelWhoseButtonsWork()
    {
        Session s = Game.play();
        Game.quiet(s);
        cm.scoreManager.adjustScore(1200, false, false);
        cm.statsManager.enemyKilled(KilledBy.Unknown);
        die(s);
        // The player's second child holds a particle effect that starts playing on death.
        Assert.True(cm.player.transform.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
        var lines = s.run("wait 1");
        Assert.Contains("FinalScoreText: Score: 1200", lines);
        Assert.Contains("KillsText: Kills: 1", lines);
        Assert.Contains("AsteroidsText: Asteroids: 0", lines);
        // The panel reports one wave completed even though no wave ended in this round.
        Assert.Contains("WavesText: Waves Completed: 1", lines);
        Assert.Contains("SubmitScoreButton: Submit Score  {selected}", lines);

        Assert.Contains("SubmitScoreText: Score: 1200", s.run("click SubmitScoreButton"));
        // Submit Score swaps the game-over panel for a submit panel with its own input type, and
        // the submit panel's back button swaps them back.
        Assert.Equal(InputType.Submit_Score_Panel, cm.inputManager.inputType);
        Assert.Null(Game.find("GameOverPanel"));
        s.run("click SubmitBackButton");
        Assert.NotNull(Game.find("GameOverPanel"));
        Assert.Equal(InputType.GameOver, cm.inputManager.inputType);

        // Right moves from SubmitScoreButton to RetryButton. Retry reloads the game scene with a
        // new ClassManager, and enemies return within 1.5 s.
        Assert.Contains("RetryButton: Retry  {selected}", s.run("RightKeyboard"));
        s.run("wait 0.2");
        ClassManager first = cm;
        Assert.Contains("== scene SampleScene ==", s.run("Select"));
        Assert.NotEqual(first, cm);
        Assert.Equal(InputType.Playing, cm.inputManager.inputType);
        s.run("wait 1.5");
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));

        Game.quiet(s);
        die(s);
        s.run("wait 1");
        // A second death leads back to the menu, where Start shows the loading text.
        Assert.Contains("== scene MainMenu ==", s.run("click MainMenuButton"));
        Assert.Contains("LoadingText: Loading...", s.run("click StartButton"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void aCountdownThatEndsWithThePlayerDeadShowsOnlyTheGameOverPanel()
    {
        Session s = Game.play();
        Game.quiet(s);
        GameObject boss = Object.Instantiate(cm.prefabManager.spaceInvaderBoss, new Vector3(-16, 8, 0), Quaternion.identity);
        s.run("wait 0.02");
        die(s);
        boss.GetComponent<BulletTaker>().kill(true, false);
        // Killing the boss after the player has died still starts the wave-end countdown. A wait
        // of 3.1 s outlasts its three one-second steps, and only the game-over panel appears.
        s.run("wait 3.1");
        Assert.NotNull(Game.find("GameOverPanel"));
        Assert.Null(Game.find("ShopPanel"));
        Assert.Equal(InputType.GameOver, cm.inputManager.inputType);
        Assert.Equal("Waves Completed: 1", Game.text("WavesText"));
    }
}
