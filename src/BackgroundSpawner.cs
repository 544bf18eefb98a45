using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolls a stack of background instances downward, spawns the next one on top of the newest, and
/// destroys instances whose pivot falls below destroyY.
/// </summary>
public class BackgroundSpawner : MonoBehaviour
{
    // backgroundPrefabs is resolved at runtime from theme-specific lists below
    [SerializeField] private List<GameObject> backgroundPrefabs; // current-selected list used for spawning
    [Header("Theme Backgrounds")]
    [SerializeField] private List<GameObject> oldBackgroundPrefabs = new List<GameObject>();
    [SerializeField] private List<GameObject> nowBackgroundPrefabs = new List<GameObject>();
    [SerializeField] private List<GameObject> futureBackgroundPrefabs = new List<GameObject>();
    [SerializeField] private float backgroundSpeed = 2f;
    [SerializeField] private Vector3 spawnPoint;
    // Also spawn once the current background's position drops below `spawnTriggerY`.
    [SerializeField] private float spawnTriggerY = -0.28f;
    [SerializeField] private float destroyY = -15f;
    [SerializeField] private float spawnAheadMultiplier = 1f; // fraction of yOffset to scroll before the next spawn; each spawn adds a full yOffset
    [SerializeField] private float spawnEnableDelay = 0.1f; // time after start before automatic spawning is enabled
    [SerializeField] private float yOffset;
    [SerializeField] private int initialSpawnCount;

    private List<GameObject> backgrounds = new List<GameObject>();
    private RowSpawner rowSpawner;
    private bool startSpawning;
    private GameObject currentBackground;
    // Track the stacked position so we can spawn consistently even when renderers
    // are not yet spawned or reliable.
    private float lastSpawnTopY;

    // Helper to find any renderer on the prefab (handles meshes or sprites)
    private Renderer GetAnyRenderer(GameObject go)
    {
        if (go == null) return null;
        Renderer mr = go.GetComponentInChildren<Renderer>();
        if (mr != null) return mr;
        SpriteRenderer sr = go.GetComponentInChildren<SpriteRenderer>();
        return sr;
    }

    /// <summary>
    /// Selects background prefabs based on the theme chosen in the RowSpawner
    /// </summary>
    private void SelectThemeBackgrounds()
    {
        if (rowSpawner == null)
        {
            rowSpawner = Camera.main != null ? Camera.main.GetComponent<RowSpawner>() : null;
        }
        if (rowSpawner == null)
        {
            rowSpawner = FindObjectOfType<RowSpawner>();
        }

        // With no RowSpawner on the main camera or in the scene, the Old theme is used.
        Theme selectedTheme = rowSpawner != null ? rowSpawner.GetSelectedTheme() : Theme.Old;

        switch (selectedTheme)
        {
            case Theme.Old:
                // This assigns the same list instance, not a copy, so later changes to the theme
                // list show up here.
                backgroundPrefabs = oldBackgroundPrefabs;
                break;
            case Theme.Now:
                backgroundPrefabs = nowBackgroundPrefabs;
                break;
            case Theme.Future:
                backgroundPrefabs = futureBackgroundPrefabs;
                break;
            default:
                backgroundPrefabs = oldBackgroundPrefabs;
                break;
        }

        // Validate that we have backgrounds
        if (backgroundPrefabs == null || backgroundPrefabs.Count == 0)
        {
            Debug.LogWarning($"[BackgroundSpawner] No background prefabs assigned for theme {selectedTheme}. Assign in inspector.");
        }
        else
        {
            Debug.Log($"[BackgroundSpawner] Using {backgroundPrefabs.Count} background prefabs for theme {selectedTheme}.");
        }
    }

    private void Start()
    {
        // Select theme-based backgrounds first
        SelectThemeBackgrounds();

        // If yOffset wasn't set in the inspector, compute from the first prefab's renderer bounds
        if (backgroundPrefabs != null && backgroundPrefabs.Count > 0 && Mathf.Approximately(yOffset, 0f))
        {
            float measured = 0f;
            GameObject probe = backgroundPrefabs[0];
            if (probe != null)
            {
                Renderer pr = GetAnyRenderer(probe);
                if (pr != null) measured = pr.bounds.size.y;
            }
            if (measured <= 0f)
            {
                // This applies when the probe is null, has no renderer, or has zero height.
                measured = 5f; // fallback
                Debug.LogWarning($"[BackgroundSpawner] Could not determine yOffset from prefab, using fallback {measured}.");
            }
            else
            {
                Debug.Log($"[BackgroundSpawner] Computed yOffset from prefab: {measured}");
            }
            yOffset = measured;
        }

        Vector3 currentSpawnPoint = spawnPoint;
        for (int i = 0; i < initialSpawnCount; i++)
        {
            // Returning here also skips the Invoke below, so automatic spawning is never enabled.
            // With initialSpawnCount 0, the loop body never runs and this check is never reached.
            if (backgroundPrefabs == null || backgroundPrefabs.Count == 0)
            {
                Debug.LogError("[BackgroundSpawner] No backgroundPrefabs assigned!");
                return;
            }
            GameObject go = Instantiate(backgroundPrefabs[Random.Range(0, backgroundPrefabs.Count)], currentSpawnPoint, Quaternion.identity, transform);

            // If we already have a previous background, position this instance so its
            // lower edge sits exactly where the previous background's top edge ends.
            if (currentBackground != null)
            {
                Renderer prevRenderer = GetAnyRenderer(currentBackground);
                Renderer goRenderer = GetAnyRenderer(go);
                if (prevRenderer != null && goRenderer != null)
                {
                    float prevMaxY = prevRenderer.bounds.max.y;
                    float goMinY = goRenderer.bounds.min.y;
                    // This aligns bounds instead of trusting pivots. With a previous top at 4.5
                    // and a new bottom at 3.0, the new instance moves up by 1.5.
                    float deltaFix = prevMaxY - goMinY;
                    go.transform.position += Vector3.up * deltaFix;
                }
                else
                {
                    // Fallback when renderers unavailable: stack by configured yOffset
                    go.transform.position = new Vector3(currentSpawnPoint.x, currentBackground.transform.position.y + yOffset, currentSpawnPoint.z);
                }
            }

            // Update currentBackground to the newly spawned instance
            currentBackground = go;

            // record stacked top and add to list
            backgrounds.Add(currentBackground);
            Renderer r = GetAnyRenderer(currentBackground);
            if (r != null)
            {
                // This records the top edge. Without a renderer it falls back to the pivot y,
                // which the gap test then compares against a pivot as well.
                lastSpawnTopY = r.bounds.max.y;
            }
            else
            {
                lastSpawnTopY = currentBackground.transform.position.y;
            }

            // Compute next sequential spawn point directly above the current background
            currentSpawnPoint = currentBackground.transform.position + Vector3.up * yOffset;
        }

        // Leave the next unspawned slot available for periodic spawns
        spawnPoint = currentSpawnPoint;
        // Spawning waits spawnEnableDelay seconds after Start. Until then Update only scrolls and
        // culls.
        Invoke(nameof(EnableSpawning), spawnEnableDelay);
    }

    private void EnableSpawning()
    {
        startSpawning = true;
    }

    private void Update()
    {
        // Move backgrounds down evenly
        for (int i = 0; i < backgrounds.Count; i++)
        {
            GameObject bg = backgrounds[i];
            if (bg == null) continue;
            bg.transform.position += Vector3.down * backgroundSpeed * Time.deltaTime;
        }

        // Spawn when the current background has moved far enough down,
        // or when it drops below spawnTriggerY.
        if (startSpawning)
        {
            // decide whether to spawn another background instance

            bool shouldSpawn = false;
            if (currentBackground == null)
            {
                shouldSpawn = true;
            }
            else
            {
                float curTop;
                Renderer curRenderer = GetAnyRenderer(currentBackground);
                if (curRenderer != null)
                {
                    curTop = curRenderer.bounds.max.y;
                }
                else
                {
                    curTop = currentBackground.transform.position.y;
                }

                // spawn when distance between our last recorded spawn top and the
                // current background's top reaches our configured trigger fraction of stack height
                float gap = lastSpawnTopY - curTop;
                // The 0.1 floor keeps a zero or negative yOffset * spawnAheadMultiplier from
                // triggering a spawn on every frame.
                float triggerGap = Mathf.Max(0.1f, yOffset * spawnAheadMultiplier);
                // This compares the pivot, not the renderer bounds, against spawnTriggerY.
                if (gap >= triggerGap || currentBackground.transform.position.y < spawnTriggerY)
                    shouldSpawn = true;
            }

            if (shouldSpawn)
            {
                // If there are no prefabs assigned, log an error instead of crashing
                if (backgroundPrefabs == null || backgroundPrefabs.Count == 0)
                {
                    Debug.LogError("[BackgroundSpawner] No backgroundPrefabs assigned! Cannot spawn.");
                }
                else
                {
                    GameObject prefab = backgroundPrefabs[Random.Range(0, backgroundPrefabs.Count)];
                    // With no current background, the stored spawnPoint is used as is.
                    Vector3 spawn = currentBackground != null ? new Vector3(spawnPoint.x, currentBackground.transform.position.y + yOffset, spawnPoint.z) : spawnPoint;
                    GameObject go = Instantiate(prefab, spawn, Quaternion.identity, transform);

                        // ensure the newly spawned instance sits precisely above the current one
                        if (currentBackground != null)
                        {
                            Renderer prevRenderer = GetAnyRenderer(currentBackground);
                            Renderer goRenderer = GetAnyRenderer(go);
                            if (prevRenderer != null && goRenderer != null)
                            {
                                float prevMaxY = prevRenderer.bounds.max.y;
                                float goMinY = goRenderer.bounds.min.y;
                                float deltaFix = prevMaxY - goMinY;
                                go.transform.position += Vector3.up * deltaFix;
                            }
                            else
                            {
                                // If renderers missing, fall back to using the computed spawn
                                go.transform.position = spawn;
                            }
                        }

                    // update currentBackground to the newly positioned instance
                    currentBackground = go;
                    backgrounds.Add(currentBackground);
                        // update last recorded top for subsequent spawn calculations
                        Renderer rr = GetAnyRenderer(currentBackground);
                        if (rr != null)
                        {
                            lastSpawnTopY = rr.bounds.max.y;
                        }
                        else
                        {
                            lastSpawnTopY = currentBackground.transform.position.y;
                        }

                        // Compute the next spawn point directly above the current background
                        spawnPoint = currentBackground.transform.position + Vector3.up * yOffset;
                }
            }
        }

        // Destroy backgrounds that have moved past destroyY
        for (int i = backgrounds.Count - 1; i >= 0; i--)
        {
            GameObject bg = backgrounds[i];
            if (bg == null)
            {
                backgrounds.RemoveAt(i);
            }
            else if (bg.transform.position.y < destroyY)
            {
                // Destroy takes effect at the end of the frame. The entry is removed now so no
                // later pass moves it.
                Destroy(bg);
                backgrounds.RemoveAt(i);
            }
        }
    }
}
