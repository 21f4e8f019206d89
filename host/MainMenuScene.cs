/*
 * Assembles the main menu in three groups. A holder object carries the sound, input-method and
 * Steam components. A canvas holds the buttons and the settings, leaderboard, stats, loading and
 * controls panels, which start hidden. A MainMenuManager object carries the scripts that receive
 * references to those buttons, panels and texts. Every reference the inspector would hold is
 * assigned right after its objects exist, and ControlsManager's private action fields are filled
 * through setAction.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Builds the MainMenu scene from the real scripts with the values the inspector would hold.
/// </summary>
static class MainMenuScene
{
    public static void build(bool steamBuild)
    {
        // Moves the camera ten units back along negative z from the scene's objects at z 0.
        Ui.camera().transform.position = new Vector3(0, 0, -10);

        // Kept across scenes by SoundSettingsManager; a new one comes with every menu load. It is
        // built, and so wakes, before the music player, which reads the saved level in its Awake.
        var holder = Ui.obj("SoundSettingsHolder");
        holder.tag = "SoundSettingsHolder";
        var sound = holder.AddComponent<SoundSettingsManager>();
        // The settings labels below read 5, 5 and On to match these starting values.
        sound.musicLevel = 5;
        sound.sfxLevel = 5;
        sound.screenShake = true;
        holder.AddComponent<InputMethodHolder>().isOnMainMenu = true;
        // steamBuild goes only to SteamStatsManager; SteamLeaderboardManager is added with its
        // defaults.
        holder.AddComponent<SteamStatsManager>().isSteamBuild = steamBuild;
        holder.AddComponent<SteamLeaderboardManager>();
        Ui.backdropAndMusic();

        // Every UI element hangs under this canvas; panels are made with a false flag, so they
        // start inactive.
        Transform canvas = Ui.obj("Canvas").AddComponent<Canvas>().transform;
        var title = Ui.text("Title", canvas, "SPACE SHOOTER").gameObject;
        Button start = Ui.button("StartButton", canvas, "Start");
        Button controls = Ui.button("ControlsButton", canvas, "Controls");
        Button settings = Ui.button("SettingsButton", canvas, "Settings");
        Button leaderboard = Ui.button("LeaderboardButton", canvas, "Leaderboard");
        Button stats = Ui.button("StatsButton", canvas, "Stats");
        Button quit = Ui.button("QuitButton", canvas, "Quit");

        // MainMenuButtonManager later receives both the panel and its text.
        var loadingPanel = Ui.obj("LoadingPanel", canvas, false);
        TextMeshProUGUI loadingText = Ui.text("LoadingText", loadingPanel.transform, "Loading...");

        var settingsPanel = Ui.obj("SettingsPanel", canvas, false);
        // These three are text buttons, whose TextMeshProUGUI sits on the button object itself;
        // the settings list given to MainMenuInputManager relies on that when it calls
        // GetComponent on them.
        Button sfx = Ui.textButton("SfxButton", settingsPanel.transform, "< Sound Effects: 5 >");
        Button musicButton = Ui.textButton("MusicButton", settingsPanel.transform, "< Music: 5 >");
        Button shake = Ui.textButton("ScreenShakeButton", settingsPanel.transform, "Screen Shake: On");
        Button settingsBack = Ui.button("SettingsBackButton", settingsPanel.transform, "Back");
        // The arrow objects take clicks through MainMenuSFXController and MainMenuMusicController,
        // and isVolumeUp sets the direction of each.
        Ui.clickable<MainMenuSFXController>("SfxUpArrow", settingsPanel.transform).isVolumeUp = true;
        Ui.clickable<MainMenuSFXController>("SfxDownArrow", settingsPanel.transform).isVolumeUp = false;
        Ui.clickable<MainMenuMusicController>("MusicUpArrow", settingsPanel.transform).isVolumeUp = true;
        Ui.clickable<MainMenuMusicController>("MusicDownArrow", settingsPanel.transform).isVolumeUp = false;

        var leaderboardPanel = Ui.obj("LeaderboardPanel", canvas, false);
        Ui.text("LeaderboardTitle", leaderboardPanel.transform, "Leaderboard");
        // An empty parent for leaderboard rows; MainMenuLeaderBoardDisplayer receives it together
        // with the ScoreRow prefab.
        var scoreHolder = Ui.obj("ScoreHolder", leaderboardPanel.transform);
        Button prev = Ui.button("PrevPageButton", leaderboardPanel.transform, "<");
        Button next = Ui.button("NextPageButton", leaderboardPanel.transform, ">");
        Button leaderboardBack = Ui.button("LeaderboardBackButton", leaderboardPanel.transform, "Back");

        var statsPanel = Ui.obj("StatsPanel", canvas, false);
        // These start blank; their references go to StatsDisplayer below.
        TextMeshProUGUI enemiesKilled = Ui.text("EnemiesKilledText", statsPanel.transform, "");
        TextMeshProUGUI asteroidsKilled = Ui.text("AsteroidsKilledText", statsPanel.transform, "");
        TextMeshProUGUI bossesKilled = Ui.text("BossesKilledText", statsPanel.transform, "");
        Button statsBack = Ui.button("StatsBackButton", statsPanel.transform, "Back");

        // The controls scripts sit on the panel, so they wake when it first opens and find its
        // button labels active.
        var controlsPanel = Ui.obj("ControlsPanel", canvas, false);
        var keyboard = Ui.obj("KeyboardControls", controlsPanel.transform);
        var remaps = new List<Button>();
        // The order of these names fixes the indexes read below: index 0 is ThrustUp and index 8
        // is Boost, matching the ControlsManager button fields and the setAction calls. Each remap
        // button starts with an empty label.
        foreach (string name in new[] { "ThrustUp", "ThrustDown", "ThrustLeft", "ThrustRight", "AbilityOne", "AbilityTwo", "AbilityThree", "AbilityFour", "Boost" })
        {
            remaps.Add(Ui.button(name + "Button", keyboard.transform, ""));
        }
        Button defaults = Ui.button("DefaultButton", keyboard.transform, "Default");
        // The controller layout starts inactive while the keyboard layout stays active;
        // ControlsManager receives both holders.
        var controller = Ui.obj("ControllerControls", controlsPanel.transform, false);
        Ui.text("ControllerLayout", controller.transform, "Left stick: thrust   Right stick: aim   Triggers and bumpers: abilities   A: boost");
        Button controllerButton = Ui.button("ControllerButton", controlsPanel.transform, "Controller");
        Button controlsBack = Ui.button("ControlsBackButton", controlsPanel.transform, "Back");
        var inputPanel = Ui.obj("InputPanel", controlsPanel.transform, false);
        TextMeshProUGUI inputText = Ui.text("InputText", inputPanel.transform, "");

        // The Back button serves here as doneButton and on MainMenuButtonManager as
        // quitControlsButton, so both scripts act on the same object.
        var controlsManager = controlsPanel.AddComponent<ControlsManager>();
        controlsManager.inputPanel = inputPanel;
        controlsManager.inputText = inputText;
        controlsManager.thrustUpButton = remaps[0];
        controlsManager.thrustDownButton = remaps[1];
        controlsManager.thrustLeftButton = remaps[2];
        controlsManager.thrustRightButton = remaps[3];
        controlsManager.abilityOneButton = remaps[4];
        controlsManager.abilityTwoButton = remaps[5];
        controlsManager.abilityThreeButton = remaps[6];
        controlsManager.abilityFourButton = remaps[7];
        controlsManager.boostButton = remaps[8];
        controlsManager.doneButton = controlsBack.gameObject;
        controlsManager.defaultButton = defaults.gameObject;
        controlsManager.controllerButton = controllerButton.gameObject;
        controlsManager.controllerUiHolder = controller;
        controlsManager.keyboardUiHolder = keyboard;
        // Each name must match a private field of ControlsManager exactly; an unknown name makes
        // GetField return null and the SetValue call throw.
        setAction(controlsManager, "thrustUpAction", GameData.thrustUp);
        setAction(controlsManager, "thrustDownAction", GameData.thrustDown);
        setAction(controlsManager, "thrustLeftAction", GameData.thrustLeft);
        setAction(controlsManager, "thrustRightAction", GameData.thrustRight);
        setAction(controlsManager, "abilityOneAction", GameData.abilityOne);
        setAction(controlsManager, "abilityTwoAction", GameData.abilityTwo);
        setAction(controlsManager, "abilityThreeAction", GameData.abilityThree);
        setAction(controlsManager, "abilityFourAction", GameData.abilityFour);
        setAction(controlsManager, "boostAction", GameData.boost);
        // Placed on the same panel as ControlsManager, so it is inactive until that panel first
        // opens.
        controlsPanel.AddComponent<MainMenuControlPlayerPrefs>();

        // The row is registered through Engine.prefab, and the returned object then gets its three
        // text children, Rank, Name and Points, in that order.
        var scoreRow = Engine.prefab(Ui.obj("ScoreRow"));
        Ui.text("Rank", scoreRow.transform, "");
        Ui.text("Name", scoreRow.transform, "");
        Ui.text("Points", scoreRow.transform, "");

        var manager = Ui.obj("MainMenuManager");
        manager.tag = "MainMenuManager";
        var buttons = manager.AddComponent<MainMenuButtonManager>();
        buttons.startButton = start;
        buttons.settingsButton = settings;
        buttons.leaderBoardButton = leaderboard;
        buttons.controlsButton = controls;
        buttons.statsButton = stats;
        // quitStatsButton and backLeaderBoardButton are the Back buttons of the stats and
        // leaderboard panels.
        buttons.quitControlsButton = controlsBack;
        buttons.quitStatsButton = statsBack;
        buttons.quitButton = quit;
        buttons.leaderBoardPanel = leaderboardPanel;
        buttons.backLeaderBoardButton = leaderboardBack;
        buttons.settingsPanel = settingsPanel;
        buttons.loadingPanel = loadingPanel;
        buttons.controlsPanel = controlsPanel;
        buttons.statsPanel = statsPanel;
        buttons.loadingText = loadingText;
        buttons.title = title;
        buttons.sfxButton = sfx;
        buttons.musicButton = musicButton;
        buttons.screenShakeButton = shake;
        buttons.settingsQuitButton = settingsBack;

        // Highlight colours come from Ui.selected and Ui.unselected, and each list below follows
        // the order its buttons were created in above.
        var input = manager.AddComponent<MainMenuInputManager>();
        input.selectedColor = Ui.selected;
        input.unselectedColor = Ui.unselected;
        input.mainMenuButtons = new List<GameObject> { start.gameObject, controls.gameObject, settings.gameObject, leaderboard.gameObject, stats.gameObject, quit.gameObject };
        // Ui.label reaches the Back button's text, since a plain button keeps its label apart from
        // the button object, unlike the three text buttons.
        input.settingsTexts = new List<TextMeshProUGUI>
        {
            sfx.GetComponent<TextMeshProUGUI>(), musicButton.GetComponent<TextMeshProUGUI>(), shake.GetComponent<TextMeshProUGUI>(), Ui.label(settingsBack)
        };
        input.leaderboardButtons = new List<GameObject> { prev.gameObject, next.gameObject, leaderboardBack.gameObject };

        var displayer = manager.AddComponent<MainMenuLeaderBoardDisplayer>();
        displayer.scoreHolder = scoreHolder;
        displayer.scoreUiPrefab = scoreRow;
        displayer.nextPageButton = next;
        displayer.prevPageButton = prev;

        // The leaderboard starts with an empty score list.
        manager.AddComponent<LeaderBoardManager>().scores = new List<Score>();

        var statsDisplayer = manager.AddComponent<StatsDisplayer>();
        statsDisplayer.enemiesKilledText = enemiesKilled;
        statsDisplayer.asteroidsKilledText = asteroidsKilled;
        statsDisplayer.bossesKilledText = bossesKilled;

        // The click sound gets its own AudioSource on the manager, which is handed to
        // MainMenuSFXManager.
        var menuSound = manager.AddComponent<AudioSource>();
        menuSound.clip = GameData.menuSound;
        manager.AddComponent<MainMenuSFXManager>().audioSource = menuSound;
        // PlayerInput is added last, with default settings.
        manager.AddComponent<PlayerInput>();
    }

    /// <summary>
    /// The action references are private serialized fields, set here as the inspector sets them.
    /// </summary>
    static void setAction(ControlsManager controls, string field, InputActionReference reference) =>
        typeof(ControlsManager).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(controls, reference);
}
