/*
 * Plays the car's engine and driving sounds and starts theme-timed music when the scene begins.
 * Start adds an AudioSource for the startup clip and plays it at once. It then launches up to
 * three coroutines: one adds a looping driving source after one second, and two each read the
 * selected theme from RowSpawner, wait that theme's delay, and ask RowSpawner to start
 * instrumental or lyrics music. Both car sounds go to the GameManager's SFX mixer group when a
 * GameManager is found, and RowSpawner can read the lyrics delay through GetLyricsDelayForTheme.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    [SerializeField] private AudioClip engineStartupSound;
    [SerializeField] private AudioClip drivingSound;
    
    // Music delays in seconds, per theme
    [SerializeField] private float oldInstrumentalDelay = 2f;
    [SerializeField] private float oldLyricsDelay = 2f;
    [SerializeField] private float nowInstrumentalDelay = 2f;
    [SerializeField] private float nowLyricsDelay = 2f;
    [SerializeField] private float futureInstrumentalDelay = 2f;
    [SerializeField] private float futureLyricsDelay = 2f;
    
    private GameManager gameManager;
    private RowSpawner rowSpawner;
    private AudioSource engineSource;
    private AudioSource drivingSource;

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        rowSpawner = FindObjectOfType<RowSpawner>();

        // Play engine startup sound immediately
        if (engineStartupSound != null)
        {
            // Each clip gets its own AudioSource so the startup and driving sounds play
            // independently. This one keeps the default non-looping setting, so the startup clip
            // plays once.
            engineSource = gameObject.AddComponent<AudioSource>();
            engineSource.clip = engineStartupSound;
            if (gameManager != null)
            {
                engineSource.outputAudioMixerGroup = gameManager.sfxMixerGroup;
            }
            engineSource.Play();
            Debug.Log("[AudioManager] Playing engine startup sound");
        }

        // Start driving sound after a delay (1 second after engine starts)
        if (drivingSound != null)
        {
            StartCoroutine(PlayDrivingSound());
        }

        // Schedule instrumental music to start after theme-specific delay
        if (rowSpawner != null)
        {
            // The two music coroutines run side by side with separate delays, so instrumental and
            // lyrics music can start at different times. With every delay at its default of 2
            // seconds, they start at about the same moment.
            StartCoroutine(DelayedInstrumentalMusic());
            StartCoroutine(DelayedLyricsMusic());
        }
        else
        {
            Debug.LogWarning("[AudioManager] RowSpawner not found, cannot delay music");
        }
    }

    IEnumerator PlayDrivingSound()
    {
        // Delay driving sound (1 second after engine starts)
        yield return new WaitForSeconds(1f);
        
        drivingSource = gameObject.AddComponent<AudioSource>();
        drivingSource.clip = drivingSound;
        if (gameManager != null)
        {
            drivingSource.outputAudioMixerGroup = gameManager.sfxMixerGroup;
        }
        drivingSource.loop = true;
        drivingSource.Play();
        Debug.Log("[AudioManager] Playing driving sound");
    }

    IEnumerator DelayedInstrumentalMusic()
    {
        // The theme and its delay are fixed when the coroutine begins, so a theme change during
        // the wait does not alter the delay already chosen.
        if (rowSpawner == null)
        {
            yield break;
        }

        // Get current theme
        Theme currentTheme = rowSpawner.GetSelectedTheme();
        
        // Get theme-specific delay
        float delay = GetInstrumentalDelay(currentTheme);
        
        // Wait for the delay
        yield return new WaitForSeconds(delay);

        // Now start instrumental music
        if (rowSpawner != null)
        {
            // This is reached only if the spawner still exists after the wait, because Unity's
            // null comparison is also true for an object destroyed in the meantime.
            rowSpawner.PlayInstrumentalMusic();
            Debug.Log($"[AudioManager] Starting instrumental music after delay of {delay} seconds");
        }
    }

    IEnumerator DelayedLyricsMusic()
    {
        if (rowSpawner == null)
        {
            yield break;
        }

        // Get current theme
        Theme currentTheme = rowSpawner.GetSelectedTheme();
        
        // Get theme-specific delay
        float delay = GetLyricsDelay(currentTheme);
        
        // Wait for the delay
        yield return new WaitForSeconds(delay);

        // Now start lyrics music
        if (rowSpawner != null)
        {
            rowSpawner.PlayLyricsMusic();
            Debug.Log($"[AudioManager] Starting lyrics music after delay of {delay} seconds");
        }
    }

    float GetInstrumentalDelay(Theme theme)
    {
        // Any theme value other than Old, Now or Future falls back to the Old delay. For example,
        // a Now theme with nowInstrumentalDelay set to 3.5 waits 3.5 seconds.
        return theme switch
        {
            Theme.Old => oldInstrumentalDelay,
            Theme.Now => nowInstrumentalDelay,
            Theme.Future => futureInstrumentalDelay,
            _ => oldInstrumentalDelay
        };
    }

    float GetLyricsDelay(Theme theme)
    {
        return theme switch
        {
            Theme.Old => oldLyricsDelay,
            Theme.Now => nowLyricsDelay,
            Theme.Future => futureLyricsDelay,
            _ => oldLyricsDelay
        };
    }
    
    /// <summary>
    /// Get the lyrics delay for the current theme (used by RowSpawner for timing)
    /// </summary>
    public float GetLyricsDelayForTheme(Theme theme)
    {
        return GetLyricsDelay(theme);
    }
}
