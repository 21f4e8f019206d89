/*
 * Keeps the running score, the income earned since the last reset, the wave count and the score
 * multiplier, and pushes each change to UiManager. Enemy points are first scaled by
 * EnemyScalingManager, then multiplied and rounded up. The doubled flag multiplies by two at the
 * moment of use, without changing the stored multiplier.
 */
using UnityEngine;
using TMPro;
using JetBrains.Annotations;

public class ScoreManager : MonoBehaviour
{
    public int score;

    public int newIncome;

    public int completedRoundCount;

    public float multiplier;

    public int waveCount;

    private bool multiplierDoubled;

    private float multiplierIncreaseRate;
    private float startingMulti;

    private UiManager uiManager;
    private ShopManager shopManager;
    private EnemyScalingManager enemyScalingManager;

    void Awake()
    {
        startingMulti = 1f;
        multiplier = startingMulti;
        multiplierIncreaseRate = 0.1f;
        
    }

    void Start()
    {
        uiManager = ClassManager.instance.uiManager;
        shopManager = ClassManager.instance.shopManager;
        enemyScalingManager = ClassManager.instance.enemyScalingManager;
    }

    /// <summary>
    /// With applyMulti false the raw amount is added, skipping both enemy scaling and the
    /// multiplier. Otherwise, with a multiplier of 1.5, a scaled amount of 7 gives CeilToInt(10.5)
    /// = 11, which is added to both score and newIncome.
    /// </summary>
    public void adjustScore(int amount, bool fromEnemy, bool applyMulti = true)
    {
        float tempMulti = multiplierDoubled ? multiplier * 2 : multiplier;
        int amountToUse = amount;
        if(fromEnemy && applyMulti)
        {
            amountToUse = enemyScalingManager.getScaledScore(amountToUse);
        }
        
        int finalAmount = 0;

        if(applyMulti)
        {
            finalAmount = Mathf.CeilToInt(amountToUse * tempMulti);
        }
        else
        {
            finalAmount = amount;
        }

        score += finalAmount;
        uiManager.setScoreText(score);
        newIncome += finalAmount;
        uiManager.setMoneyText(shopManager.currentMoney, newIncome);
    }

    /// <summary>
    /// Adds to income only, not to score, and always scales and multiplies the amount.
    /// </summary>
    public void adjustMoney(int amount)
    {
        float tempMulti = multiplierDoubled ? multiplier * 2 : multiplier;
        int amountToUse = enemyScalingManager.getScaledScore(amount);
        int finalAmount = Mathf.CeilToInt(amountToUse * tempMulti);
        
        newIncome += finalAmount;
        uiManager.setMoneyText(shopManager.currentMoney, newIncome);
    }

    public void adjustRoundCount(int amount)
    {
        completedRoundCount += amount;
    }

    public string getMultiString()
    {
        float percent = multiplierIncreaseRate * 100f;
        return percent.ToString() + "%";
    }

    public void resetMultiplier()
    {
        // Resets to startingMulti; the doubled flag survives, so the display may show 2.
        multiplier = startingMulti;
        uiManager.setMultiplierText(multiplierDoubled ? multiplier * 2 : multiplier);
    }

    /// <summary>
    /// Each call counts a wave and raises the multiplier by the current rate; at the starting rate
    /// of 0.1, 1.0 becomes 1.1.
    /// </summary>
    public void increaseMultiplier()
    {
        waveCount++;
        multiplier += multiplierIncreaseRate;
        uiManager.setMultiplierText(multiplierDoubled ? multiplier * 2 : multiplier);
    }

    public void resetNewIncome()
    {
        newIncome = 0;
        uiManager.setMoneyText(shopManager.currentMoney, 0);
    }
    /// <summary>
    /// Clears the wave count only; the multiplier keeps its value.
    /// </summary>
    public void startNewRound()
    {
        waveCount = 0;
    }

    public void toggleDoubleMultiplier()
    {
        multiplierDoubled = !multiplierDoubled;
        uiManager.setMultiplierText(multiplierDoubled ? multiplier * 2 : multiplier);
    }

    public void increaseMultiplierIncreaseRate()
    {
        multiplierIncreaseRate += 0.1f;
    }
}
