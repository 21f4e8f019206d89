/*
 * Shows one page of up to ten leaderboard entries under scoreHolder, reading the Steam leaderboard
 * list when isSteamBuild returns true and LeaderBoardManager.scores otherwise. currentPage starts
 * at 1; the page buttons and the menu input manager both call nextPageClicked and prevPageClicked,
 * which change the page only when it stays in range and then rebuild the rows through
 * displayScores.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// single sheet implimentation

public class MainMenuLeaderBoardDisplayer : MonoBehaviour
{
    public GameObject scoreHolder;
    public GameObject scoreUiPrefab;

    public Button nextPageButton;
    public Button prevPageButton;

    /// <summary>
    /// One-based; page p covers list indices 10p - 10 to 10p - 1.
    /// </summary>
    private int currentPage;

    private LeaderBoardManager leaderBoardManager;
    
    private SteamLeaderboardManager steamLeaderboardManager;

    private void Awake() {
        nextPageButton.onClick.AddListener(nextPageClicked);
        prevPageButton.onClick.AddListener(prevPageClicked);

        currentPage = 1;

        leaderBoardManager = gameObject.GetComponent<LeaderBoardManager>();

        steamLeaderboardManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamLeaderboardManager>();
    }

    public void displayScores() {
        // Removes the previous page's rows before building the new ones.
        deleteAllScoreObjects();

        var scoresToDisplay = new List<Score>();

        if (steamLeaderboardManager.isSteamBuild()) scoresToDisplay = steamLeaderboardManager.steamLeaderboardScores;
        else scoresToDisplay = leaderBoardManager.scores;
        
        
        // Example: 15 scores on page 2 gives 20, clipped to 15, so the loop runs i from 10 to 14
        // and shows ranks 11 to 15.
        int maxScoreToDisplay = 10 * currentPage;
        if (scoresToDisplay.Count < maxScoreToDisplay) maxScoreToDisplay = scoresToDisplay.Count;

        for (int i = (currentPage * 10) - 10; i < maxScoreToDisplay; i++) {
            var obj = Instantiate(scoreUiPrefab, scoreHolder.transform.position, Quaternion.identity);
            
            // Passing false keeps the prefab's local layout relative to the holder instead of its
            // world position.
            obj.transform.SetParent(scoreHolder.transform, false);

            // The prefab's children must be ordered rank, name, score.
            obj.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = (i + 1) + ".";
            obj.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = usernameFix(scoresToDisplay[i].username);
            obj.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = scoresToDisplay[i].score.ToString();

            // idk, it fixes it for now, but setting this back to 1 is so weird seeeming, but oh well
            obj.transform.localScale = Vector3.one;
        }
        Canvas.ForceUpdateCanvases();
    }

    /// <summary>
    /// Replaces every '+' with a space, e.g. "Ace+Pilot" becomes "Ace Pilot".
    /// </summary>
    private String usernameFix(string username) {
        string fixedUsername = username.Replace("+", " "); 
        return fixedUsername;
    }

    private void deleteAllScoreObjects() {
        // Destroy takes effect at the end of the frame, so old rows are still children during this
        // call.
        foreach (Transform child in scoreHolder.transform) Destroy(child.gameObject);
    }

    public void nextPageClicked() {
        int numberOfScores;
        if (steamLeaderboardManager.isSteamBuild()) numberOfScores = steamLeaderboardManager.steamLeaderboardScores.Count;
        else numberOfScores = leaderBoardManager.scores.Count;
        
        // Example: with 15 scores, page 1 advances since 15 > 10, but page 2 does not since 15 is
        // not above 20.
        if (numberOfScores > currentPage * 10) {
            currentPage++;
            displayScores();
        }
    }

    public void prevPageClicked() {
        // Keeps the page from going below 1.
        if (currentPage > 1) {
            currentPage--;
            displayScores();
        }
    }
}
