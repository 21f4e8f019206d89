/*
 * Opens and closes the in-game pause menu and applies the settings changed from it. togglePause
 * flips isPaused, freezes or restores Time.timeScale, and swaps the gameplay UI and crosshair for
 * the pause panel and pointer, refreshing its texts and highlight. Each settings handler writes
 * the new value to SoundSettingsManager, updates the matching audio manager, plays a menu sound
 * and redraws the button text. Awake sets up SoundSettingsManager and the listeners, and the other
 * managers are read from ClassManager.instance in Start, so togglePause relies on Start having
 * run.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


// handles toggling the pause menu
public class PauseManager : MonoBehaviour
{

    public bool isPaused;

    public GameObject pausePanel;

    public Button viewAllStatsButton;
    public Button sfxButton;
    public Button musicButton;
    public Button screenShakeButton;
    public Button quitButton;

    
    private UiManager uiManager;
    private PlayerAbilityController playerAbilityController;
    private PlayerDamageTaker playerDamageTaker;
    private SoundSettingsManager soundSettingsManager;
    private CursorManager cursorManager;
    private MusicPlayerManager musicPlayerManager;
    private SFXManager sfxManager;
    
    // holds a refrence to the all stats panel
    private AllStatsPanelManager allStatsPanelManager;
    
    private SteamStatsManager steamStatsManager;
    
    // so we can change input types
    private InputManager inputManager;
    
    private PauseButtonManager pauseButtonManager;

    private void Awake() {
        soundSettingsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SoundSettingsManager>();
        
        // add listeners to the buttons
        viewAllStatsButton.onClick.AddListener(viewAllStatsButtonPressed);
        // sfxButton and musicButton get no listener here; their changes come from
        // PauseSFXController, PauseMusicController and PauseButtonManager.
        screenShakeButton.onClick.AddListener(screenShakeButtonPressed);
        quitButton.onClick.AddListener(quitButtonPressed);
    }

    void Start() {

        allStatsPanelManager = ClassManager.instance.allStatsPanelManager;
        musicPlayerManager = ClassManager.instance.musicPlayerManager;
        playerDamageTaker = ClassManager.instance.playerDamageTaker;
        uiManager = ClassManager.instance.uiManager;
        playerAbilityController = ClassManager.instance.playerAbilityController;
        inputManager = ClassManager.instance.inputManager;
        cursorManager = ClassManager.instance.cursorManager;
        sfxManager = ClassManager.instance.sfxManager;
        
        steamStatsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamStatsManager>();

        pauseButtonManager = ClassManager.instance.pauseButtonManager;
    }
    


    public void togglePause() {
        isPaused = !isPaused;
        
        if (isPaused) {
            // Time.timeScale is 0 while paused; realtime waits and Update calls still run.
            Time.timeScale = 0;
            
            // hide ui
            uiManager.hideUi();
            playerDamageTaker.hideUi();
            playerAbilityController.hideAbilityUi();

            cursorManager.setCursorToPointer();


            // show pause panel
            pausePanel.SetActive(true);

            // Refreshed on every open so the texts match the current SoundSettingsManager values.
            setMusicButtonText();
            setSfxButtonText();
            setScreenShakeButtonText();

            pauseButtonManager.setButtonStates();

        }
        else {
            Time.timeScale = 1;
            
            // show ui
            uiManager.showUi();
            playerAbilityController.showAbilityUi();
            playerDamageTaker.showUi();
            
            // hide pause panel
            pausePanel.SetActive(false);
            
            cursorManager.setCursorToCrossHair();
        }
    }

    /// <summary>
    /// Time.timeScale is still 0 here, so the game stays paused.
    /// </summary>
    public void returnFromAllStatsPanel() {
        pausePanel.SetActive(true);
    }
    
    // called when the view all stats button is presssed
    public void viewAllStatsButtonPressed() {
        pausePanel.SetActive(false);
        sfxManager.playGenericMenuSound();
        allStatsPanelManager.showPanel(true);
        // Input is routed to the stats panel while it is open.
        inputManager.setInputType(InputType.ALL_STATS_PAUSE_PANEL);
    }

    public void sfxUpPressed() {
        int level = soundSettingsManager.sfxLevel;
        level++;
        // Levels wrap: 10 up becomes 0 here, and 0 down becomes 10 in sfxDownPressed.
        if (level > 10) level = 0;
        
        soundSettingsManager.setNewSfxLevel(level);
        // The volume is updated before the menu sound so that sound plays at the new level.
        sfxManager.updateVolumeSettings(level);
        sfxManager.playGenericMenuSound();
        
        setSfxButtonText();
    }

    public void sfxDownPressed() {
        int level = soundSettingsManager.sfxLevel;
        level--;
        if (level < 0) level = 10;
        
        soundSettingsManager.setNewSfxLevel(level);
        sfxManager.updateVolumeSettings(level);
        sfxManager.playGenericMenuSound();
        
        setSfxButtonText();
    }

    public void musicUpPressed() {
        int level = soundSettingsManager.musicLevel;
        level++;
        if (level > 10) level = 0;
        
        soundSettingsManager.setNewMusicLevel(level);
        sfxManager.playGenericMenuSound();
        
        setMusicButtonText();
        // Reads the level back from SoundSettingsManager, so it must come after setNewMusicLevel.
        musicPlayerManager.updateSoundSettings();
    }

    public void musicDownPressed() {
        int level = soundSettingsManager.musicLevel;
        level--;
        if (level < 0) level = 10;
        
        soundSettingsManager.setNewMusicLevel(level);
        sfxManager.playGenericMenuSound();
        
        setMusicButtonText();
        musicPlayerManager.updateSoundSettings();
    }

    public void screenShakeButtonPressed() {
        bool shake = soundSettingsManager.screenShake;
        shake = !shake;
        
        soundSettingsManager.setScreenShake(shake);
        sfxManager.playGenericMenuSound();

        setScreenShakeButtonText();
    }

    public void quitButtonPressed() {
        steamStatsManager.savePlayerPrefs(); 
        sfxManager.playGenericMenuSound();
        // Time.timeScale is global and survives scene loads; without this reset the main menu
        // would load at 0.
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }

    private void setSfxButtonText() {
        // Example text: "< Sound Effects: 7 >".
        sfxButton.gameObject.GetComponent<TextMeshProUGUI>().text = "< Sound Effects: " + soundSettingsManager.sfxLevel + " >";
    }

    private void setMusicButtonText() {
        musicButton.gameObject.GetComponent<TextMeshProUGUI>().text = "< Music: " + soundSettingsManager.musicLevel + " >";
    }

    private void setScreenShakeButtonText() {
        String state;
        if (soundSettingsManager.screenShake) state = "On";
        else state = "Off";
        screenShakeButton.gameObject.GetComponent<TextMeshProUGUI>().text = "Screen Shake: " + state;
    }


}
