/*
 * Plays the game's sound effects through a pool of maxSFXSources AudioSources that Awake adds to
 * this GameObject. Two dedicated sources handle rapid player single shots and enemy shots. Each
 * pooled play method takes a source from getAudioSource, sets its clip and plays it. Volume comes
 * from SoundSettingsManager, which Awake finds by tag and Start applies once the pool exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class SFXManager : MonoBehaviour
{
    /// <summary>
    /// Number of pooled sources created in Awake.
    /// </summary>
    public int maxSFXSources;
    public AudioSource dedicatedSingleShotSource;
    public AudioSource dedicatedEnemyShotSource;

    [Header("Sound Effects")]
    public AudioClip playerFlakCannonSound;
    public AudioClip playerLaserSound;
    public AudioClip playerBombSound;
    public AudioClip playerNovaSound;
    public AudioClip playerWallSound;
    public AudioClip playerHitSound;
    public AudioClip playerDeathSound;
    public AudioClip genericMenuSound;
    public AudioClip rageStartSound;
    public List<AudioClip> enemyExplosionSounds;

    private List<AudioSource> audioSources;
    private float volume;
    private SoundSettingsManager soundSettingsManager;
    
    void Awake()
    {
        soundSettingsManager = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<SoundSettingsManager>();
        initAudioSources();        
    }

    void Start()
    {
        updateVolumeSettings(soundSettingsManager.sfxLevel);
    }

    /// <summary>
    /// The setting is scaled by 0.1 and raised to 2.7 for a steeper curve: setting 10 gives 1.0 and
    /// setting 5 gives about 0.15. The dedicated shot sources scale by 0.07 instead, so setting 10
    /// gives them about 0.38, quieter than the pool.
    /// </summary>
    public void updateVolumeSettings(int soundSetting)
    {
        volume = soundSetting;

        for(int i = 0; i < audioSources.Count; i++)
        {
            audioSources[i].volume = Mathf.Pow(volume * 0.1f, 2.7f);
        }
        dedicatedSingleShotSource.volume = Mathf.Pow(volume * 0.07f, 2.7f);
        dedicatedEnemyShotSource.volume = Mathf.Pow(volume * 0.07f, 2.7f);
        
    }

    /// <summary>
    /// Play restarts this one source, so rapid shots cut each other off instead of using up the
    /// pool. The pitch is re-rolled between 1 and 3 on each shot.
    /// </summary>
    public void playSingleShotSound()
    {
        dedicatedSingleShotSource.pitch = Random.Range(1f, 3f);
        dedicatedSingleShotSource.Play();
    }
    
    public void playFlakCannonSound()
    {
        AudioSource audioSource = getAudioSource();
        audioSource.clip = playerFlakCannonSound;
        audioSource.Play();
    }
    
    public void playBombSound()
    {
        AudioSource audioSource = getAudioSource();
        audioSource.clip = playerBombSound;
        audioSource.Play();
    }

    public void playRageStartSound()
    {
        AudioSource audioSource = getAudioSource();
        audioSource.clip = rageStartSound;
        audioSource.Play();
    }

    public void playLaserSound()
    {
        AudioSource audioSource = getAudioSource();
        audioSource.clip = playerLaserSound;
        audioSource.Play();
    }

    public void playNovaSound()
    {
        AudioSource audioSource = getAudioSource();
        audioSource.clip = playerNovaSound;
        audioSource.Play();
    }

    public void playPlayerWallSound()
    {
        AudioSource audioSource = getAudioSource();
        audioSource.clip = playerWallSound;
        audioSource.Play();
    }

    public void playPlayerHitSound()
    {
        AudioSource audioSource = getAudioSource();
        audioSource.clip = playerHitSound;
        audioSource.Play();
    }
    
    public void playPlayerDeathSound()
    {
        AudioSource audioSource = getAudioSource();
        audioSource.clip = playerDeathSound;
        audioSource.Play();
    }

    public void playGenericMenuSound()
    {
        AudioSource audioSource = getAudioSource();
        audioSource.clip = genericMenuSound;
        audioSource.Play();
    }

    /// <summary>
    /// Uses whatever clip is set on the dedicated source and restarts it on each call.
    /// </summary>
    public void playEnemyShotSound()
    {
        dedicatedEnemyShotSource.Play();
    }
    public void playEnemyExplosionSound()
    {
        AudioSource audioSource = getAudioSource();
        audioSource.clip = getRandomEnemyExplosionSound();
        audioSource.Play();
    }

    private void initAudioSources()
    {
        audioSources = new List<AudioSource>();
        for(int i = 0; i < maxSFXSources; i++)
        {
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
            audioSources.Add(audioSource);
        }
    }

    /// <summary>
    /// Returns the first source that is not playing. If all are busy, it steals the one furthest
    /// into its clip: with times of 0.2, 1.1 and 0.5 seconds, the 1.1 source is stopped and reused.
    /// Ties go to the lower index.
    /// </summary>
    private AudioSource getAudioSource()
    {
        for(int i = 0; i < maxSFXSources; i++)
        {
            if(!audioSources[i].isPlaying)
            {
                return audioSources[i];
            }
        }

        float longestTime = -1f;
        int longestIndex = -1;
        for(int i = 0; i < audioSources.Count; i++)
        {
            if(audioSources[i].time > longestTime)
            {
                longestTime = audioSources[i].time;
                longestIndex = i;
            }
        }

        audioSources[longestIndex].Stop();
        return audioSources[longestIndex];
    }

    private AudioClip getRandomEnemyExplosionSound()
    {
        // The int overload excludes the upper bound, so every clip in the list can be picked.
        int randomIndex = Random.Range(0, enemyExplosionSounds.Count);
        return enemyExplosionSounds[randomIndex];
    }
}
