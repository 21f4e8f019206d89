/*
 * Keeps one level, raised by each increaseScaling call, that adds a flat amount to enemy health
 * and damage and multiplies boss health.
 */
using UnityEngine;

public class EnemyScalingManager : MonoBehaviour
{
    private int scalingLevel;
    private int bossesBeat;

    public void increaseScaling()
    {
        scalingLevel += 1;
        bossesBeat += 1;
    }

    public int getScaledHealth(int unscaledHealth)
    {
        return unscaledHealth + scalingLevel;
    }

    public float getScaledDamage(float unscaledDamage)
    {
        return unscaledDamage + scalingLevel;
    }

    public int getScaledScore(int unscaledScore)
    {
        return unscaledScore;
    }

    public int getBossScaledHealth(int unscaledHealth)
    {
        if (bossesBeat == 0)
        {
            return unscaledHealth;
        } 
        // Health grows by one unscaled amount per boss beaten: 100 health after 2 bosses gives
        // 300.
        return Mathf.CeilToInt(unscaledHealth + unscaledHealth * bossesBeat);
    }
}
