/*
 * Plays single word clips through one AudioSource, taken from three Inspector-assigned arrays
 * indexed by word position. Awake makes sure a source exists and logs the array sizes. Initialize
 * then sets the enabled flag and routes the source to the GameManager's vocals mixer group. Each
 * Play method returns without sound when playback is disabled, the index is out of range, or the
 * slot is empty; the September and Avicii versions log which case applied. The Get methods return
 * the clip or null and ignore the enabled flag.
 */
using UnityEngine;

public class WordAudioManager : MonoBehaviour
{
    [SerializeField] private AudioSource audioSource;
    
    // Audio clips per song
    [SerializeField] private AudioClip[] californiaGirlsWordClips;
    [SerializeField] private AudioClip[] septemberWordClips;
    [SerializeField] private AudioClip[] aviciiWordClips;
    
    /// <summary>
    /// This gate is overwritten by Initialize, so without that call only the Inspector value
    /// decides whether any Play method makes sound.
    /// </summary>
    [SerializeField] private bool wordAudioEnabled = false;
    
    void Awake()
    {
        // Create AudioSource if not assigned
        if (audioSource == null)
        {
            // An added source keeps its default output until Initialize assigns the vocals mixer
            // group.
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        // Clips are assigned in Unity Inspector - no need to load from Resources
        LoadClipsIfNeeded();
    }
    
    /// <summary>
    /// Nothing is loaded here: it only logs the array lengths, printing "null" through ?. and ??
    /// for an unassigned array.
    /// </summary>
    private void LoadClipsIfNeeded()
    {
        // Clips are manually assigned in Unity Inspector
        Debug.Log($"[WordAudioManager] LoadClipsIfNeeded called. September clips: {septemberWordClips?.Length.ToString() ?? "null"}, Avicii clips: {aviciiWordClips?.Length.ToString() ?? "null"}");
    }

    public void Initialize(GameManager gameManager, bool enabled)
    {
        wordAudioEnabled = enabled;
        Debug.Log($"[WordAudioManager] Initialize called with enabled={enabled}");
        if (septemberWordClips != null)
            Debug.Log($"[WordAudioManager] September clips array length: {septemberWordClips.Length}");
        else
            Debug.Log("[WordAudioManager] September clips array is null");
        if (aviciiWordClips != null)
            Debug.Log($"[WordAudioManager] Avicii clips array length: {aviciiWordClips.Length}");
        else
            Debug.Log("[WordAudioManager] Avicii clips array is null");
            
        // Ensure vocalsMixerGroup is assigned to AudioSource
        if (audioSource != null && gameManager != null && gameManager.vocalsMixerGroup != null)
        {
            // The mixer group is set only when the source, the manager and the group are all
            // non-null; otherwise the source keeps its current output.
            audioSource.outputAudioMixerGroup = gameManager.vocalsMixerGroup;
        }
    }
    
    /// <summary>
    /// Play audio clip for a word from California Girls
    /// </summary>
    public void PlayCaliforniaGirlsWord(int wordIndex)
    {
        if (!wordAudioEnabled) return;
        // With 5 clips, indexes -1 and 5 both return here without playing.
        if (californiaGirlsWordClips == null || wordIndex < 0 || wordIndex >= californiaGirlsWordClips.Length) return;
        
        AudioClip clip = californiaGirlsWordClips[wordIndex];
        // An empty slot in the array is skipped; PlayOneShot layers the clip over anything the
        // source is already playing instead of stopping it.
        if (clip == null) return;
        
        // Play the clip once - no looping, no repetition
        audioSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Play audio clip for a word from September
    /// </summary>
    public void PlaySeptemberWord(int wordIndex)
    {
        if (!wordAudioEnabled)
        {
            Debug.Log($"[WordAudioManager] Word audio not enabled for September");
            return;
        }
        
        if (septemberWordClips == null || wordIndex < 0 || wordIndex >= septemberWordClips.Length)
        {
            // Because of ?? 0, a null array and an empty array log the same count of 0.
            Debug.Log($"[WordAudioManager] September clips null or invalid index: clips={septemberWordClips?.Length ?? 0}, index={wordIndex}");
            return;
        }
        
        AudioClip clip = septemberWordClips[wordIndex];
        if (clip == null)
        {
            Debug.Log($"[WordAudioManager] September clip at index {wordIndex} is null");
            return;
        }
        
        Debug.Log($"[WordAudioManager] Playing September word {wordIndex}: {clip.name}");
        // Play the clip once
        audioSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Play audio clip for a word from Avicii song
    /// </summary>
    public void PlayAviciiWord(int wordIndex)
    {
        if (!wordAudioEnabled)
        {
            Debug.Log($"[WordAudioManager] Word audio not enabled for Avicii");
            return;
        }
        
        if (aviciiWordClips == null || wordIndex < 0 || wordIndex >= aviciiWordClips.Length)
        {
            Debug.Log($"[WordAudioManager] Avicii clips null or invalid index: clips={aviciiWordClips?.Length ?? 0}, index={wordIndex}");
            return;
        }
        
        AudioClip clip = aviciiWordClips[wordIndex];
        if (clip == null)
        {
            Debug.Log($"[WordAudioManager] Avicii clip at index {wordIndex} is null");
            return;
        }
        
        Debug.Log($"[WordAudioManager] Playing Avicii word {wordIndex}: {clip.name}");
        // Play the clip once
        audioSource.PlayOneShot(clip);
    }
    
    /// <summary>
    /// Null means the array is unset, the index is out of range, or that slot is empty; the caller
    /// cannot tell these cases apart.
    /// </summary>
    public AudioClip GetCaliforniaGirlsWordClip(int wordIndex)
    {
        if (californiaGirlsWordClips != null && wordIndex >= 0 && wordIndex < californiaGirlsWordClips.Length)
        {
            return californiaGirlsWordClips[wordIndex];
        }
        return null;
    }

    public AudioClip GetSeptemberWordClip(int wordIndex)
    {
        if (septemberWordClips != null && wordIndex >= 0 && wordIndex < septemberWordClips.Length)
        {
            return septemberWordClips[wordIndex];
        }
        return null;
    }

    public AudioClip GetAviciiWordClip(int wordIndex)
    {
        if (aviciiWordClips != null && wordIndex >= 0 && wordIndex < aviciiWordClips.Length)
        {
            return aviciiWordClips[wordIndex];
        }
        return null;
    }
}
