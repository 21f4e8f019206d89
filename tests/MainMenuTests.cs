/*
 * Drives the main menu through a Session from Game.start. Each s.run command returns the lines of
 * screen that changed, written as a control name, its text and a "{selected}" mark on the cursor,
 * while Game.find, Game.text and PlayerPrefs read the live state. Tests about saved values make
 * one prefs file, start once so the defaults get written, edit PlayerPrefs and then start again on
 * the same file. "wait" advances game time, and a cursor move sent too soon after the last one is
 * dropped, so moves are spaced by waits.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    /// <summary>
    /// Reads the input method last recorded by the InputMethodHolder on the object tagged
    /// SoundSettingsHolder.
    /// </summary>
    static InputMethod method() => GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<InputMethodHolder>().inputMethod;

    [Fact]
    public void panelsOpenByMouseAndTheCursorMovesByKeyboardAndPad()
    {
        Session s = Game.start();
        // Each tuple holds a panel's open button, a control that exists only while that panel is
        // shown, and the panel's back button. Title and StartButton vanishing shows that the panel
        // replaces the main menu.
        foreach (var (open, shown, back) in new[]
        {
            ("ControlsButton", "ThrustUpButton", "ControlsBackButton"), ("SettingsButton", "SfxButton", "SettingsBackButton"),
            ("LeaderboardButton", "LeaderboardTitle", "LeaderboardBackButton"), ("StatsButton", "EnemiesKilledText", "StatsBackButton")
        })
        {
            s.run("click " + open);
            Assert.NotNull(Game.find(shown));
            Assert.Null(Game.find("Title"));
            Assert.Null(Game.find("StartButton"));
            s.run("click " + back);
            Assert.Null(Game.find(shown));
            Assert.NotNull(Game.find("Title"));
        }
        Assert.Equal(InputMethod.Mouse, method());

        // Back on the title the cursor rests on StartButton, so one right move lands on
        // ControlsButton.
        Assert.Contains("ControlsButton: Controls  {selected}", s.run("RightKeyboard"));
        s.run("wait 0.1");
        // A controller move 0.1 s after the keyboard move is dropped as well, so both devices
        // share one gap. The move is accepted 0.02 s later, which puts the gap between 0.1 and
        // 0.12 s.
        Assert.Empty(s.run("RightController"));
        s.run("wait 0.02");
        Assert.Contains("SettingsButton: Settings  {selected}", s.run("RightController"));
        s.run("wait 0.2");
        Assert.Contains("ControlsButton: Controls  {selected}", s.run("LeftController"));

        // Select on ControlsButton opens that panel and marks the controller as the active device.
        Assert.Contains("ThrustUpButton: thrust up: W", s.run("SelectController"));
        Assert.Equal(InputMethod.Controller, method());
        Assert.Null(Game.find("Title"));
        s.run("CancelController");
        Assert.NotNull(Game.find("Title"));
        // Keyboard input sets the method to Mouse rather than to a value of its own.
        s.run("SelectKeyboard");
        Assert.Equal(InputMethod.Mouse, method());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void cursorsWrapAtBothEndsOfTheirLists()
    {
        Session s = Game.start();
        // Left from StartButton wraps to QuitButton at the end of the row, and right wraps back
        // again.
        Assert.Contains("QuitButton: Quit  {selected}", s.run("LeftKeyboard"));
        s.run("wait 0.2");
        Assert.Contains("StartButton: Start  {selected}", s.run("RightKeyboard"));

        s.run("click SettingsButton");
        s.run("wait 0.2");
        // The Settings cursor starts on SfxButton at the top, so up wraps to the back button and
        // down returns to SfxButton, which shows the default level 5.
        Assert.Contains("SettingsBackButton: Back  {selected}", s.run("UpKeyboard"));
        s.run("wait 0.2");
        Assert.Contains("SfxButton: < Sound Effects: 5 >  {selected}", s.run("DownKeyboard"));
        s.run("click SettingsBackButton");

        s.run("click LeaderboardButton");
        s.run("wait 0.2");
        // The leaderboard is walked with left and right, and its cursor wraps between the back
        // button and PrevPageButton.
        Assert.Contains("LeaderboardBackButton: Back  {selected}", s.run("LeftKeyboard"));
        s.run("wait 0.2");
        Assert.Contains("PrevPageButton: <  {selected}", s.run("RightKeyboard"));
    }

    [Fact]
    public void eachMenuStateActsOnlyOnItsOwnKeys()
    {
        Session s = Game.start();
        // The title screen moves its cursor only with left and right, and Cancel there does
        // nothing.
        Assert.Empty(s.run("UpKeyboard"));
        s.run("wait 0.2");
        Assert.Empty(s.run("CancelKeyboard"));

        s.run("click StatsButton");
        Assert.Empty(s.run("SelectKeyboard"));
        s.run("CancelKeyboard");
        Assert.NotNull(Game.find("Title"));

        s.run("click SettingsButton");
        // Select on a sound row raises its level by one, here from 5 to 6.
        Assert.Contains("SfxButton: < Sound Effects: 6 >  {selected}", s.run("SelectKeyboard"));
        s.run("UpKeyboard");
        s.run("wait 0.2");
        // On the back button left is ignored, while right leaves the panel, as the Title check
        // shows.
        Assert.Empty(s.run("LeftKeyboard"));
        s.run("wait 0.2");
        s.run("RightKeyboard");
        Assert.NotNull(Game.find("Title"));

        s.run("click ControlsButton");
        s.run("SelectKeyboard");
        Assert.NotNull(Game.find("Title"));
    }

    [Fact]
    public void soundAndShakeSettingsWrapAndComeBackAtTheNextStart()
    {
        string prefs = Game.newPrefsFile();
        Session s = Game.start(prefs: prefs);
        s.run("click SettingsButton");
        // Levels step from the default of 5: five clicks reach 10 and the sixth wraps to 0.
        for (int i = 0; i < 5; i++) s.run("click SfxUpArrow");
        Assert.Equal("< Sound Effects: 10 >", Game.text("SfxButton"));
        s.run("click SfxUpArrow");
        Assert.Equal("< Sound Effects: 0 >", Game.text("SfxButton"));
        // Going down from 5, five clicks reach 0 and the sixth wraps to 10.
        for (int i = 0; i < 6; i++) s.run("click MusicDownArrow");
        Assert.Equal("< Music: 10 >", Game.text("MusicButton"));
        Assert.Contains("ScreenShakeButton: Screen Shake: Off", s.run("click ScreenShakeButton"));
        // Level 0 mutes the effects and level 10 gives full music volume. The saved ScreenShake
        // value is 1 while the setting shows Off.
        Assert.Equal(0f, Game.get<MainMenuSFXManager>().audioSource.volume);
        Assert.Equal(1f, Game.get<MusicPlayerManager>().audioSource.volume, 3);
        Assert.Equal((0, 10, 1), (PlayerPrefs.GetInt("SFXLevel"), PlayerPrefs.GetInt("MusicLevel"), PlayerPrefs.GetInt("ScreenShake")));

        // A second start on the same prefs file restores all three settings.
        s = Game.start(prefs: prefs);
        var lines = s.run("click SettingsButton");
        Assert.Contains("SfxButton: < Sound Effects: 0 >  {selected}", lines);
        Assert.Contains("MusicButton: < Music: 10 >", lines);
        Assert.Contains("ScreenShakeButton: Screen Shake: Off", lines);
        s.run("click MusicDownArrow");
        // Music volume is the level divided by 10, raised to the power 2.7, so level 9 gives
        // 0.9^2.7, about 0.752.
        Assert.Equal(Mathf.Pow(0.9f, 2.7f), Game.get<MusicPlayerManager>().audioSource.volume, 4);
    }

    [Fact]
    public void theMenuMusicStartsAtTheSavedLevel()
    {
        string prefs = Game.newPrefsFile();
        // The first start writes the defaults to the new file, so the MusicLevel set next is the
        // value the second start reads. Level 2 gives 0.2^2.7, about 0.013.
        Game.start(prefs: prefs);
        PlayerPrefs.SetInt("MusicLevel", 2);
        Game.start(prefs: prefs);
        Assert.Equal(Mathf.Pow(0.2f, 2.7f), Game.get<MusicPlayerManager>().audioSource.volume, 4);
    }

    [Fact]
    public void aRemapSavesTheKeyAndUnsetsTheActionThatHeldIt()
    {
        Session s = Game.start();
        var lines = s.run("click ControlsButton");
        Assert.Contains("ThrustUpButton: thrust up: W", lines);
        Assert.Contains("AbilityOneButton: ability one: Left Button", lines);
        Assert.Contains("BoostButton: boost: Space", lines);
        Assert.Equal("<Keyboard>/e", PlayerPrefs.GetString("ABILITY_FOUR"));

        Assert.Contains("InputText: press key to map to thrust up", s.run("click ThrustUpButton"));
        // Binding D to thrust up takes it away from thrust right, which then shows NOT SET! and
        // gets a different saved path.
        lines = s.run("bind <Keyboard>/d");
        Assert.Contains("ThrustUpButton: thrust up: D", lines);
        Assert.Contains("ThrustRightButton: thrust right: NOT SET!", lines);
        Assert.Equal(("<Keyboard>/d", "<Keyboard>/["), (PlayerPrefs.GetString("THRUST_UP"), PlayerPrefs.GetString("THRUST_RIGHT")));

        s.run("click ThrustUpButton");
        Assert.DoesNotContain("ThrustRightButton: thrust right: D", s.run("bind <Keyboard>/d"));
        Assert.Equal("thrust up: D", Game.text("ThrustUpButton"));

        s.run("click AbilityFourButton");
        // Escape cancels the prompt, which hides it and keeps both the old key and its saved path.
        lines = s.run("bind <Keyboard>/escape");
        Assert.Contains("hidden: InputText", lines);
        Assert.Equal("ability four: E", Game.text("AbilityFourButton"));
        Assert.Equal("<Keyboard>/e", PlayerPrefs.GetString("ABILITY_FOUR"));

        lines = s.run("click DefaultButton");
        Assert.Contains("ThrustUpButton: thrust up: W", lines);
        Assert.Contains("ThrustRightButton: thrust right: D", lines);
        Assert.Equal("<Keyboard>/d", PlayerPrefs.GetString("THRUST_RIGHT"));

        s.run("click ControllerButton");
        Assert.NotNull(Game.find("ControllerLayout"));
        Assert.Null(Game.find("ThrustUpButton"));
        s.run("click ControllerButton");
        Assert.Null(Game.find("ControllerLayout"));
        Assert.NotNull(Game.find("ThrustUpButton"));
    }

    [Fact]
    public void missingOrEmptySavedKeysGetTheirDefaults()
    {
        string prefs = Game.newPrefsFile();
        Game.start(prefs: prefs);
        // An empty saved path falls back to the action's default and is saved again, while a
        // stored custom key such as B is kept.
        PlayerPrefs.SetString("THRUST_UP", "");
        PlayerPrefs.SetString("BOOST", "<Keyboard>/b");
        Session s = Game.start(prefs: prefs);
        var lines = s.run("click ControlsButton");
        Assert.Contains("ThrustUpButton: thrust up: W", lines);
        Assert.Contains("BoostButton: boost: B", lines);
        Assert.Equal("<Keyboard>/w", PlayerPrefs.GetString("THRUST_UP"));
        Assert.Equal("<Keyboard>/a", PlayerPrefs.GetString("THRUST_LEFT"));
    }

    [Fact]
    public void theStatsPanelShowsTheSavedLifetimeCounts()
    {
        string prefs = Game.newPrefsFile();
        Game.start(prefs: prefs);
        PlayerPrefs.SetInt("EnemiesKilled", 12);
        PlayerPrefs.SetInt("AsteroidsKilled", 7);
        PlayerPrefs.SetInt("BossesKilled", 2);
        var lines = Game.start(prefs: prefs).run("click StatsButton");
        Assert.Contains("EnemiesKilledText: Enemies Killed: 12", lines);
        Assert.Contains("AsteroidsKilledText: Asteroids Killed: 7", lines);
        Assert.Contains("BossesKilledText: Bosses Killed: 2", lines);
    }

    /// <summary>
    /// Quitting works both by click and by keyboard, where left wraps to QuitButton and Select
    /// presses it.
    /// </summary>
    [Theory]
    [InlineData("click QuitButton")]
    [InlineData("LeftKeyboard", "SelectKeyboard")]
    public void quitEndsTheProgram(params string[] lines)
    {
        Session s = Game.start();
        foreach (string line in lines) s.run(line);
        Assert.True(Application.quitRequested);
        Assert.True(s.ended);
    }

    [Fact]
    public void aNewRandomSongStartsWhenOneEndsAndNeverTheSameTwice()
    {
        Session s = Game.start();
        AudioSource music = Game.get<MusicPlayerManager>().audioSource;
        var played = new List<string>();
        float last = float.MaxValue;
        // A new song is counted whenever the playback time falls below the previous frame's time,
        // or when playback resumes after a frame with nothing playing.
        for (int frame = 0; frame < 4500; frame++)
        {
            if (music.isPlaying && music.time < last) played.Add(music.clip.name);
            last = music.isPlaying ? music.time : float.MaxValue;
            Engine.step();
        }
        for (int i = 1; i < played.Count; i++) Assert.NotEqual(played[i - 1], played[i]);
        // Over 4500 frames at least ten songs play, drawn from exactly three clips, and no clip
        // plays twice in a row.
        Assert.True(played.Count >= 10);
        Assert.Equal(3, new HashSet<string>(played).Count);

        AudioSource click = Game.get<MainMenuSFXManager>().audioSource;
        // The click sound plays only once a button has been clicked.
        Assert.False(click.isPlaying);
        s.run("click StatsButton");
        Assert.True(click.isPlaying);
    }
}
