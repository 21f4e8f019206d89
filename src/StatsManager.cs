/*
 * Keeps per-round counters that newRoundStarted zeroes, and run totals that persist. Each event
 * also updates the quest tracker, Steam stats or score multiplier. totalBossesDefeated drives the
 * shop's item tier, and bossWasKilled also raises enemy scaling and starts the end of the wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatsManager : MonoBehaviour
{

	public int enemiesKilled;
	public int asteroidsDestroyed;
	public int timesBlocked;
	public float damageTaken;
	public int bulletsMissed;
	public int bombKills;    
	public int laserKills;    
	public int sniperKills;
	public int totalEnemiesKilled;
	public int totalAsteroidsDestroyed;	
	public int totalAsteroidsRammed;
	public int totalBossesDefeated;


	UiManager uiManager;
	QuestUiTracker questUiTracker;
	EnemyScalingManager enemyScalingManager;
	ScoreManager scoreManager;
	EndWaveManager endWaveManager;
	SteamStatsManager steamStatsManager;

	void Start()
    {
		uiManager = ClassManager.instance.uiManager;
		questUiTracker = ClassManager.instance.questUiTracker;
		enemyScalingManager = ClassManager.instance.enemyScalingManager;
		scoreManager = ClassManager.instance.scoreManager;
		endWaveManager = ClassManager.instance.endWaveManager;
		steamStatsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamStatsManager>();
		totalBossesDefeated = 0;
	}

	/// <summary>
	/// Resets only per-round counters; the total fields persist across rounds.
	/// </summary>
	public void newRoundStarted()
    {
		enemiesKilled = 0;
		asteroidsDestroyed = 0;
		timesBlocked = 0;
		damageTaken = 0;
		bulletsMissed = 0;
		bombKills = 0;
		laserKills = 0;
		sniperKills = 0;
	}

	/// <summary>
	/// Only Bomb, Laser and Sniper have their own counters; every kill counts toward the round and
	/// total counts and raises the score multiplier.
	/// </summary>
	public void enemyKilled(KilledBy killedBy)
    {
		switch (killedBy)
		{
			case KilledBy.Bomb:
				bombKills++;
				break;
			case KilledBy.Laser:
				laserKills++;
				break;
			case KilledBy.Sniper:
				sniperKills++;
				break;
		}

		enemiesKilled++;
		totalEnemiesKilled++;
		steamStatsManager.increaseEnemiesKilled();
		scoreManager.increaseMultiplier();
		questUiTracker.checkForQuestUpdate(false);
	}

	public void asteroidRammed()
    {
		totalAsteroidsRammed++;
		// Passes the running total, which no reset in this class clears, to the Steam one-run
		// check.
		steamStatsManager.checkAsteroidsSmashedOneRun(totalAsteroidsRammed);
	}

	public void asteroidDestroyed()
    {
		asteroidsDestroyed++;
		steamStatsManager.increaseAsteroidsKilled();
		totalAsteroidsDestroyed++;
		questUiTracker.checkForQuestUpdate(false);
	}

	public void attackBlocked()
    {
		timesBlocked++;
		questUiTracker.checkForQuestUpdate(false);
	}

	public void playerTookDamage(float amount)
    {
		damageTaken += amount;
		questUiTracker.checkForQuestUpdate(false);
	}

	/// <summary>
	/// The count goes up before the scaling and wave-ending calls, so they and the Steam checks see
	/// the new total.
	/// </summary>
	public void bossWasKilled()
    {
		totalBossesDefeated++;
		enemyScalingManager.increaseScaling();
		uiManager.showSecondaryMessage();
		questUiTracker.checkForQuestUpdate(false);
		endWaveManager.startCoroutineForEndingWave(false);
		steamStatsManager.checkBossesKilledThisRound(totalBossesDefeated);
		steamStatsManager.increaseBossesKilled();
	}

	public void bulletMissedTarget()
    {
		bulletsMissed++;
		questUiTracker.checkForQuestUpdate(false);
	}


	IEnumerator delayedHideMessage()
    {
		yield return new WaitForSeconds(3f);
		uiManager.stopShowingMessage();
	}



}
