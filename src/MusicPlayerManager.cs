/*
 * Keeps music playing by choosing a random clip from songs whenever the AudioSource stops,
 * avoiding an immediate repeat when more than one song exists. Volume comes from
 * SoundSettingsManager's music level in Awake and again on each updateSoundSettings call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class MusicPlayerManager : MonoBehaviour
{

    public AudioSource audioSource;
    public List<AudioClip> songs;
    private int lastSongPlayed;

    private SoundSettingsManager soundSettingsManager;
    

    private void Awake() {
        soundSettingsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SoundSettingsManager>();
        updateSoundSettings();
        

        // -1 matches no song index, so the first pick is unrestricted.
        lastSongPlayed = -1;
    }

    void Update()
    {
        // Update keeps running while Time.timeScale is 0, so music continues during pause.
        if (!audioSource.isPlaying) {
            playRandomSong();
        }
    }

    public void updateSoundSettings() {
        // Same curve as the effects volume: level 5 gives about 0.15 and level 10 gives 1.
        audioSource.volume = Mathf.Pow((soundSettingsManager.musicLevel * 0.1f), 2.7f);
    }

    private void playRandomSong() {
        int songToPlay = UnityEngine.Random.Range(0, songs.Count);
        // The Count > 1 guard stops this loop from spinning forever when the only song is also the
        // last one played.
        while (songs.Count > 1 && songToPlay == lastSongPlayed) {
            songToPlay = UnityEngine.Random.Range(0, songs.Count);
        }

        audioSource.clip = songs[songToPlay];
        lastSongPlayed = songToPlay;
        audioSource.Play();
    }
}
