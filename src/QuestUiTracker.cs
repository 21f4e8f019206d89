/*
 * Shows the player's current quest as progress text, along with its reward. checkForQuestUpdate
 * picks a checker by questManager.currentQuestId. Each checker reads one or two running counters
 * from StatsManager through the small getters and compares them with a fixed target. Below the
 * target it writes progress such as 7/20. At or above the target it calls questComplete, which
 * marks the text complete and hands off to QuestManager.checkIfQuestCompleted. Start caches the
 * three managers from ClassManager.instance and draws the first update, so the update and checkers
 * rely on Start having run.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestUiTracker : MonoBehaviour
{
    /// <summary>
    /// Label for the quest description and progress; every checker writes to it.
    /// </summary>
    public TextMeshProUGUI questTrackerText;
    /// <summary>
    /// Label for the reward line, rewritten on every checkForQuestUpdate call.
    /// </summary>
    public TextMeshProUGUI questRewardText;

    private QuestManager questManager;
    private ScoreManager scoreManager;
    private StatsManager statsManager;
    
    void Start()
    {
        statsManager = ClassManager.instance.statsManager;
        questManager = ClassManager.instance.questManager;
        scoreManager = ClassManager.instance.scoreManager;
        checkForQuestUpdate();
    }

    /// <summary>
    /// Hides both labels here, and shows them below, by toggling their GameObjects; the texts
    /// themselves are left as they are.
    /// </summary>
    public void hideQuestUi()
    {
        questTrackerText.gameObject.SetActive(false);
        questRewardText.gameObject.SetActive(false);
    }

    public void showQuestUi()
    {
        questTrackerText.gameObject.SetActive(true);
        questRewardText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Ids 0–12 each map to a checker and its target; for example, ids 0–2 need 10, 20 and 30 enemy
    /// kills. Any other id writes no tracker text, but the reward line is still set. roundComplete
    /// only matters for id 6.
    /// </summary>
    public void checkForQuestUpdate(bool roundComplete = false)
    {
        switch(questManager.currentQuestId)
        {
            case 0:
                enemyKillQuestUpdater(10);
                break;
            case 1:
                enemyKillQuestUpdater(20);
                break;
            case 2:
                enemyKillQuestUpdater(30);
                break;
            case 3:
                asteroidDestroyQuestUpdater(10);
                break;
            case 4:
                asteroidDestroyQuestUpdater(20);
                break;
            case 5:
                asteroidDestroyQuestUpdater(30);
                break;
            case 6:
                // roundComplete is forwarded, so the end-of-round call can complete the quest.
                noDamageTakenQuestUpdater(roundComplete);
                break;
            case 7:
                perfectKillsQuestUpdated(10);
                break;
            case 8:
                attacksBlockedQuestUpdater(3);
                break;
            case 9:
                 acePilotQuestUpdated(3, 10);
                break;
            case 10:
                bombKillQuestUpdater(3);
                break;
            case 11:
                laserKillQuestUpdater(25);
                break;
            case 12:
                sniperKillQuestUpdater(25);
                break;
                
        }

        string rewardText;
        Quest currentQuest = questManager.quests[questManager.currentQuestId];
        // A reward of -1 means the quest has no money reward, so its otherReward string is shown
        // as it is; otherwise a reward of 50 gives "Reward: +$50 and score".
        if(currentQuest.reward != -1)
        {
            rewardText = "Reward: +$" + currentQuest.reward.ToString() + " and score";
        }
        else
        {
            rewardText = currentQuest.otherReward;
        }

        questRewardText.text = rewardText;
    }

    private int getEnemiesKilled()
    {
        return statsManager.enemiesKilled;
    }

    private int getAsteroidsKilled()
    {
        return statsManager.asteroidsDestroyed;
    }

    private int getWavesComplete()
    {
        return scoreManager.waveCount;
    }

    private int getBossesKilled()
    {        
        return statsManager.totalBossesDefeated;
    }

    private int getAttacksBlocked()
    {
        return statsManager.timesBlocked;
    }

    private float getDamageTaken()
    {
        return statsManager.damageTaken;
    }

    private int getMissesMade()
    {
        return statsManager.bulletsMissed;
    }

    private int getBombKills()
    {
        return statsManager.bombKills;
    }
    private int getLaserKills()
    {
        return statsManager.laserKills;
    }
    private int getSniperKills()
    {
        return statsManager.sniperKills;
    }

    /// <summary>
    /// With 7 kills and a target of 20 this writes "Quest: Destroy 7/20 enemies"; from 20 kills on
    /// it completes instead. The early return keeps the progress text from overwriting the complete
    /// message. The count checkers below follow the same pattern, each with its own counter.
    /// </summary>
    private void enemyKillQuestUpdater(int enemyCount)
    {
        if(getEnemiesKilled() >= enemyCount)
        {
            questComplete();
            return;
        }

        questTrackerText.text = "Quest: Destroy " + getEnemiesKilled().ToString() + "/" + enemyCount.ToString() + " enemies";

    }

    private void asteroidDestroyQuestUpdater(int asteroidCount)
    {
        if(getAsteroidsKilled() >= asteroidCount)
        {
            questComplete();
            return;
        }

        questTrackerText.text = "Quest: Destroy " + getAsteroidsKilled().ToString() + "/" + asteroidCount.ToString() + " asteroids";
    }

    private void bombKillQuestUpdater(int bombKillsNeeded)
    {
        if(getBombKills() >= bombKillsNeeded)
        {
            questComplete();
            return;
        }

        questTrackerText.text = "Quest: Kill " + getBombKills().ToString() + "/" + bombKillsNeeded.ToString() + " enemies with the bomb attack";
    }
    private void laserKillQuestUpdater(int laserKillsNeeded)
    {
        if(getLaserKills() >= laserKillsNeeded)
        {
            questComplete();
            return;
        }

        questTrackerText.text = "Quest: Kill " + getLaserKills().ToString() + "/" + laserKillsNeeded.ToString() + " enemies with the laser";
    }
    private void sniperKillQuestUpdater(int sniperKillsNeeded)
    {
        if(getSniperKills() >= sniperKillsNeeded)
        {
            questComplete();
            return;
        }

        questTrackerText.text = "Quest: Kill " + getSniperKills().ToString() + "/" + sniperKillsNeeded.ToString() + " enemies with the sniper";
    }

    private void waveSurviveQuestUpdater(int waveCount)
    {
        if(getWavesComplete() >= waveCount)
        {
            questComplete();
            return;
        }

        questTrackerText.text = "Quest: Complete " + getWavesComplete().ToString() + "/" + waveCount.ToString() + " waves";
    }

    private void attacksBlockedQuestUpdater(int attacksToBlock)
    {
        if(getAttacksBlocked() >= attacksToBlock)
        {
            questComplete();
            return;
        }

        questTrackerText.text = "Quest: Block " + getAttacksBlocked().ToString() + "/" + attacksToBlock.ToString() + " attacks";
    }

    /// <summary>
    /// Completes only when called with endOfRound true and damage taken exactly 0. Mid-round calls
    /// just show the goal, and once any damage is recorded the text reads FAILED.
    /// </summary>
    private void noDamageTakenQuestUpdater(bool endOfRound = false)
    {
        if(endOfRound && getDamageTaken() == 0f)
        {
            questComplete();
            return;
        }
        
        if(getDamageTaken() > 0f)
        {
            questTrackerText.text = "Quest: FAILED";
        }
        else
        {
            questTrackerText.text = "Quest: Take No Damage";
        }
    }

    /// <summary>
    /// Both conditions must hold at the same check. With limits 3 and 10, 10 kills with 3 misses
    /// completes, while a fourth miss turns the text to FAILED whatever the kill count.
    /// </summary>
    private void acePilotQuestUpdated(int missesCanMake, int killsNeeded)
    {
        bool killsMade = getEnemiesKilled() >= killsNeeded;
        bool lowMisses = getMissesMade() <= missesCanMake;

        if(killsMade && lowMisses)
        {
            questComplete();
            return;
        }

        if(lowMisses)
        {
            questTrackerText.text = "Quest: Kill " + getEnemiesKilled().ToString() + "/" + killsNeeded.ToString() + " enemies while missing less than " + missesCanMake.ToString() + "shots. Current misses: " + getMissesMade().ToString();
        }
        else
        {
            questTrackerText.text = "Quest: FAILED";
        }
    }

    /// <summary>
    /// Needs the kill target reached while damage taken is still exactly 0. Any damage shows
    /// FAILED, because the zero test decides the branch before progress is written.
    /// </summary>
    private void perfectKillsQuestUpdated(int killsNeeded)
    {
        bool killsMade = getEnemiesKilled() >= killsNeeded;
        bool noDamage = getDamageTaken() == 0f;

        if(noDamage && killsMade)
        {
            questComplete();
            return;
        }

        if(noDamage)
        {
            questTrackerText.text = "Quest: Kill " + getEnemiesKilled().ToString() + "/" + killsNeeded.ToString() + "enemies without taking damage. Damage taken: " + getDamageTaken().ToString();
        }
        else
        {
            questTrackerText.text = "Quest: FAILED";
        }
    }

    /// <summary>
    /// Shared end of every checker; what completion grants is left to QuestManager.
    /// </summary>
    private void questComplete()
    {
        questTrackerText.text = "Quest: Complete!";
        questManager.checkIfQuestCompleted();
    }
}
