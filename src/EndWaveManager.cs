/*
 * Ends a wave either by countdown or by the player's death, then routes to the shop or to the
 * game-over panel. startCoroutineForEndingWave is the entry point: it stops any ending already
 * running and starts the coroutine again. The coroutine halts spawning, then plays a three-second
 * countdown or a one-second death animation before calling endWave. endWave resets asteroids,
 * enemies, player position and abilities, saves stats, then shows either the shop or the game-over
 * stats. The game-over buttons reload scenes or open the score-submission panel, and each one
 * switches the input mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class EndWaveManager : MonoBehaviour
{

    public GameObject gameOverPanel;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI killText;
    public TextMeshProUGUI asteroidText;
    public TextMeshProUGUI waveText;

    public Button submitHighScoreButton;
    public Button retryButton;
    public Button mainMenuButton;

    public GameObject submitHighScorePanel;

    /// <summary>
    /// Holds the running ending coroutine so a later call can stop it before starting a fresh one.
    /// </summary>
    private IEnumerator startEnding;
    private bool fromDeath;
    /// <summary>
    /// Set once the death ending starts, so repeated death reports don't replay the sound and
    /// animation; endWave clears it again.
    /// </summary>
    private bool alreadyKilled = false;

    private AsteroidManager asteroidManager;
    private PlayerMovement playerMovement;
    private InputManager inputManager;
    private ShopManager shopManager;
    private ScoreManager scoreManager;
    private EnemyManager enemyManager;
    private WaveManager waveManager;
    private PlayerDamageTaker playerDamageTaker;
    private GameObject player;
    private ParticleSystem playerDeathParticleSystem;
    private UiManager uiManager;
    private PlayerAbilityController playerAbilityController;
    private CursorManager cursorManager;
    private SFXManager sfxManager;
    private SubmitScoreManager submitScoreManager;
    private StatsManager statsManager;
    private SteamStatsManager steamStatsManager;
    private QuestUiTracker questUiTracker;

    void Awake() {
        // Created here so the StopCoroutine call in startCoroutineForEndingWave has an enumerator
        // to stop even on the first call.
        startEnding = startEndingWave();
    }

    private void Start() {
        asteroidManager = ClassManager.instance.asteroidManager;
        playerMovement = ClassManager.instance.playerMovement;
        inputManager = ClassManager.instance.inputManager;
        shopManager = ClassManager.instance.shopManager;
        scoreManager = ClassManager.instance.scoreManager;
        enemyManager = ClassManager.instance.enemyManager;
        waveManager = ClassManager.instance.waveManager;
        playerAbilityController = ClassManager.instance.playerAbilityController;
        playerDamageTaker = ClassManager.instance.playerDamageTaker;
        statsManager = ClassManager.instance.statsManager;
        uiManager = ClassManager.instance.uiManager;
        player = ClassManager.instance.player;
        cursorManager = ClassManager.instance.cursorManager;
        sfxManager = ClassManager.instance.sfxManager;
        submitScoreManager = ClassManager.instance.submitScoreManager;
        questUiTracker = ClassManager.instance.questUiTracker;

        // This component is looked up by tag rather than through ClassManager, so an object with
        // that tag must exist in the scene or Start throws.
        steamStatsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamStatsManager>();

        // The death effect is taken from the player's second child, while deadPlayerAnimation
        // hides the first child.
        playerDeathParticleSystem = player.transform.GetChild(1).GetComponent<ParticleSystem>();

        submitHighScoreButton.onClick.AddListener(submitHighScoreButtonPressed);
        retryButton.onClick.AddListener(retryButtonPressed);
        mainMenuButton.onClick.AddListener(mainMenuButtonPressed);
    }

    public void startCoroutineForEndingWave(bool dead) {
        // A death reported while the death ending is already running is dropped. A non-death call
        // still goes through, and a death during the countdown replaces the countdown with the
        // death ending.
        if (dead && alreadyKilled) {
            return;
        } else if (dead && !alreadyKilled) {
            sfxManager.playPlayerDeathSound();
        }
        fromDeath = dead;
        playerAbilityController.playerDied();
        inputManager.waveEnded();
        // Stopping and recreating the coroutine means a new call cancels an ending in progress
        // instead of running two endings side by side.
        StopCoroutine(startEnding);
        startEnding = startEndingWave();
        StartCoroutine(startEnding);
    }

    private IEnumerator startEndingWave() {
        waveManager.spawning = false; // Stop spawning new asteroids or enemies

        if (fromDeath) {
            alreadyKilled = true;
            deadPlayerAnimation();
            inputManager.setInputType(InputType.Shop);
            // The player sees one second of the death animation before endWave shows the game-over
            // panel.
            yield return new WaitForSeconds(1f);
            endWave(true);
        }
        else {
            uiManager.showMessage("Wave Ending in 3...");
            yield return new WaitForSeconds(1);

            uiManager.showMessage("Wave Ending in 2...");
            yield return new WaitForSeconds(1);

            uiManager.showMessage("Wave Ending in 1...");
            yield return new WaitForSeconds(1);

            uiManager.stopShowingMessage();
            endWave(false);
        }
    }

    public void backFromSubmitScorePanel() {
        submitHighScorePanel.SetActive(false);
        gameOverPanel.SetActive(true);
        inputManager.setInputType(InputType.GameOver);
    }

    /// <summary>
    /// Swaps the game-over panel for the submission panel; backFromSubmitScorePanel reverses the
    /// swap and restores GameOver input.
    /// </summary>
    public void submitHighScoreButtonPressed() {
        gameOverPanel.SetActive(false);
        submitHighScorePanel.SetActive(true);
        submitScoreManager.panelOpened();
        inputManager.setInputType(InputType.Submit_Score_Panel);
    }

    public void mainMenuButtonPressed() {
        sfxManager.playGenericMenuSound();
        SceneManager.LoadScene("MainMenu");
    }

    public void retryButtonPressed() {
        sfxManager.playGenericMenuSound();
        SceneManager.LoadScene("SampleScene");
    }

    private void endWave(bool dead) {
        scoreManager.adjustRoundCount(1);
        if (dead) {
            scoreManager.resetNewIncome();
        } else if (playerDamageTaker.health < 1) {
            // A player found dead when the countdown ends gets the death ending only, not the shop.
            // That ending counts the round itself, so the count made above is taken back.
            scoreManager.adjustRoundCount(-1);
            endWave(true);
            return;
        }
        questUiTracker.checkForQuestUpdate(true);
        asteroidManager.stopAndResetAsteroids();
        enemyManager.waveEnded();
        playerMovement.resetPlayerPosition();
        playerAbilityController.waveEnded();
        inputManager.setInputType(InputType.Shop);
        // Clearing the flag lets a later death start the death ending again.
        alreadyKilled = false;
        // Stats are saved on both paths before the panel or shop appears.
        steamStatsManager.savePlayerPrefs();
        // On the countdown path, the shield stat is checked before resetShield clears it; swapping
        // those two lines would always report the shield in its reset state.
        if (dead) {
            showGameOverPanel();
            playerDamageTaker.hideUi();
            playerDeathParticleSystem.Stop();
            uiManager.stopShowingMessage();
            playerDamageTaker.resetShield();
        } else {
            steamStatsManager.checkShieldHitless(playerDamageTaker.hasShield);
            playerDamageTaker.resetShield();
            shopManager.showShop();
        }
    }

    private void deadPlayerAnimation() {
        playerDeathParticleSystem.Play();
        player.transform.GetChild(0).gameObject.SetActive(false);
    }

    private void showGameOverPanel() {
        inputManager.setInputType(InputType.GameOver);
        gameOverPanel.SetActive(true);
        // Score and waves come from ScoreManager, while kills and asteroids come from
        // StatsManager.
        scoreText.text = "Score: " + scoreManager.score.ToString();
        killText.text = "Kills: " + statsManager.totalEnemiesKilled.ToString();
        asteroidText.text = "Asteroids: " + statsManager.totalAsteroidsDestroyed.ToString();
        waveText.text = "Waves Completed: " + scoreManager.completedRoundCount.ToString();
        cursorManager.setCursorToPointer();
        uiManager.hideUi();
        playerAbilityController.hideAbilityUi();
        steamStatsManager.checkGameOverScore(scoreManager.score);
    }
}
