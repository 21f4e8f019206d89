using System;

/// <summary>
/// One leaderboard row.
/// </summary>
[Serializable]
public class Score
{
    public string username;
    public int score;
}
