/*
 * Handles main-menu navigation. Each menu button hides the title and main buttons, opens its
 * panel, and tells MainMenuInputManager the new MenuState. Each back button reverses that and sets
 * MenuState.MainMenu. The settings panel steps sound effects and music levels around a 0–10 range
 * and toggles screen shake, all through the tagged SoundSettingsManager. Start loads the game
 * scene after a short delay and pulses the loading text while waiting.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuButtonManager : MonoBehaviour
{
    public Button startButton;
    public Button settingsButton;
    public Button leaderBoardButton;
    public Button controlsButton;
    public Button statsButton;
    public Button quitControlsButton;
    public Button quitStatsButton;
    public Button quitButton;
    public GameObject leaderBoardPanel;
    public Button backLeaderBoardButton;
    public GameObject settingsPanel;
    public GameObject loadingPanel;
    public GameObject controlsPanel;
    public GameObject statsPanel;
    public TextMeshProUGUI loadingText;
    public GameObject title;
    public Button sfxButton;
    public Button musicButton;
    public Button screenShakeButton;
    public Button settingsQuitButton;

    private SoundSettingsManager soundSettingsManager;

    /// <summary>
    /// Set only by startButtonClicked. While true, Update pulses the loading text.
    /// </summary>
    private bool loading = false;

    private MainMenuLeaderBoardDisplayer leaderBoardDisplayer;

    private StatsDisplayer statsDisplayer;

    private MusicPlayerManager musicPlayerManager;

    private MainMenuSFXManager sfxManager;

    private MainMenuInputManager mainMenuInputManager;

    void Awake()
    {
        // Relies on scene objects tagged "SoundSettingsHolder" and "MusicManager". Start also
        // reads InputMethodHolder from the first of these.
        soundSettingsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder")
            .GetComponent<SoundSettingsManager>();
        leaderBoardDisplayer = gameObject.GetComponent<MainMenuLeaderBoardDisplayer>();
        statsDisplayer = gameObject.GetComponent<StatsDisplayer>();
        musicPlayerManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicPlayerManager>();
        sfxManager = gameObject.GetComponent<MainMenuSFXManager>();
        mainMenuInputManager = gameObject.GetComponent<MainMenuInputManager>();
        //button listeners
        startButton.onClick.AddListener(startButtonClicked);
        settingsButton.onClick.AddListener(settingsButtonClicked);
        controlsButton.onClick.AddListener(controlsButtonClicked);
        statsButton.onClick.AddListener(statsButtonClicked);
        quitControlsButton.onClick.AddListener(backFromControlsClicked);
        quitStatsButton.onClick.AddListener(backFromStatsClicked);
        leaderBoardButton.onClick.AddListener(leaderBoardButtonClicked);
        quitButton.onClick.AddListener(quitButtonClicked);
        backLeaderBoardButton.onClick.AddListener(backLeaderBoardButtonPressed);
        screenShakeButton.onClick.AddListener(screenShakeButtonPressed);
        settingsQuitButton.onClick.AddListener(exitSettingsButtonPressed);
    }

    private void Start()
    {
        // Tells InputMethodHolder the menu is active, so input-method changes here do not reach a
        // cursor manager.
        GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<InputMethodHolder>().loadedMainMenu();
    }

    // Update is called once per frame
    void Update()
    {
        if (loading)
        {
            // Only alpha changes. PingPong(Time.time, 1) rises from 0 to 1 and back every 2
            // seconds; at t = 1.5 the alpha is 0.5.
            loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b,
                Mathf.PingPong(Time.time, 1));
        }
    }

    public void startButtonClicked()
    {
        sfxManager.playGenericSound();
        loading = true;
        showLoadingPanel();
        hideAllButtons();
        // The coroutine runs on this component, so the scene load continues while the menu buttons
        // stay hidden.
        StartCoroutine(loadGameScene());
    }

    public void leaderBoardButtonClicked()
    {
        sfxManager.playGenericSound();
        leaderBoardPanel.SetActive(true);
        hideAllButtons();
        leaderBoardDisplayer.displayScores();
        mainMenuInputManager.setState(MenuState.Leaderboard);
    }

    public void settingsButtonClicked()
    {
        sfxManager.playGenericSound();
        hideAllButtons();
        showSettingsPanel();
        mainMenuInputManager.setState(MenuState.Settings);
    }

    public void controlsButtonClicked()
    {
        sfxManager.playGenericSound();
        hideAllButtons();
        controlsPanel.SetActive(true);
        mainMenuInputManager.setState(MenuState.Controls);
    }

    public void statsButtonClicked()
    {
        sfxManager.playGenericSound();
        hideAllButtons();
        statsPanel.SetActive(true);
        statsDisplayer.displayStats();
        mainMenuInputManager.setState(MenuState.Stats);
    }

    public void backFromControlsClicked()
    {
        sfxManager.playGenericSound();
        controlsPanel.SetActive(false);
        showAllButtons();
        
        mainMenuInputManager.setState(MenuState.MainMenu);
    }

    public void backFromStatsClicked()
    {
        sfxManager.playGenericSound();
        statsPanel.SetActive(false);
        showAllButtons();
        mainMenuInputManager.setState(MenuState.MainMenu);
    }

    public void quitButtonClicked()
    {
        sfxManager.playGenericSound();
        Application.Quit();
    }

    public void backLeaderBoardButtonPressed()
    {
        sfxManager.playGenericSound();
        leaderBoardPanel.SetActive(false);
        showAllButtons();
        
        mainMenuInputManager.setState(MenuState.MainMenu);
    }

    /// <summary>
    /// Wraps from 10 to 0. Volume is updated before the click sound plays, so the sound uses the
    /// new level.
    /// </summary>
    public void sfxUpButtonPressed()
    {
        var currentSetting = soundSettingsManager.sfxLevel;
        currentSetting++;
        if (currentSetting > 10)
        {
            currentSetting = 0;
        }

        soundSettingsManager.setNewSfxLevel(currentSetting);
        setSfxButtonText();
        sfxManager.updateVolumeSettings(currentSetting);
        sfxManager.playGenericSound();
    }

    /// <summary>
    /// Wraps from 0 to 10, the reverse of sfxUpButtonPressed.
    /// </summary>
    public void sfxDownButtonPressed()
    {
        var currentSetting = soundSettingsManager.sfxLevel;
        currentSetting--;

        if (currentSetting < 0)
        {
            currentSetting = 10;
        }

        soundSettingsManager.setNewSfxLevel(currentSetting);
        setSfxButtonText();
        sfxManager.updateVolumeSettings(currentSetting);
        sfxManager.playGenericSound();
    }

    /// <summary>
    /// Stores the new level, then has the music player reread the settings. Values wrap past 10 to
    /// 0.
    /// </summary>
    public void musicUpButtonPressed()
    {
        var currentSetting = soundSettingsManager.musicLevel;
        currentSetting++;
        if (currentSetting > 10)
        {
            currentSetting = 0;
        }

        soundSettingsManager.setNewMusicLevel(currentSetting);
        setMusicButtonText();
        sfxManager.playGenericSound();
        musicPlayerManager.updateSoundSettings();
    }

    /// <summary>
    /// Steps down with wraparound, so 0 becomes 10.
    /// </summary>
    public void musicDownButtonPressed()
    {
        var currentSetting = soundSettingsManager.musicLevel;
        currentSetting--;

        if (currentSetting < 0)
        {
            currentSetting = 10;
        }

        soundSettingsManager.setNewMusicLevel(currentSetting);
        setMusicButtonText();
        sfxManager.playGenericSound();
        musicPlayerManager.updateSoundSettings();
    }

    public void screenShakeButtonPressed()
    {
        bool currentSetting = soundSettingsManager.screenShake;
        currentSetting = !currentSetting;
        soundSettingsManager.setScreenShake(currentSetting);
        setScreenShakeText();
        sfxManager.playGenericSound();
    }

    public void exitSettingsButtonPressed()
    {
        hideSettingsPanel();
        showAllButtons();
        sfxManager.playGenericSound();
        mainMenuInputManager.setState(MenuState.MainMenu);
    }

    /// <summary>
    /// Hides the same seven objects that showAllButtons restores.
    /// </summary>
    void hideAllButtons()
    {
        title.SetActive(false);
        startButton.gameObject.SetActive(false);
        controlsButton.gameObject.SetActive(false);
        settingsButton.gameObject.SetActive(false);
        leaderBoardButton.gameObject.SetActive(false);
        statsButton.gameObject.SetActive(false);
        quitButton.gameObject.SetActive(false);
    }

    void showAllButtons()
    {
        title.SetActive(true);
        startButton.gameObject.SetActive(true);
        controlsButton.gameObject.SetActive(true);
        settingsButton.gameObject.SetActive(true);
        leaderBoardButton.gameObject.SetActive(true);
        statsButton.gameObject.SetActive(true);
        quitButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Refreshes all three labels before showing the panel, so it never shows stale values.
    /// </summary>
    void showSettingsPanel()
    {
        setSfxButtonText();
        setMusicButtonText();
        setScreenShakeText();
        settingsPanel.SetActive(true);
    }

    void hideSettingsPanel()
    {
        settingsPanel.SetActive(false);
    }

    /// <summary>
    /// Reads the label straight from the button's own GameObject, not a child. The text is "&lt;
    /// Sound Effects: N &gt;".
    /// </summary>
    void setSfxButtonText()
    {
        sfxButton.gameObject.GetComponent<TextMeshProUGUI>().text =
            "< Sound Effects: " + soundSettingsManager.sfxLevel.ToString() + " >";
    }

    void setMusicButtonText()
    {
        musicButton.gameObject.GetComponent<TextMeshProUGUI>().text =
            "< Music: " + soundSettingsManager.musicLevel.ToString() + " >";
    }

    void setScreenShakeText()
    {
        string text = "";
        if (soundSettingsManager.screenShake)
        {
            text = "On";
        }
        else
        {
            text = "Off";
        }

        screenShakeButton.gameObject.GetComponent<TextMeshProUGUI>().text = "Screen Shake: " + text;
    }

    void showLoadingPanel()
    {
        loadingPanel.SetActive(true);
    }

    /// <summary>
    /// Waits 2 seconds, then loads "SampleScene" asynchronously, yielding once per frame until it
    /// finishes.
    /// </summary>
    IEnumerator loadGameScene()
    {
        yield return new WaitForSeconds(2);
        AsyncOperation async = SceneManager.LoadSceneAsync("SampleScene");
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
