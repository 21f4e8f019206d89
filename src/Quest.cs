using System;

/// <summary>
/// One quest as set in the inspector. A reward of -1 means the quest pays otherReward instead of
/// money and score.
/// </summary>
[Serializable]
public class Quest
{
    public int id;
    public string questName;
    public string description;
    public int reward;
    public string otherReward;
    public int maxCompletions;
    public int tier;
}
