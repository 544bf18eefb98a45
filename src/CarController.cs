/*
 * Moves the car between three fixed lanes on the X axis from keyboard input. Each frame,
 * HandleInput may pick a new target lane through SwitchLane, then MoveToLane eases the car toward
 * that lane's X position. The isSwitching flag ties them together: SwitchLane sets it, MoveToLane
 * clears it on arrival, and HandleInput ignores lane changes while it is set.
 */
using UnityEngine;
using UnityEngine.Audio;

public class CarController : MonoBehaviour
{
    [SerializeField] private AudioClip laneChangeSound;
    [SerializeField] private float laneWidth = 2f;
    [SerializeField] private float switchSpeed = 10f;
    [SerializeField] private int currentLane = 1; // 0: left, 1: middle, 2: right
    [SerializeField] private float holdRepeatDelay = 0.2f; // Time between lane changes in seconds
    
    /// <summary>
    /// Lane X offsets are indexed by lane number, so with laneWidth 2 they are -2, 0 and 2.
    /// </summary>
    private float[] lanePositions;
    private float targetX;
    private bool isSwitching;
    private float leftHoldTimer = 0f;
    private float rightHoldTimer = 0f;
    private GameManager gameManager;
    private AudioSource laneChangeSource;

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        // Calculate lane positions
        lanePositions = new float[3];
        lanePositions[0] = -laneWidth;
        lanePositions[1] = 0f;
        lanePositions[2] = laneWidth;
        
        // Set initial position
        targetX = lanePositions[currentLane];
        // The serialized currentLane must be 0, 1 or 2 before this point, since it indexes
        // lanePositions. The car snaps straight to that lane and keeps its Y and Z.
        transform.position = new Vector3(targetX, transform.position.y, transform.position.z);

        laneChangeSource = gameObject.AddComponent<AudioSource>();

        if(gameManager != null)
        {
            laneChangeSource.outputAudioMixerGroup = gameManager.sfxMixerGroup;
        }

        laneChangeSource.volume = 0.6f;
    }

    void Update()
    {
        HandleInput();
        MoveToLane();
    }

    void HandleInput()
    {
        bool leftKeyDown = Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow);
        bool rightKeyDown = Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow);
        bool leftKeyHeld = Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow);
        bool rightKeyHeld = Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow);

        // While switching, only reset timers of released keys
        if (isSwitching)
        {
            // Key presses during a move are dropped rather than queued, and held keys build up no
            // repeat time until the car arrives.
            if (!leftKeyHeld) leftHoldTimer = 0f;
            if (!rightKeyHeld) rightHoldTimer = 0f;
            return;
        }

        // Handle immediate switch on key down
        if (leftKeyDown)
        {
            SwitchLane(-1);
            leftHoldTimer = 0f;
            rightHoldTimer = 0f;
            return;
        }

        if (rightKeyDown)
        {
            SwitchLane(1);
            rightHoldTimer = 0f;
            leftHoldTimer = 0f;
            return;
        }

        if (leftKeyHeld)
        {
            // Handle hold repeat for left movement
            leftHoldTimer += Time.deltaTime;
            // A held key repeats a switch once its timer reaches holdRepeatDelay. At 120 frames
            // per second and 0.2 seconds, that is about every 24 frames, counted only after the
            // previous move has finished.
            if (leftHoldTimer >= holdRepeatDelay)
            {
                SwitchLane(-1);
                leftHoldTimer = 0f;
                rightHoldTimer = 0f;
            }
        }
        else
        {
            leftHoldTimer = 0f;
        }

        // If a left switch happened earlier in this frame, rightHoldTimer was zeroed. When both
        // keys are held, the right repeat then fires in the same frame only if one frame's time
        // reaches holdRepeatDelay.
        if (rightKeyHeld)
        {
            // Handle hold repeat for right movement
            rightHoldTimer += Time.deltaTime;
            if (rightHoldTimer >= holdRepeatDelay)
            {
                SwitchLane(1);
                rightHoldTimer = 0f;
                leftHoldTimer = 0f;
            }
        }
        else
        {
            rightHoldTimer = 0f;
        }
    }

    void SwitchLane(int direction)
    {
        int newLane = currentLane + direction;
        // A move past lane 0 or lane 2 is ignored, so no sound plays and isSwitching stays false.
        if (newLane >= 0 && newLane < 3)
        {
            currentLane = newLane;
            targetX = lanePositions[currentLane];
            isSwitching = true;

            if (laneChangeSound != null && laneChangeSource != null)
            {
                laneChangeSource.PlayOneShot(laneChangeSound);
            }
        }
    }

    void MoveToLane()
    {
        float currentX = transform.position.x;
        // Each frame closes a fraction switchSpeed * deltaTime of the remaining gap, and Lerp caps
        // that fraction at 1. For example, 10 * 0.01 = 0.1 moves the car 10 percent closer, so
        // motion slows near the target.
        float newX = Mathf.Lerp(currentX, targetX, switchSpeed * Time.deltaTime);
        
        transform.position = new Vector3(newX, transform.position.y, transform.position.z);
        
        // Check if we've reached the target
        if (Mathf.Abs(currentX - targetX) < 0.01f)
        {
            transform.position = new Vector3(targetX, transform.position.y, transform.position.z);
            isSwitching = false;
        }
    }

    public int GetCurrentLane() => currentLane;
}
