/*
 * Spawns rows of words from the selected theme's song data on a timer, moves them each frame, and
 * reacts when the car hits a word with score, sound, camera shake, particles and per-word audio.
 * Start settles the theme (the GameManager's saved theme wins over the inspector value), loads the
 * song rows, finds the scene services, adds five AudioSources routed to mixer groups, picks the
 * music clips and player sprite, and delays the first spawn by the theme's lyrics delay. Each
 * Update spawns the next row when due, schedules the one after from a random interval plus most of
 * that word's clip length, then moves and culls rows and checks collisions. activeRows and
 * rowIndexMap are kept in step so a hit row can be traced back to its song-row index for word
 * audio. Music only starts when PlayInstrumentalMusic or PlayLyricsMusic is called from elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class RowSpawner : MonoBehaviour
{
    [SerializeField]
    GameObject wordPrefab;
    [SerializeField]
    float laneWidth = 2f;
    [SerializeField]
    Vector3 textSpawnPosition = new Vector3(0f, 5f, 0f);
    [SerializeField]
    float spawnDistanceAhead = 5f;
    [SerializeField]
    float minSpawnInterval = 1.5f;
    [SerializeField]
    float maxSpawnInterval = 3f;
    /// <summary>
    /// Passed to every active row's MoveDownward each frame; SetScrollSpeed changes it for all
    /// later frames.
    /// </summary>
    [SerializeField]
    float scrollSpeed = 5f;
    [SerializeField]
    float destroyDistanceBehind = 10f;
    /// <summary>
    /// Radius handed both to WordRow.CheckCollision and to GetHitLane, so the hit test and the lane
    /// lookup use the same distance.
    /// </summary>
    [SerializeField]
    float collisionDistance = 1f;
    /// <summary>
    /// Only a fallback: Start replaces it with the GameManager's saved theme whenever a GameManager
    /// is in the scene.
    /// </summary>
    [SerializeField]
    Theme selectedTheme = Theme.Old;
    [SerializeField]
    ParticleSystem collectParticlePrefab;

    [SerializeField]
    AudioClip oldInstrumental;
    [SerializeField]
    AudioClip oldLyrics;
    [SerializeField]
    AudioClip nowInstrumental;
    [SerializeField]
    AudioClip nowLyrics;
    [SerializeField]
    AudioClip futureInstrumental;
    [SerializeField]
    AudioClip futureLyrics;

    [SerializeField]
    Sprite oldPlayerSprite;
    [SerializeField]
    Sprite nowPlayerSprite;
    [SerializeField]
    Sprite futurePlayerSprite;

    [SerializeField]
    AudioClip successSound;
    [SerializeField]
    AudioClip errorSound;
    [SerializeField]
    AudioClip popSound;

    /// <summary>
    /// These pitch and volume ranges are shared by the success, error and pop sounds, each play
    /// drawing fresh random values.
    /// </summary>
    [SerializeField]
    float minPitch = 0.8f;
    [SerializeField]
    float maxPitch = 1.2f;
    [SerializeField]
    float minVolume = 0.7f;
    [SerializeField]
    float maxVolume = 1f;

    GameManager gameManager;
    SongData songData;
    /// <summary>
    /// Index of the next song row to spawn; after SpawnRow it is one past the row just spawned,
    /// which GetCurrentWordAudioLength relies on.
    /// </summary>
    int currentRowIndex = 0;
    float nextSpawnTime = 0f;
    CarController carController;
    GameScore scoreManager;
    CameraShake cameraShake;
    AudioManager audioManager;
    WordAudioManager wordAudioManager;
    AudioSource instrumentalSource;
    AudioSource lyricsSource;
    AudioSource successSource;
    AudioSource errorSource;
    AudioSource popSource;
    List<WordRow> activeRows = new List<WordRow>();
    /// <summary>
    /// Maps each live row to its index in songData.rows so the matching word clip can be played on
    /// a correct hit.
    /// </summary>
    Dictionary<WordRow, int> rowIndexMap = new Dictionary<WordRow, int>();

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        if (gameManager != null)
        {
            selectedTheme = gameManager.GetSavedTheme();
        }
        Debug.Log("[RowSpawner] Start called");
        songData = SongDataManager.GetSongData(selectedTheme);
        if (songData == null)
        {
            Debug.LogError("[RowSpawner] songData is null");
        }
        else
        {
            Debug.Log($"[RowSpawner] Loaded song '{songData.songName}' with rows: {songData.rows.Count}");
        }

        carController = FindObjectOfType<CarController>();
        scoreManager = FindObjectOfType<GameScore>();
        cameraShake = FindObjectOfType<CameraShake>();
        audioManager = FindObjectOfType<AudioManager>();
        wordAudioManager = FindObjectOfType<WordAudioManager>();
        
        // Each sound gets its own source, so setting pitch or volume for one effect does not alter
        // another that is still playing.
        instrumentalSource = gameObject.AddComponent<AudioSource>();
        lyricsSource = gameObject.AddComponent<AudioSource>();
        successSource = gameObject.AddComponent<AudioSource>();
        errorSource = gameObject.AddComponent<AudioSource>();
        popSource = gameObject.AddComponent<AudioSource>();
        
        if (gameManager != null)
        {
            instrumentalSource.outputAudioMixerGroup = gameManager.audioMixerGroup;
            lyricsSource.outputAudioMixerGroup = gameManager.vocalsMixerGroup;
            successSource.outputAudioMixerGroup = gameManager.sfxMixerGroup;
            errorSource.outputAudioMixerGroup = gameManager.sfxMixerGroup;
            popSource.outputAudioMixerGroup = gameManager.sfxMixerGroup;
        }
        
        // Both start null so a theme with no case, or no assigned clip, falls through to the
        // warnings below.
        AudioClip selectedInstrumental = null;
        AudioClip selectedLyrics = null;
        
        switch (selectedTheme)
        {
            case Theme.Old:
                selectedInstrumental = oldInstrumental;
                selectedLyrics = oldLyrics;
                break;
            case Theme.Now:
                selectedInstrumental = nowInstrumental;
                selectedLyrics = null;
                break;
            case Theme.Future:
                selectedInstrumental = futureInstrumental;
                selectedLyrics = futureLyrics;
                break;
        }
        
        if (selectedInstrumental != null)
        {
            instrumentalSource.clip = selectedInstrumental;
            instrumentalSource.loop = true;
            instrumentalSource.volume = 0.5f;
        }
        else
        {
            Debug.LogWarning($"[RowSpawner] No instrumental clip assigned for theme: {selectedTheme}");
        }

        if (selectedLyrics != null)
        {
            lyricsSource.clip = selectedLyrics;
            lyricsSource.loop = true;
            lyricsSource.volume = 1f;
        }
        else
        {
            Debug.LogWarning($"[RowSpawner] No lyrics clip assigned for theme: {selectedTheme}");
        }

        if (wordPrefab == null)
        {
            Debug.LogError("[RowSpawner] wordPrefab is NOT assigned in inspector");
        }
        if (carController == null)
        {
            Debug.LogError("CarController not found in scene!");
        }
        if (scoreManager == null)
        {
            Debug.LogError("GameScore not found in scene!");
        }

        // Comes from AudioManager per theme and pushes the first spawn later to line rows up with
        // the song; it stays zero without an AudioManager.
        float audioDelay = 0f;
        if (audioManager != null)
        {
            audioDelay = audioManager.GetLyricsDelayForTheme(selectedTheme);
        }
        
        if (wordAudioManager != null && gameManager != null)
        {
            // True for the three themes in this enum switch, so word audio is enabled for Old, Now
            // and Future.
            bool playsWordAudio = (selectedTheme == Theme.Now) || (selectedTheme == Theme.Old) || (selectedTheme == Theme.Future);
            wordAudioManager.Initialize(gameManager, playsWordAudio);
        }

        SetPlayerSprite();

        // First spawn is scheduled from the current time, e.g. Time.time 0.2 with a 1.5 s delay
        // gives a first row at 1.7 s.
        nextSpawnTime = Time.time + audioDelay;
    }

    // Update is called once per frame
    void Update()
    {
        // Without song rows nothing is spawned, so the row and collision passes are skipped as
        // well.
        if (songData == null || songData.rows == null)
        {
            return;
        }

        // At most one row spawns per frame, and once currentRowIndex reaches the row count no more
        // are spawned while existing rows keep moving.
        if (Time.time >= nextSpawnTime && currentRowIndex < songData.rows.Count)
        {
            SpawnRow();
            // Must run after SpawnRow, since the clip length is looked up for the row that has
            // just been spawned.
            float audioLength = GetCurrentWordAudioLength();
            CalculateNextSpawnTime(audioLength);
        }

        UpdateRows();
        CheckCollisions();
    }

    void CalculateNextSpawnTime(float audioClipLength = 0f)
    {
        // Example: interval 2.0 s drawn from 1.5 to 3 and a 2 s word clip give 2.0 + 1.6 = 3.6 s
        // until the next row.
        float baseInterval = Random.Range(minSpawnInterval, maxSpawnInterval);
        float audioDelay = audioClipLength * 0.8f; // Wait 80% of the audio clip length

        nextSpawnTime = Time.time + baseInterval + audioDelay;
        Debug.Log($"[RowSpawner] Next spawn in {baseInterval + audioDelay} seconds (interval: {baseInterval}, audio delay: {audioDelay})");
    }

    void SpawnRow()
    {
        if (currentRowIndex >= songData.rows.Count)
        {
            Debug.Log("[RowSpawner] All rows spawned");
            return;
        }

        if (wordPrefab == null)
        {
            Debug.LogError("[RowSpawner] wordPrefab is not assigned, cannot spawn row");
            return;
        }

        Debug.Log($"[RowSpawner] Spawning row index {currentRowIndex} at position {textSpawnPosition}");
        // Each row gets its own empty GameObject placed at textSpawnPosition; WordRow.Initialize
        // builds the words from the song row and lane width.
        GameObject rowObject = new GameObject($"WordRow_{currentRowIndex}");
        rowObject.transform.position = textSpawnPosition;

        WordRow wordRow = rowObject.AddComponent<WordRow>();
        wordRow.Initialize(songData.rows[currentRowIndex], wordPrefab, laneWidth);
        // The row is registered in both collections before the index moves on, so its map value is
        // the song-row index it was built from.
        activeRows.Add(wordRow);
        rowIndexMap[wordRow] = currentRowIndex;
        currentRowIndex++;
    }

    float GetCurrentWordAudioLength()
    {
        if (wordAudioManager == null)
        {
            return 0f;
        }

        // SpawnRow has already advanced currentRowIndex, so subtracting one gives the index of the
        // newly spawned row.
        int wordIndex = currentRowIndex - 1; // Current spawned word index
        AudioClip wordClip = null;

        switch (selectedTheme)
        {
            case Theme.Now:
                wordClip = wordAudioManager.GetCaliforniaGirlsWordClip(wordIndex);
                break;
            case Theme.Old:
                wordClip = wordAudioManager.GetSeptemberWordClip(wordIndex);
                break;
            case Theme.Future:
                wordClip = wordAudioManager.GetAviciiWordClip(wordIndex);
                break;
        }

        // A missing clip yields zero, so the next spawn waits only the random base interval.
        if (wordClip != null)
        {
            Debug.Log($"[RowSpawner] Word {wordIndex} audio length: {wordClip.length} seconds");
            return wordClip.length;
        }

        return 0f;
    }

    void UpdateRows()
    {
        if (carController == null)
        {
            return;
        }

        // Rows are culled by the car's y position, e.g. car at y 3 with destroyDistanceBehind 10
        // gives a threshold of -7.
        float destroyThreshold = carController.transform.position.y - destroyDistanceBehind;

        // Walking backwards lets RemoveAt drop entries without skipping the element that slides
        // into the freed slot.
        for (int i = activeRows.Count - 1; i >= 0; i--)
        {
            WordRow row = activeRows[i];
            // Rows whose objects were destroyed elsewhere compare equal to null and are removed
            // from both collections here.
            if (row == null)
            {
                rowIndexMap.Remove(row);
                activeRows.RemoveAt(i);
                continue;
            }

            row.MoveDownward(scrollSpeed);

            if (row.IsOffScreen(destroyThreshold))
            {
                row.DestroyRow();
                rowIndexMap.Remove(row);
                activeRows.RemoveAt(i);
            }
        }
    }

    void CheckCollisions()
    {
        if (carController == null)
        {
            return;
        }

        Vector3 carPosition = carController.transform.position;

        // Backward order matches UpdateRows; no row is removed here, so null rows are only
        // skipped.
        for (int i = activeRows.Count - 1; i >= 0; i--)
        {
            WordRow row = activeRows[i];
            if (row == null)
            {
                continue;
            }

            // A nonzero result means a word was hit: 1 is treated as a correct word and -1 as a
            // wrong one.
            int collisionResult = row.CheckCollision(carPosition, collisionDistance);
            
            // IsCollected guards against handling the same row again on later frames while the car
            // still overlaps it.
            if (collisionResult != 0 && !row.IsCollected())
            {
                // The word's position is read before DestroyWord so the particles can spawn where
                // the word was.
                int hitLane = row.GetHitLane(carPosition, collisionDistance);
                Vector3 hitWordPosition = row.GetWordPosition(hitLane);

                row.DestroyWord(hitLane);
                PlayPopSound();
                // Collect is called for both correct and wrong hits, so a row reacts to only one
                // hit in total.
                row.Collect();

                if (collisionResult == 1)
                {
                    SpawnCollectParticles(hitWordPosition);
                    
                    if (scoreManager != null)
                    {
                        scoreManager.AddPoint();
                    }

                    PlaySuccessSound();

                    if (cameraShake != null)
                    {
                        cameraShake.ShakeSuccess();
                    }

                    if (wordAudioManager != null)
                    {
                        // The map gives the song-row index; the same index chooses the word clip
                        // that GetCurrentWordAudioLength measured at spawn time.
                        if (rowIndexMap.TryGetValue(row, out int wordIndex))
                        {
                            Debug.Log($"[RowSpawner] Playing word audio for theme {selectedTheme}, word index {wordIndex}");
                            switch (selectedTheme)
                            {
                                case Theme.Now:
                                    wordAudioManager.PlayCaliforniaGirlsWord(wordIndex);
                                    break;
                                case Theme.Old:
                                    wordAudioManager.PlaySeptemberWord(wordIndex);
                                    break;
                                case Theme.Future:
                                    wordAudioManager.PlayAviciiWord(wordIndex);
                                    break;
                            }
                        }
                        else
                        {
                            Debug.Log($"[RowSpawner] Could not find word index for row in rowIndexMap");
                        }
                    }
                    else
                    {
                        Debug.Log($"[RowSpawner] wordAudioManager is null");
                    }
                }
                else if (collisionResult == -1)
                {
                    PlayErrorSound();

                    if (cameraShake != null)
                    {
                        cameraShake.ShakeError();
                    }
                }
            }
        }
    }

    void SpawnCollectParticles(Vector3 position)
    {
        if (collectParticlePrefab == null)
        {
            return;
        }

        // The particle system is its own instance and is destroyed once its duration plus its
        // longest start lifetime has passed, e.g. 1 s + 0.5 s gives 1.5 s, so the last emitted
        // particles can finish.
        ParticleSystem particles = Instantiate(collectParticlePrefab, position, Quaternion.identity);
        var main = particles.main;
        float lifeTime = main.startLifetime.constantMax;
        Destroy(particles.gameObject, main.duration + lifeTime);
    }

    void PlaySuccessSound()
    {
        if (successSound != null && successSource != null)
        {
            // Pitch and volume are set on the source before PlayOneShot so each play sounds
            // slightly different.
            float pitch = Random.Range(minPitch, maxPitch);
            float volume = Random.Range(minVolume, maxVolume);
            successSource.pitch = pitch;
            successSource.volume = volume;
            successSource.PlayOneShot(successSound);
        }
    }

    void PlayErrorSound()
    {
        if (errorSound != null && errorSource != null)
        {
            float pitch = Random.Range(minPitch, maxPitch);
            float volume = Random.Range(minVolume, maxVolume);
            errorSource.pitch = pitch;
            errorSource.volume = volume;
            errorSource.PlayOneShot(errorSound);
        }
    }

    void PlayPopSound()
    {
        if (popSound != null && popSource != null)
        {
            float pitch = Random.Range(minPitch, maxPitch);
            float volume = Random.Range(minVolume, maxVolume);
            popSource.pitch = pitch;
            popSource.volume = volume;
            popSource.PlayOneShot(popSound);
        }
    }

    /// <summary>
    /// Only affects the rows this spawner moves; it does not touch other scrollers.
    /// </summary>
    public void SetScrollSpeed(float speed)
    {
        scrollSpeed = speed;
    }

    /// <summary>
    /// Does nothing before Start has created the source and assigned a clip, or when no clip exists
    /// for the theme.
    /// </summary>
    public void PlayInstrumentalMusic()
    {
        if (instrumentalSource != null && instrumentalSource.clip != null)
        {
            instrumentalSource.Play();
            Debug.Log("[RowSpawner] Playing instrumental version");
        }
    }

    /// <summary>
    /// Silent when the theme has no lyrics clip, since clip stays null and the check fails.
    /// </summary>
    public void PlayLyricsMusic()
    {
        if (lyricsSource != null && lyricsSource.clip != null)
        {
            lyricsSource.Play();
            Debug.Log("[RowSpawner] Playing lyrics version");
        }
    }

    public Theme GetSelectedTheme()
    {
        return selectedTheme;
    }

    /// <summary>
    /// The car's own SpriteRenderer is tried first and a child renderer only when the car has none.
    /// </summary>
    void SetPlayerSprite()
    {
        if (carController == null)
        {
            return;
        }

        Sprite selectedSprite = null;
        
        switch (selectedTheme)
        {
            case Theme.Old:
                selectedSprite = oldPlayerSprite;
                break;
            case Theme.Now:
                selectedSprite = nowPlayerSprite;
                break;
            case Theme.Future:
                selectedSprite = futurePlayerSprite;
                break;
        }

        if (selectedSprite != null)
        {
            SpriteRenderer spriteRenderer = carController.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.sprite = selectedSprite;
                Debug.Log($"[RowSpawner] Set player sprite for theme: {selectedTheme}");
            }
            else
            {
                SpriteRenderer childRenderer = carController.GetComponentInChildren<SpriteRenderer>();
                if (childRenderer != null)
                {
                    childRenderer.sprite = selectedSprite;
                    Debug.Log($"[RowSpawner] Set player sprite (child) for theme: {selectedTheme}");
                }
                else
                {
                    Debug.LogWarning($"[RowSpawner] No SpriteRenderer found on car or its children");
                }
            }
        }
        else
        {
            Debug.LogWarning($"[RowSpawner] No sprite assigned for theme: {selectedTheme}");
        }
    }
}
