/*
 * Holds the music level, effects level and screen-shake flag for the whole game: the object
 * survives scene loads, loads saved values from PlayerPrefs in Awake and writes each change back
 * through its setters. Other scripts find it, and components on the same object, by the
 * SoundSettingsHolder tag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// holds the current player's sound settings
// saved with playerPrefs
public class SoundSettingsManager : MonoBehaviour
{
    public int musicLevel;
    public int sfxLevel;
    
    public bool screenShake;


    private void Awake() {
        // Keeps the holder alive so settings carry from the main menu into gameplay and back.
        DontDestroyOnLoad(gameObject);
        
        getSavedSettings();
    }

    public void setNewSfxLevel(int amount) {
        sfxLevel = amount;
        
        // set playerPrefs
        PlayerPrefs.SetInt("SFXLevel", sfxLevel);
    }

    public void setNewMusicLevel(int amount) {
        musicLevel = amount;
        
        // set playerPrefs
        PlayerPrefs.SetInt("MusicLevel", musicLevel);
    }

    public void setScreenShake(bool on) {
        screenShake = on;
        
        int shakeVal;
        // Stored inverted: on saves 0 and off saves 1; getSavedSettings reads 0 as on, so both
        // must change together.
        if (on) shakeVal = 0;
        else shakeVal = 1;
        
        PlayerPrefs.SetInt("ScreenShake", shakeVal);
    }

    private void getSavedSettings() {
        // A missing key leaves the inspector value in place, so first launches use those defaults.
        if (PlayerPrefs.HasKey("MusicLevel")) musicLevel = PlayerPrefs.GetInt("MusicLevel");
        if (PlayerPrefs.HasKey("SFXLevel")) sfxLevel = PlayerPrefs.GetInt("SFXLevel");
        if (PlayerPrefs.HasKey("ScreenShake")) {
            int shake = PlayerPrefs.GetInt("ScreenShake");
            if (shake == 0) screenShake = true;
            else screenShake = false;
        }
    }
    
}
