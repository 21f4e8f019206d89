/*
 * Keeps the high score list and posts new scores, using Steam leaderboards on a Steam build and a
 * web leaderboard service otherwise. Downloads fill scores from the service's JSON, and uploads
 * report their result through the two UnityEvents.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.Mime;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public class LeaderBoardManager : MonoBehaviour
{

    public List<Score> scores;

    private SteamLeaderboardManager steamLeaderboardManager;

    private const string privateCode = "YOUR_PRIVATE_CODE";
    private const string publicCode = "YOUR_PUBLIC_CODE";
    private const string url = "http://dreamlo.com/lb/";
    public UnityEvent uploadSuccessEvent;
    public UnityEvent uploadFailEvent;

    private void Awake()
    {
        // An object tagged SoundSettingsHolder with a SteamLeaderboardManager must exist when
        // Awake runs.
        steamLeaderboardManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamLeaderboardManager>();
        // New events replace any set in the Inspector, so listeners must be added after Awake.
        uploadSuccessEvent = new UnityEvent();
        uploadFailEvent = new UnityEvent();
    }

    void Start()
    {
        // The web download runs on every build, and Steam builds also fill the Steam entries.
        loadHighScores();
        if (steamLeaderboardManager.isSteamBuild())
        {
            steamLeaderboardManager.setSteamLeaderboardEntries();
        }
    }

    /// <summary>
    /// Steam builds post only the number, so the username is used only for web uploads.
    /// </summary>
    public void addNewScore(Score score)
    {
        if (steamLeaderboardManager.isSteamBuild())
        {
            steamLeaderboardManager.postScoreToLeaderboard(score.score);
        }
        else
        {
            StartCoroutine(uploadNewScore(score.score, score.username));
        }
    }

    public void loadHighScores()
    {
        StartCoroutine(downloadHighScores());
    }

    IEnumerator uploadNewScore(int score, string username)
    {
        // EscapeURL keeps a name holding characters such as "/" from breaking the path; "/"
        // becomes "%2F".
        UnityWebRequest www = new UnityWebRequest(url + privateCode + "/add/" + UnityWebRequest.EscapeURL(username) + "/" + score.ToString());

        yield return www.SendWebRequest();

        // Success means only that the request reported no error; the response body is not read.
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Upload success!");
            uploadSuccessEvent.Invoke();
        }
        else
        {
            Debug.Log("Error uploading: " + www.error);
            uploadFailEvent.Invoke();
        }
    }

    IEnumerator downloadHighScores()
    {
        // The list is emptied before the request, so it stays empty while downloading and after a
        // failed download.
        scores.Clear();
        UnityWebRequest www = new UnityWebRequest(url + publicCode + "/json/");
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.SendWebRequest();

        if (www.isNetworkError || !string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Download high scores error: " + www.error);
        }
        else
        {
            Response downloadedResponse = JsonUtility.FromJson<Response>(www.downloadHandler.text);
            // An empty entry array ends the download and leaves the list empty.
            if (0 == downloadedResponse.dreamlo.leaderboard.entry.Length)
            {
                yield break;
            }
            foreach (Entry entry in downloadedResponse.dreamlo.leaderboard.entry)
            {
                Score us = new Score();
                us.username = entry.name;
                us.score = entry.score;
                scores.Add(us);
            }
        }
    }

}
