/*
 * Counts completions of the quests that have a completion limit and says whether a quest has
 * reached that limit. Only ids 8, 10, 11 and 12 are handled; any other id makes both methods
 * throw.
 */
using UnityEngine;

public class QuestCompletionManager : MonoBehaviour
{
    public int bombQuestCount;
    public int laserQuestCount;
    public int blockerQuestCount;
    public int sniperQuestCount;

    public void completedQuestWithMax(int questId)
    {
        switch (questId)
        {
            case 8:
                blockerQuestCount++;
                break;
            case 10:
                bombQuestCount++;
                break;
            case 11:
                laserQuestCount++;
                break;
            case 12:
                sniperQuestCount++;
                break;
            default:
                throw new System.Exception("Not a handled quest");
        }   
    }

    public bool isQuestAtMax(Quest quest)
    {
        switch (quest.id)
        {
            case 8:
                // Example: a quest with maxCompletions 2 counts as at its limit once it has been
                // completed twice.
                return (quest.maxCompletions <= blockerQuestCount);
            case 10:
                return (quest.maxCompletions <= bombQuestCount);
            case 11:
                return (quest.maxCompletions <= laserQuestCount);
            case 12:
                return (quest.maxCompletions <= sniperQuestCount);
            default:
                throw new System.Exception("Not a handled quest");
        }
    }
}
