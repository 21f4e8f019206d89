/*
 * Runs the panel where a finished run's score is submitted, choosing between a Steam path and a
 * typed-name path. On Steam builds it shows the Steam persona name and posts through
 * SteamLeaderboardManager; otherwise it shows an input field and sends a Score to
 * LeaderBoardManager, whose success and fail events update the submit button. hasSubmitted and
 * panelOpen control when the submit button may be used, and Update keeps it disabled while the
 * typed name is empty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SubmitScoreManager : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI steamUsernameText;
    public TMP_InputField inputField;
    public GameObject itchNoteObject;
    public Button backButton;
    public Button submitButton;

    private bool hasSubmitted;
    private bool panelOpen;

    private EndWaveManager endWaveManager;
    private ScoreManager scoreManager;
    private LeaderBoardManager leaderBoardManager;
    private SteamLeaderboardManager steamLeaderboardManager;

    private void Awake() {
        backButton.onClick.AddListener(backButtonPressed);
        submitButton.onClick.AddListener(submitButtonPressed);
    }

    private void Start() {
        endWaveManager = ClassManager.instance.endWaveManager;
        scoreManager = ClassManager.instance.scoreManager;
        leaderBoardManager = ClassManager.instance.leaderBoardManager;
        // Looks the component up on the object tagged SoundSettingsHolder; that object must exist
        // and carry SteamLeaderboardManager, whose isSteamBuild reads the SteamStatsManager beside
        // it.
        steamLeaderboardManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamLeaderboardManager>();
        leaderBoardManager.uploadSuccessEvent.AddListener(uploadSucceedListener);
        leaderBoardManager.uploadFailEvent.AddListener(uploadFailListener);

        setPanelType();
    }

    private void Update() {
        // Only the typed-name path needs this: the button is enabled only while the panel is open,
        // nothing has been sent yet, and the name has at least one character.
        if (!steamLeaderboardManager.isSteamBuild() && panelOpen && !hasSubmitted) {
            if (inputField.text.Length < 1) {
                submitButton.interactable = false;
            } else {
                submitButton.interactable = true;
            }
        }
    }

    public void panelOpened() {
        panelOpen = true;

        setScoreText();

        // Reopening after a submit keeps the button disabled, so one run's score is not sent
        // twice.
        if (hasSubmitted) {
            submitButton.interactable = false;
        }
    }

    private void setPanelType() {
        if (steamLeaderboardManager.isSteamBuild()) {
            inputField.gameObject.SetActive(false);
            steamUsernameText.gameObject.SetActive(true);
            steamUsernameText.text = Steamworks.SteamFriends.GetPersonaName();
            itchNoteObject.SetActive(false);
        } else {
            inputField.gameObject.SetActive(true);
            steamUsernameText.gameObject.SetActive(false);
            itchNoteObject.SetActive(true);
        }
    }

    private void uploadSucceedListener() {
        submitButton.GetComponentInChildren<TextMeshProUGUI>().text = "Succeeded";
    }

    /// <summary>
    /// Clearing hasSubmitted lets Update manage the button again, so the player can retry with the
    /// same or a new name.
    /// </summary>
    private void uploadFailListener() {
        hasSubmitted = false;
        submitButton.interactable = true;
        submitButton.GetComponentInChildren<TextMeshProUGUI>().text = "Try Again";
    }

    private void setScoreText() {
        scoreText.text = "Score: " + scoreManager.score.ToString();
    }

    public void backButtonPressed() {
        endWaveManager.backFromSubmitScorePanel();
        panelOpen = false;
    }

    /// <summary>
    /// The Steam branch disables the button and shows "Succeeded" right after starting the post,
    /// without waiting for a result. The other branch ignores an empty name and waits for
    /// LeaderBoardManager's events.
    /// </summary>
    public void submitButtonPressed() {
        if (steamLeaderboardManager.isSteamBuild()) {
            steamLeaderboardManager.postScoreToLeaderboard(scoreManager.score);
            submitButton.interactable = false;
            submitButton.GetComponentInChildren<TextMeshProUGUI>().text = "Succeeded";
        } else {
            if (string.IsNullOrEmpty(inputField.text)) {
                return;
            }

            var score = new Score();
            score.username = inputField.text;
            score.score = scoreManager.score;
            leaderBoardManager.addNewScore(score);
            submitButton.interactable = false;
        }

        hasSubmitted = true;
    }
}
