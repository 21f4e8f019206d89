/*
 * Posts a score to, or downloads rows from, the Steam leaderboard named "High Score", using
 * coroutines that wait on Steam call results. Both public entry points go through setLeaderboard,
 * which first looks the board up and stores its handle in the shared leaderboard field, then
 * starts either postScore or setLeaderboardEntries. Each step registers a CallResult callback that
 * only records the result and sets a completion flag, and the coroutine yields once per frame
 * until that flag flips. Downloaded rows land in steamLeaderboardScores for other components to
 * read.
 */
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SteamLeaderboardManager : MonoBehaviour
{
    /// <summary>
    /// Filled by setLeaderboardEntries, which clears it as soon as a download is requested, so a
    /// reader may find it empty until the callback has added the rows.
    /// </summary>
    public List<Score> steamLeaderboardScores;

    /// <summary>
    /// Handle shared between the lookup and the step that follows it; only a successful find
    /// overwrites the value set in Awake.
    /// </summary>
    private SteamLeaderboard_t leaderboard;
    private enum Type {
        POST_SCORE,
        GET_ENTRIES
    }

    private void Awake() {
        leaderboard = new SteamLeaderboard_t();
        steamLeaderboardScores = new List<Score>();
    }

    public void postScoreToLeaderboard(int score) {
        StartCoroutine(setLeaderboard(Type.POST_SCORE, score));
    }

    public void setSteamLeaderboardEntries() {
        StartCoroutine(setLeaderboard(Type.GET_ENTRIES));
    }

    /// <summary>
    /// Reads the flag from a SteamStatsManager on the same GameObject, so that component must sit
    /// alongside this one or GetComponent returns null.
    /// </summary>
    public bool isSteamBuild() {
        return gameObject.GetComponent<SteamStatsManager>().isSteamBuild;
    }

    /// <summary>
    /// score defaults to -1 and is only used on the POST_SCORE branch. If the lookup fails, the
    /// message is logged, leaderboard keeps its previous value and the chosen follow-up step still
    /// starts.
    /// </summary>
    private IEnumerator setLeaderboard(Type type, int score = -1) {
        SteamAPICall_t handle = SteamUserStats.FindLeaderboard("High Score");

        CallResult<LeaderboardFindResult_t> callResultFindLeaderboard = CallResult<LeaderboardFindResult_t>.Create();
        bool findLeaderboardCallCompleted = false;
        callResultFindLeaderboard.Set(handle, (LeaderboardFindResult_t leaderboardFindResult, bool failure) => {
            if (!failure && leaderboardFindResult.m_bLeaderboardFound == 1) {
                leaderboard = leaderboardFindResult.m_hSteamLeaderboard;
            } else {
                Debug.Log("failed to find leaderboard!");
            }
            findLeaderboardCallCompleted = true;
        });

        // The callback sets the flag on success and on failure alike, so this loop always ends
        // once Steam answers the lookup.
        while (!findLeaderboardCallCompleted) {
            yield return null;
        }

        switch (type) {
            case Type.POST_SCORE:
                StartCoroutine(postScore(score));
                break;
            case Type.GET_ENTRIES:
                StartCoroutine(setLeaderboardEntries());
                break;
        }
    }

    private IEnumerator postScore(int score) {
        LeaderboardScoreUploaded_t leaderboardScore = new LeaderboardScoreUploaded_t();
        bool uploadLeaderboardScoreCallCompleted = false;

        // KeepBest asks Steam to keep the better of the stored and uploaded scores; no detail ints
        // are sent (empty array, count 0).
        SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(leaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, new int[0], 0);
        CallResult<LeaderboardScoreUploaded_t>.Create().Set(handle, (LeaderboardScoreUploaded_t scoreUploadedResult, bool failure) => {
            if (!failure && scoreUploadedResult.m_bSuccess == 1) {
                leaderboardScore = scoreUploadedResult;
            }
            uploadLeaderboardScoreCallCompleted = true;
        });

        while (!uploadLeaderboardScoreCallCompleted) {
            yield return null;
        }
    }

    private IEnumerator setLeaderboardEntries() {
        var getEntriesCompleted = false;

        // Requests global ranks 0 through 300; the list is cleared right after the request, before
        // any rows arrive.
        SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(leaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 0, 300);
        steamLeaderboardScores.Clear();
        CallResult<LeaderboardScoresDownloaded_t>.Create().Set(handle, (LeaderboardScoresDownloaded_t result, bool failure) => {
            if (!failure) {
                SteamLeaderboardEntries_t entries = result.m_hSteamLeaderboardEntries;
                LeaderboardEntry_t entry;

                for (int i = 0; i < result.m_cEntryCount; ++i) {
                    SteamUserStats.GetDownloadedLeaderboardEntry(entries, i, out entry, new int[0], 0);
                    // Only rows with no detail ints and a valid Steam ID become Score entries,
                    // with the display name looked up from that ID through SteamFriends.
                    if (entry.m_cDetails == 0 && entry.m_steamIDUser.IsValid()) {
                        var score = new Score();
                        score.score = entry.m_nScore;
                        score.username = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
                        steamLeaderboardScores.Add(score);
                    }                    
                }
            }
            getEntriesCompleted = true;
        });

        while (!getEntriesCompleted) {
            yield return null;
        }
    }
}
