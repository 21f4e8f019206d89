/*
 * Writes the enemy, asteroid and boss kill counts held by SteamStatsManager on the persistent
 * holder object into three labels each time displayStats is called.
 */
using TMPro;
using UnityEngine;

public class StatsDisplayer : MonoBehaviour
{
    // stats text
    public TextMeshProUGUI enemiesKilledText;
    public TextMeshProUGUI asteroidsKilledText;
    public TextMeshProUGUI bossesKilledText;


    private SteamStatsManager steamStatsManager;

    private void Start() {
        steamStatsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SteamStatsManager>();
    }

    public void displayStats() {
        // Counts are read at call time, so the labels show values as of the last displayStats
        // call.
        enemiesKilledText.text = "Enemies Killed: " + steamStatsManager.enemiesKilled;
        asteroidsKilledText.text = "Asteroids Killed: " + steamStatsManager.asteroidsKilled;
        bossesKilledText.text = "Bosses Killed: " + steamStatsManager.bossesKilled;
    }
}
