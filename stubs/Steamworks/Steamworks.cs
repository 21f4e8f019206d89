// Stand-in for the Steam client and its Steamworks API (not the real client): one signed-in user,
// achievements and leaderboards kept in memory. Nothing pumps Steam callbacks in this program, so
// each call result is delivered as soon as a CallResult is set on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong id) => m_SteamID = id;

        public bool IsValid() => m_SteamID != 0;
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nScore;
        public int m_cDetails;
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodNone,
        k_ELeaderboardUploadScoreMethodKeepBest
    }

    public static class InteropHelp
    {
        public static bool IsAvailableClient() => true;
    }

    public class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        APIDispatchDelegate callback;

        public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T> { callback = func };

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) callback = func;
            object result = SteamClient.take(hAPICall);
            callback?.Invoke(result is T value ? value : default, !(result is T));
        }
    }

    /// <summary>
    /// The client's state: the user, the app's leaderboards, achievements and pending call results.
    /// </summary>
    public static class SteamClient
    {
        internal static readonly Dictionary<ulong, object> results = new Dictionary<ulong, object>();
        internal static readonly Dictionary<ulong, string> names = new Dictionary<ulong, string>();
        internal static readonly List<string> boardNames = new List<string>();
        internal static readonly Dictionary<ulong, Dictionary<ulong, int>> boards = new Dictionary<ulong, Dictionary<ulong, int>>();
        internal static readonly Dictionary<ulong, List<LeaderboardEntry_t>> downloads = new Dictionary<ulong, List<LeaderboardEntry_t>>();
        static ulong nextHandle;

        public static readonly CSteamID user = new CSteamID(76561197960287930);
        public static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        public static int storeCount { get; internal set; }

        static SteamClient() => reset(Environment.UserName);

        /// <summary>
        /// Signs the user in afresh under a persona name, with the app's "High Score" board empty.
        /// </summary>
        public static void reset(string personaName)
        {
            results.Clear();
            names.Clear();
            boardNames.Clear();
            boards.Clear();
            downloads.Clear();
            achievements.Clear();
            storeCount = 0;
            names[user.m_SteamID] = personaName;
            boardNames.Add("High Score");
        }

        /// <summary>
        /// Another player's best score on a board, as if they had uploaded it.
        /// </summary>
        public static void addPlayer(ulong id, string personaName, string board, int score)
        {
            names[id] = personaName;
            boardScores(board)[id] = score;
        }

        internal static Dictionary<ulong, int> boardScores(string board)
        {
            ulong handle = (ulong)boardNames.IndexOf(board) + 1;
            if (!boards.ContainsKey(handle)) boards[handle] = new Dictionary<ulong, int>();
            return boards[handle];
        }

        internal static SteamAPICall_t issue(object result)
        {
            ulong handle = ++nextHandle;
            results[handle] = result;
            return new SteamAPICall_t { m_SteamAPICall = handle };
        }

        internal static object take(SteamAPICall_t call)
        {
            if (!results.TryGetValue(call.m_SteamAPICall, out object result)) return null;
            results.Remove(call.m_SteamAPICall);
            return result;
        }
    }

    public static class SteamUserStats
    {
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            int index = SteamClient.boardNames.IndexOf(pchLeaderboardName);
            var result = new LeaderboardFindResult_t();
            if (index >= 0)
            {
                result.m_hSteamLeaderboard = new SteamLeaderboard_t { m_SteamLeaderboard = (ulong)index + 1 };
                result.m_bLeaderboardFound = 1;
            }
            return SteamClient.issue(result);
        }

        /// <summary>
        /// KeepBest never lowers the user's stored score; otherwise the new score replaces it.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            var result = new LeaderboardScoreUploaded_t();
            ulong board = hSteamLeaderboard.m_SteamLeaderboard;
            if (board > 0 && board <= (ulong)SteamClient.boardNames.Count)
            {
                Dictionary<ulong, int> scores = SteamClient.boardScores(SteamClient.boardNames[(int)board - 1]);
                bool had = scores.TryGetValue(SteamClient.user.m_SteamID, out int old);
                if (!had || nScore > old || eLeaderboardUploadScoreMethod != ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest)
                {
                    scores[SteamClient.user.m_SteamID] = nScore;
                }
                result.m_bSuccess = 1;
            }
            return SteamClient.issue(result);
        }

        /// <summary>
        /// Global ranks from nRangeStart to nRangeEnd, 1 being the best score.
        /// </summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            ulong board = hSteamLeaderboard.m_SteamLeaderboard;
            var entries = new List<LeaderboardEntry_t>();
            if (SteamClient.boards.TryGetValue(board, out Dictionary<ulong, int> scores))
            {
                int rank = 0;
                foreach (KeyValuePair<ulong, int> s in scores.OrderByDescending(s => s.Value))
                {
                    rank++;
                    if (rank < nRangeStart || rank > nRangeEnd) continue;
                    // m_cDetails stays 0 and GetDownloadedLeaderboardEntry never fills pDetails,
                    // whereas Steam returns the details uploaded with a score.
                    entries.Add(new LeaderboardEntry_t { m_steamIDUser = new CSteamID(s.Key), m_nScore = s.Value });
                }
            }
            // Entries are kept per board, so a later download of the same board replaces what an
            // earlier handle reads; real Steam gives each download its own entries handle.
            SteamClient.downloads[board] = entries;
            return SteamClient.issue(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t { m_SteamLeaderboardEntries = board },
                m_cEntryCount = entries.Count
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default;
            if (!SteamClient.downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out List<LeaderboardEntry_t> entries)) return false;
            if (index < 0 || index >= entries.Count) return false;
            pLeaderboardEntry = entries[index];
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            // Returns true for any name, including one the app never defined; Steam returns false
            // when the achievement name does not exist or stats have not been received.
            pbAchieved = SteamClient.achievements.TryGetValue(pchName, out bool achieved) && achieved;
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            // Any name is accepted and set, unlike Steam, which returns false for an achievement
            // the app does not define.
            SteamClient.achievements[pchName] = true;
            return true;
        }

        public static bool StoreStats()
        {
            // Only counts the calls; nothing is sent anywhere.
            SteamClient.storeCount++;
            return true;
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => SteamClient.names[SteamClient.user.m_SteamID];

        public static string GetFriendPersonaName(CSteamID steamIDFriend) =>
            SteamClient.names.TryGetValue(steamIDFriend.m_SteamID, out string name) ? name : "[unknown]";
    }
}
