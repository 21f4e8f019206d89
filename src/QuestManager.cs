/*
 * Runs the one active quest shown in the quest panel. Start shows a fixed starter quest.
 * checkIfQuestCompleted tests the current quest against the StatsManager counters, pays its reward
 * once, and records limited quests. newRoundStarted clears the completed flag and the reroll
 * price. A paid reroll draws a new quest from those allowed by the current boss tier and
 * completion limits. Quests are looked up by using their id as an index into the quests list, so
 * each quest's id must equal its position there.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestManager : MonoBehaviour
{
    public int currentQuestId;
    public TextMeshProUGUI questTitle;
    public TextMeshProUGUI questDescription;
    public TextMeshProUGUI questReward;

    public Button reRollQuestButton;

    // First Number
    //     < 4   :   Tier 1 Quest
    //     < 8   :   Tier 2 Quest
    //     < 12  :   Tier 3 Quest
    //      12+  :   Tier 4 Quest
    // Second Number
    //      0    :   Only appears Once
    //     1-2   :   Can appear multiple times
    //      x    :   Infinite (ReRollable object)
    public List<Quest> quests;

    /// <summary>
    /// Reset to 1000 each round and doubled after every paid reroll; the discount halves the shown
    /// and charged amount.
    /// </summary>
    private int rerollCost;
    /// <summary>
    /// Once set, stops further checks and rewards until newRoundStarted clears it, so a quest pays
    /// at most once per round.
    /// </summary>
    private bool questCompletedThisRound;
    private List<Quest> possibleQuests;
    private bool questDiscount;

    private ScoreManager scoreManager;
    private ShopManager shopManager;
    private SFXManager sfxManager;
    private StatsManager statsManager;
    private PlayerDamageTaker playerDamageTaker;
    private PlayerAbilityController playerAbilityController;
    private QuestCompletionManager questCompletionManager;

    private TextMeshProUGUI reRollButtonText;

    private void Awake()
    {
        rerollCost = 1000;
        possibleQuests = new List<Quest>();
    }

    private void Start()
    {
        reRollQuestButton.onClick.AddListener(reRollQuestButtonPressed);
        reRollButtonText = reRollQuestButton.GetComponentInChildren<TextMeshProUGUI>();
        scoreManager = ClassManager.instance.scoreManager;
        shopManager = ClassManager.instance.shopManager;
        sfxManager = ClassManager.instance.sfxManager;
        statsManager = ClassManager.instance.statsManager;
        playerDamageTaker = ClassManager.instance.playerDamageTaker;
        playerAbilityController = ClassManager.instance.playerAbilityController;
        questCompletionManager = ClassManager.instance.questCompletionManager;
        reRollButtonText.text = "ReRoll: $" + getAdjustedReRollAmount();

        setStarterQuest();
    }

    public void setNewQuest()
    {
        setPossibleQuests();

        // Random.Range with integers excludes the upper bound, so any entry of possibleQuests can
        // be picked; the list must not be empty.
        int randomIndex = Random.Range(0, possibleQuests.Count);

        currentQuestId = possibleQuests[randomIndex].id;

        List<string> questTexts = getTextForQuest();

        questTitle.text = questTexts[0];
        questDescription.text = questTexts[1];
        questReward.text = questTexts[2];
    }

    public void setStarterQuest()
    {
        // The starter quest is the one at index 3 of quests, which checkIfQuestCompleted treats as
        // the ten-asteroid goal.
        currentQuestId = 3;

        List<string> questTexts = getTextForQuest();

        questTitle.text = questTexts[0];
        questDescription.text = questTexts[1];
        questReward.text = questTexts[2];
    }

    //Quest Stuff
    public void checkIfQuestCompleted()
    {
        if (questCompletedThisRound)
        {
            return;
        }

        // Taken before the switch so the reward step below can use the quest's reward and limit
        // fields.
        Quest currentQuest = quests[currentQuestId];

        switch (currentQuestId)
        {
            case 0:
                if (checkEnemiesKilled(10))
                {
                    questCompletedThisRound = true;
                }
                break;
            case 1:
                if (checkEnemiesKilled(20))
                {
                    questCompletedThisRound = true;
                }
                break;
            case 2:
                if (checkEnemiesKilled(30))
                {
                    questCompletedThisRound = true;
                }
                break;
            case 3:
                if (checkAsteroidsKilled(10))
                {
                    questCompletedThisRound = true;
                }
                break;
            case 4:
                if (checkAsteroidsKilled(20))
                {
                    questCompletedThisRound = true;
                }
                break;
            case 5:
                if (checkAsteroidsKilled(30))
                {
                    questCompletedThisRound = true;
                }
                break;
            case 6:
                // Succeeds while the round's recorded damage taken is still zero.
                if (checkIfAnyDamageTaken())
                {
                    questCompletedThisRound = true;
                }
                break;
            case 7:
                // Also requires zero damage taken; the kill count is checked against 10 inside
                // checkIfPerfectKills.
                if (checkIfPerfectKills(10))
                {
                    questCompletedThisRound = true;
                }
                break;
            case 8:
                if (checkIfAttacksBlocked(3))
                {
                    questCompletedThisRound = true;
                }
                break;
            case 9:
                if (checkIfAcePilot(3, 10))
                {
                    questCompletedThisRound = true;
                }
                break;
            case 10:
                if (checkIfBombKillsReached(3))
                {
                    questCompletedThisRound = true;
                }
                break;
            case 11:
                if (checkIfLaserKillsReached(25))
                {
                    questCompletedThisRound = true;
                }
                break;
            case 12:
                if (checkIfSniperKillsReached(25))
                {
                    questCompletedThisRound = true;
                }
                break;
        }

        if (questCompletedThisRound)
        {
            // A reward of -1 marks a special reward, paid through applySpecialQuestReward instead
            // of as money and score.
            if (currentQuest.reward != -1)
            {
                scoreManager.adjustScore(currentQuest.reward, false, false);
            }
            else
            {
                applySpecialQuestReward(currentQuest);
            }

            // Only quests with a non-zero maxCompletions are counted; QuestCompletionManager
            // throws for ids it does not handle.
            if (currentQuest.maxCompletions != 0)
            {
                questCompletionManager.completedQuestWithMax(currentQuest.id);
            }
        }
    }

    public void newRoundStarted()
    {
        rerollCost = 1000;
        reRollButtonText.text = "ReRoll: $" + getAdjustedReRollAmount();
        questCompletedThisRound = false;
    }

    //Upgrade Stuff
    public void purchaseQuestDiscount()
    {
        questDiscount = true;
    }

    public void updateQuestRollButton()
    {
        reRollButtonText.text = "ReRoll: $" + getAdjustedReRollAmount();
    }
    //Getters
    public string getQuestDiscountString()
    {
        if (!questDiscount)
        {
            return "-0%";
        }
        return "-50%";
    }

    public int getCurrentQuestTier()
    {
        // Example: no bosses beaten gives tier 1, two give tier 3, and three or more give tier 4.
        switch (statsManager.totalBossesDefeated)
        {
            case 0:
                return 1;
            case 1:
                return 2;
            case 2:
                return 3;
            default:
                return 4;
        }
    }

    public void reRollQuestButtonPressed()
    {
        sfxManager.playGenericMenuSound();
        int previousId = currentQuestId;
        // With too little money nothing happens apart from the menu sound already played.
        if (shopManager.currentMoney >= getAdjustedReRollAmount())
        {
            shopManager.adjustMoney(getAdjustedReRollAmount() * -1);
            // Example: 1000 is charged, or 500 with the discount. The price then doubles, so the
            // next reroll costs 2000, or 1000 with the discount.
            rerollCost *= 2;
            reRollButtonText.text = "ReRoll: $" + getAdjustedReRollAmount();
            setNewQuest();
            // Draws again until a different quest comes up, so a reroll never shows the same quest
            // twice in a row.
            while (currentQuestId == previousId)
            {
                setNewQuest();
            }
        }
    }

    //Helper Methods
    private int getAdjustedReRollAmount()
    {
        int amount = rerollCost;

        if (questDiscount)
        {
            // Integer halving, so an odd price rounds down.
            amount /= 2;
        }

        return amount;
    }

    //Stat Helpers
    private bool checkEnemiesKilled(int killAmount)
    {
        return statsManager.enemiesKilled >= killAmount;
    }

    private bool checkAsteroidsKilled(int killAmount)
    {
        return statsManager.asteroidsDestroyed >= killAmount;
    }

    private bool checkIfWaveReached(int waveAmount)
    {
        return scoreManager.waveCount >= waveAmount;
    }

    private bool checkIfBossKilled(int killAmount)
    {
        return statsManager.totalBossesDefeated >= killAmount;
    }

    private bool checkIfAttacksBlocked(int blockAmount)
    {
        return statsManager.timesBlocked >= blockAmount;
    }

    private bool checkIfAnyDamageTaken()
    {
        return statsManager.damageTaken == 0;
    }

    private bool checkIfAcePilot(int missesCanMake, int killsNeeded)
    {
        bool missesCheck = statsManager.bulletsMissed <= missesCanMake;
        return (statsManager.enemiesKilled >= killsNeeded && missesCheck);
    }

    private bool checkIfPerfectKills(int killsNeeded)
    {
        bool damageTakenCheck = statsManager.damageTaken == 0;
        return (statsManager.enemiesKilled >= 10 && damageTakenCheck);
    }

    private bool checkIfBombKillsReached(int killsNeeded)
    {
        return killsNeeded <= statsManager.bombKills;
    }

    private bool checkIfLaserKillsReached(int killsNeeded)
    {
        return killsNeeded <= statsManager.laserKills;
    }

    private bool checkIfSniperKillsReached(int killsNeeded)
    {
        return killsNeeded <= statsManager.sniperKills;
    }

    private List<string> getTextForQuest()
    {
        List<string> questText = new List<string>();
        Quest currentQuest = quests[currentQuestId];

        string rewardText;

        if (currentQuest.reward == -1)
        {
            // Special-reward quests show their own reward text; others show the money amount.
            rewardText = quests[currentQuestId].otherReward;
        }
        else
        {
            rewardText = "+ $" + currentQuest.reward + " money and score";
        }

        // The order is title, description and reward, which both callers read by index 0, 1 and 2.
        questText.AddRange(new List<string> { currentQuest.questName, currentQuest.description, rewardText });

        return questText;
    }

    private void setPossibleQuests()
    {
        possibleQuests.Clear();
        for (int qIndex = 0; qIndex < quests.Count; qIndex++)
        {
            // Quests at or below the current tier are eligible. Limited quests are also dropped
            // once QuestCompletionManager reports them at their limit.
            if (quests[qIndex].tier <= getCurrentQuestTier())
            {
                if (quests[qIndex].maxCompletions > 0)
                {
                    if (!questCompletionManager.isQuestAtMax(quests[qIndex]))
                    {
                        possibleQuests.Add(quests[qIndex]);
                    }
                }
               else
               {
                    possibleQuests.Add(quests[qIndex]);
               }
            }
        }
        
    }

    private void applySpecialQuestReward(Quest quest)
    {
        switch (quest.id)
        {
            // Quest 6 raises the player's maximum health by one.
            case 6:
                playerDamageTaker.adjustMaxHealth(1);
                break;
            case 10:
                playerAbilityController.decreaseBombCooldown();
                break;
            case 11:
                playerAbilityController.activateSecondLaser();
                break;
            case 12:
                playerAbilityController.increaseSniperBonus();
                break;
            default:
                // Quest ids without a special reward only log an error; no reward is given.
                Debug.LogError("Unknown special quest reward");
                break;
        }
    }
}
