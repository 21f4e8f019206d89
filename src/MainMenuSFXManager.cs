/*
 * Plays the main menu's generic sound on one AudioSource and sets its volume from the saved
 * effects level, read from SoundSettingsManager at Start and updated later through
 * updateVolumeSettings.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class MainMenuSFXManager : MonoBehaviour {

    public AudioSource audioSource;

    private SoundSettingsManager soundSettingsManager;
    

    private void Start() {
        soundSettingsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SoundSettingsManager>();
        
        updateVolumeSettings(soundSettingsManager.sfxLevel);
    }
    

    public void playGenericSound() {
        audioSource.Play();
    }

    public void updateVolumeSettings(int newLevel) {
        // Maps the level onto a curve: level 5 gives 0.5 to the power 2.7, about 0.15; level 10
        // gives 1; level 0 is silent.
        audioSource.volume = Mathf.Pow((newLevel * 0.1f), 2.7f);
    }

    

}
