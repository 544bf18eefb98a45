/*
 * Spawns three word objects for one SongRow at the fixed x positions -2, 0 and 2. The correct word
 * goes in rowData.correctLane and the other two lanes take wrongWords. The row moves down each
 * time MoveDownward is called. The collision queries compare the car's y with the row's y and pick
 * the lane by the nearest x. Collect switches those queries off, DestroyWord removes one word, and
 * DestroyRow removes everything. Initialize must succeed before CheckCollision runs, since that
 * method reads rowData.
 */
using UnityEngine;

public class WordRow : MonoBehaviour
{
    [SerializeField] private GameObject wordPrefab;
    [SerializeField] private float laneWidth = 2f;
    
    private SongRow rowData;
    private GameObject[] wordObjects = new GameObject[3];
    private bool isCollected = false;
    
    public void Initialize(SongRow data, GameObject prefab, float width)
    {
        // Returning here leaves rowData unassigned and no words spawned.
        if (prefab == null)
        {
            Debug.LogError("[WordRow] wordPrefab is null, aborting Initialize");
            return;
        }
        
        rowData = data;
        wordPrefab = prefab;
        laneWidth = 2f; // Match lane positions: left=-2, center=0, right=2
        
        // Create 3 words in 3 lanes (left, middle, right)
        float[] laneOffsets = { -2f, 0f, 2f }; // Left, middle, right lanes (match car positions)
        
        for (int i = 0; i < 3; i++)
        {
            // The word's x comes only from the lane offset in world space, ignoring the row's own
            // x; y and z copy the row.
            Vector3 wordPosition = new Vector3(
                laneOffsets[i],
                transform.position.y, // Keep the row's Y position
                transform.position.z
            );
            
            // Words are children of the row, so MoveDownward carries them along.
            GameObject wordObj = Instantiate(wordPrefab, wordPosition, Quaternion.identity, transform);
            wordObjects[i] = wordObj;
            
            // Set word text
            WordDisplay wordDisplay = wordObj.GetComponent<WordDisplay>();
            if (wordDisplay != null)
            {
                if (i == rowData.correctLane)
                {
                    wordDisplay.SetWord(rowData.correctWord, true);
                }
                else
                {
                    // Maps the two non-correct lanes onto wrongWords 0 and 1. With correctLane 1,
                    // lane 0 gets index 0 and lane 2 gets index 1; with correctLane 0, lanes 1 and
                    // 2 get 0 and 1. wrongWords therefore needs at least two entries.
                    int wrongIndex = i < rowData.correctLane ? i : i - 1;
                    wordDisplay.SetWord(rowData.wrongWords[wrongIndex], false);
                }
            }
        }
    }
    
    public void MoveDownward(float speed)
    {
        // speed is in units per second, because it is scaled by the frame time.
        transform.position += Vector3.down * speed * Time.deltaTime;
    }
    
    public int CheckCollision(Vector3 carPosition, float collisionDistance)
    {
        if (isCollected) return 0; // Already collected
        
        // The vertical window is strict; the car's x only decides which lane counts as hit.
        if (Mathf.Abs(carPosition.y - transform.position.y) < collisionDistance)
        {
            // Determine which lane the car is in
            int carLane = GetCarLane(carPosition.x);
            
            // Return 1 if correct lane, -1 if wrong lane, 0 if no collision
            if (carLane == rowData.correctLane)
            {
                return 1; // Correct word
            }
            else
            {
                return -1; // Wrong word
            }
        }
        return 0; // No collision
    }
    
    /// <summary>
    /// Returns a lane from 0 to 2, or -1 when the row is collected or the car is outside the
    /// vertical window.
    /// </summary>
    public int GetHitLane(Vector3 carPosition, float collisionDistance)
    {
        if (isCollected) return -1;
        
        if (Mathf.Abs(carPosition.y - transform.position.y) < collisionDistance)
        {
            return GetCarLane(carPosition.x);
        }
        return -1;
    }
    
    public void DestroyWord(int laneIndex)
    {
        if (laneIndex >= 0 && laneIndex < wordObjects.Length && wordObjects[laneIndex] != null)
        {
            GameObject word = wordObjects[laneIndex];
            WordDisplay display = word.GetComponent<WordDisplay>();
            if (display != null)
            {
                display.PlayDestroyAnimation();
            }
            else
            {
                Destroy(word);
            }
            // The slot is cleared at once while the fragment animation is still running, so
            // DestroyRow and GetWordPosition treat the word as gone; the WordDisplay destroys its
            // own object when the animation ends.
            wordObjects[laneIndex] = null;
        }
    }
    
    /// <summary>
    /// When the slot is empty, this falls back to a point two units above the row.
    /// </summary>
    public Vector3 GetWordPosition(int laneIndex)
    {
        if (laneIndex >= 0 && laneIndex < wordObjects.Length && wordObjects[laneIndex] != null)
        {
            return wordObjects[laneIndex].transform.position;
        }
        // Fallback to row position if word doesn't exist
        return transform.position + new Vector3(0f, 2f, 0f);
    }
    
    /// <summary>
    /// The lane is the nearest offset, and ties go to the lower index because the comparison is
    /// strict. For example, carX -1 is 1 away from both -2 and 0 and yields lane 0; carX 1 yields
    /// lane 1.
    /// </summary>
    private int GetCarLane(float carX)
    {
        float[] laneOffsets = { -2f, 0f, 2f };
        int bestLane = 0;
        float minDistance = Mathf.Abs(carX - laneOffsets[0]);
        
        for (int i = 1; i < 3; i++)
        {
            float distance = Mathf.Abs(carX - laneOffsets[i]);
            if (distance < minDistance)
            {
                minDistance = distance;
                bestLane = i;
            }
        }
        
        return bestLane;
    }
    
    public void Collect()
    {
        // After this, CheckCollision returns 0 and GetHitLane returns -1 for this row.
        isCollected = true;
        // Don't destroy the entire row - only destroy specific words when collected
    }
    
    public bool IsCollected()
    {
        return isCollected;
    }
    
    public bool IsOffScreen(float destroyY)
    {
        // Strictly below destroyY; a row exactly at that height is still on screen.
        return transform.position.y < destroyY;
    }
    
    public void DestroyRow()
    {
        // Destroy all word objects first
        for (int i = 0; i < wordObjects.Length; i++)
        {
            if (wordObjects[i] != null)
            {
                // Remaining words are destroyed immediately without the fragment animation; slots
                // already cleared by DestroyWord are skipped.
                Destroy(wordObjects[i]);
            }
        }
        
        // Then destroy the row itself
        Destroy(gameObject);
    }
}
