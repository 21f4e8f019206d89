/*
 * Updates the in-game text for score, money, multiplier, FPS and on-screen messages, and hides or
 * shows the main HUD together with the quest tracker. Two timed effects run alongside: the money
 * text grows briefly when it changes, and a secondary message hides itself after three seconds.
 * The FPS text is refreshed every 0.2 seconds while it is visible.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class UiManager : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI multiText;
    public TextMeshProUGUI fpsText;
    public TextMeshProUGUI messageText;
    public GameObject secondaryMessageText;

    private QuestUiTracker questUiTracker;
    private IEnumerator secondaryTextTimer;

    private void Start() {
        questUiTracker = ClassManager.instance.questUiTracker;

        // Calls calculateFps by name, so renaming that method without changing this string stops
        // the FPS updates without any compile error.
        InvokeRepeating("calculateFps", .2f, .2f);
    }

    public void setScoreText(int score) {
        scoreText.text = "Score: " + score.ToString();
    }

    /// <summary>
    /// Displays the sum of both values: money 100 and income 25 shows "$125". The larger font is
    /// set back to 60 after 0.4 seconds by revertScoreToNormal.
    /// </summary>
    public void setMoneyText(int money, int income) {
        moneyText.fontSize = 80;
        moneyText.text = "$" + (money + income).ToString();

        StartCoroutine(revertScoreToNormal());
    }

    public void setMultiplierText(float multiplier) {
        // One decimal place, so a multiplier of 2 shows as "Multi: x 2.0".
        string multiString = multiplier.ToString("F1");

        multiText.text = "Multi: x " + multiString;
    }

    public void hideUi() {
        scoreText.gameObject.SetActive(false);
        moneyText.gameObject.SetActive(false);
        multiText.gameObject.SetActive(false);

        questUiTracker.hideQuestUi();
    }

    public void showUi() {
        scoreText.gameObject.SetActive(true);
        moneyText.gameObject.SetActive(true);
        multiText.gameObject.SetActive(true);

        questUiTracker.showQuestUi();
    }

    public void showMessage(string message) {
        messageText.text = message;
        messageText.gameObject.SetActive(true);
    }

    public void showSecondaryMessage() {
        secondaryMessageText.SetActive(true);

        // Each call restarts the 3 s timer, so an earlier timer cannot hide a message shown again
        // later.
        if (secondaryTextTimer != null) {
            StopCoroutine(secondaryTextTimer);
        }
        secondaryTextTimer = stopShowingSecondaryText();
        StartCoroutine(secondaryTextTimer);
    }

    private IEnumerator stopShowingSecondaryText() {
        yield return new WaitForSeconds(3.0f);
        secondaryMessageText.SetActive(false);
    }

    public void stopShowingMessage() {
        messageText.gameObject.SetActive(false);
    }

    public void toggleFpsText() {
        fpsText.gameObject.SetActive(!fpsText.gameObject.activeSelf);
    }

    /// <summary>
    /// Uses the last frame's unscaled time, so the value ignores Time.timeScale; a frame of 0.016 s
    /// gives 62.5, truncated to 62 by the int cast.
    /// </summary>
    private void calculateFps() {
        if (fpsText.gameObject.activeSelf) {
            int current;
            current = (int)(1f / Time.unscaledDeltaTime);
            fpsText.text = current.ToString();
        }
    }

    private IEnumerator revertScoreToNormal() {
        yield return new WaitForSeconds(.4f);
        moneyText.fontSize = 60;
    }
}
