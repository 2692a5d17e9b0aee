/*
 * Runs one round of a hat-throwing game as a state machine stepped in Update. The round sits in
 * Inactive until UIManager.isPanelOpen goes false, reads a mouse swipe in CanThrow, and waits in
 * Throwing for the hat to settle or time out. The level's Cactus then decides whether the hat
 * returns to the camera or the level is won. A win unlocks the next locked hat, then either moves
 * the camera to the next level or saves the best try count and drives UIManager's end fade every
 * frame. SetState clears both timers, so stateTimer counts time in the current state.
 */
using UnityEngine;

// anim states
public enum AnimStates { Init, MoveUp, LetGo }
/// <summary>
/// Update has one case for each of these values, and within this file SetState is the only code
/// that changes playerState.
/// </summary>
public enum PlayerStates { Inactive, CanThrow, Throwing, WonLevel, ChangingPosition, WonGame }

/// <summary>
/// The round: the hat thrown with a swipe, each throw judged by the level's cactus, then the next level.
/// </summary>
public class Game : MonoBehaviour
{
    [Header("Setup - edit these")]
    public LevelManager levelManager;
    public GameObject hat;
    public GameObject cameraObject;
    /// <summary>
    /// Given in the camera's own axes, so HoldHat puts the hat at the same spot in view whatever
    /// the camera's yaw.
    /// </summary>
    public Vector3 hatHoldOffset;
    // Metres per second for each pixel of swipe: x sideways, y up and z forward.
    public Vector3 throwStrength;
    /// <summary>
    /// Measured in screen pixels, because HandleTouch compares it with the distance between two
    /// Input.mousePosition readings.
    /// </summary>
    public float minSwipeLength = 100f;
    /// <summary>
    /// Seconds the hat must stay below 0.01 m/s before the throw is judged.
    /// </summary>
    public float restTime = 0.5f;
    /// <summary>
    /// Seconds after which a throw is judged even if the hat is still moving.
    /// </summary>
    public float throwTimeLimit = 6f;
    public float cameraMoveTime = 1.5f;
    public Vector3 wind;
    public ParticleSystem levelParticles;

    [Header("Setup - Sounds")]
    public AudioSource music;
    public AudioSource hitCactusSound;
    public AudioSource hitSoftSound;

    //personal singleton
    public static Game Instance { get; private set; }

    [Header("Read-only stuff")]
    public PlayerStates playerState;
    public float stateTimer;
    public float restTimer;
    public int currentLevel;
    /// <summary>
    /// Counts every throw in the round, including the throw that wins a level, and is not reset
    /// anywhere in this file.
    /// </summary>
    public int tries;
    public int highScore;
    public int currentHatId;
    public int lastUnlockedHatId;
    public Rigidbody hatBody;
    public Vector3 touchStart;

    private void Awake()
    {
        // Personal singleton
        if (Instance == null) { Instance = this; }
        // PlayerPrefs.GetInt returns 0 for a missing key, and WinLevel reads 0 as no best score
        // yet.
        highScore = PlayerPrefs.GetInt("highScore");
    }

    private void Start()
    {
        // Must be fetched before HoldHat and before the Throwing case reads hatBody.velocity.
        hatBody = hat.GetComponent<Rigidbody>();
        MaybeRandomiseHat();
        SetCamera(CurrentLevel().cameraPosition, CurrentLevel().cameraRotationY);
        HoldHat();
        SetState(PlayerStates.Inactive);
    }

    private void Update()
    {
        stateTimer += Time.deltaTime;

        switch (playerState)
        {
            case PlayerStates.Inactive:
                // Play on the main menu closes it and clears isPanelOpen.
                if (!UIManager.Instance.isPanelOpen)
                {
                    SetState(PlayerStates.CanThrow);
                }
                break;

            case PlayerStates.CanThrow:
                if (!UIManager.Instance.isPanelOpen)
                {
                    HandleTouch();
                }
                break;

            case PlayerStates.Throwing:
                // Any frame at 0.01 m/s or faster resets the count. With restTime 0.5, the hat
                // must lie still for just over half a second in a row.
                restTimer = hatBody.velocity.magnitude < 0.01f ? restTimer + Time.deltaTime : 0f;
                if (restTimer > restTime || stateTimer > throwTimeLimit)
                {
                    // The cactus's hatClose flag is read only once the throw is judged, so the hat
                    // can brush the cactus mid-flight and still miss.
                    if (CurrentLevel().cactus.GetComponent<Cactus>().hatClose)
                    {
                        SetState(PlayerStates.WonLevel);
                    }
                    else
                    {
                        HoldHat();
                        SetState(PlayerStates.CanThrow);
                    }
                }
                break;

            case PlayerStates.WonLevel:
                // WinLevel always moves to ChangingPosition or WonGame, so it runs once per win.
                WinLevel();
                break;

            case PlayerStates.ChangingPosition:
                // WinLevel has already incremented currentLevel, so index currentLevel - 1 is the
                // level just won. That index is at least 0 whenever this state is reached.
                Level from = levelManager.levels[currentLevel - 1];
                // Lerp clamps t to 1. With cameraMoveTime 1.5 and stateTimer 0.75, t is 0.5 and
                // the camera is halfway.
                float t = stateTimer / cameraMoveTime;
                SetCamera(Vector3.Lerp(from.cameraPosition, CurrentLevel().cameraPosition, t), Mathf.Lerp(from.cameraRotationY, CurrentLevel().cameraRotationY, t));
                // Re-placing the hat every frame keeps it attached to the moving camera.
                HoldHat();
                if (t >= 1f)
                {
                    SetState(PlayerStates.CanThrow);
                }
                break;

            case PlayerStates.WonGame:
                // Called every frame, because UIManager advances the fade by Time.deltaTime per
                // call.
                UIManager.Instance.DoFadeOutEndScreen();
                break;
        }
    }

    private void HandleTouch()
    {
        Vector3 touch = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            UIManager.Instance.MaybeCloseHelpPanel();
            // touchStart is set only on the press frame and kept while the button is held.
            touchStart = touch;
        }
        if (Input.GetMouseButton(0))
        {
            // The middle circle sits halfway between the press point and the current pointer.
            UIManager.Instance.RefreshTouchCircles(touch, touchStart, Vector3.Lerp(touchStart, touch, 0.5f), touch);
        }
        // A swipe shorter than minSwipeLength is a tap, not a throw.
        if (Input.GetMouseButtonUp(0) && (touch - touchStart).magnitude >= minSwipeLength)
        {
            // Example: a press at (100, 100) released at (160, 180) gives a swipe of length 100,
            // which meets the default minimum and throws.
            Throw(touch - touchStart);
        }
    }

    private void Throw(Vector3 swipe)
    {
        // Up the screen is forward and up, sideways is sideways, turned to where the camera looks.
        Vector3 velocity = new(swipe.x * throwStrength.x, swipe.y * throwStrength.y, swipe.y * throwStrength.z);
        // HoldHat leaves the body kinematic, so physics must be switched back on before the launch
        // velocity is applied.
        hatBody.isKinematic = false;
        hatBody.velocity = Quaternion.Euler(0f, CurrentLevel().cameraRotationY, 0f) * velocity;
        tries += 1;
        UIManager.Instance.RefreshMisses();
        SetState(PlayerStates.Throwing);
    }

    private void WinLevel()
    {
        Helpers.PlayParticleSystem(levelParticles);
        UnlockNextHat();
        // Only the last level skips this branch and goes on to scoring.
        if (currentLevel + 1 < levelManager.levels.Length)
        {
            currentLevel += 1;
            SetState(PlayerStates.ChangingPosition);
            return;
        }

        // The best round is the one with the fewest tries; 0 means none yet.
        if (highScore == 0 || tries < highScore)
        {
            highScore = tries;
            PlayerPrefs.SetInt("highScore", highScore);
        }
        UIManager.Instance.doFadeOut = true;
        SetState(PlayerStates.WonGame);
    }

    private void UnlockNextHat()
    {
        bool[] hatsUnlocked = HatManager.Instance.hatsUnlocked;
        // Finds the lowest locked hat index. A result of -1 means every hat is unlocked, so no
        // panel opens.
        int hatId = System.Array.IndexOf(hatsUnlocked, false);
        if (hatId < 0)
        {
            return;
        }

        hatsUnlocked[hatId] = true;
        Helpers.SetPlayerPrefFromBoolArray("hatsUnlocked", hatsUnlocked);
        lastUnlockedHatId = hatId;
        // This sets isPanelOpen, and once the camera reaches the next level, CanThrow ignores
        // input until that flag is cleared.
        UIManager.Instance.OpenHatUnlock(hatId);
    }

    public void MaybeRandomiseHat()
    {
        bool[] hatsUnlocked = HatManager.Instance.hatsUnlocked;
        currentHatId = PlayerPrefs.GetInt("hatId");
        // A saved hatId that is still locked is replaced by random picks until one lands on an
        // unlocked hat.
        while (!hatsUnlocked[currentHatId])
        {
            currentHatId = Random.Range(0, hatsUnlocked.Length);
        }
        RefreshHatModel();
    }

    public void RefreshHatModel()
    {
        // Destroy only takes effect at the end of the frame, so the old model is briefly still a
        // child of the hat.
        foreach (Transform child in hat.transform)
        {
            Destroy(child.gameObject);
        }

        GameObject model = Instantiate(HatManager.Instance.hatObjects[currentHatId]);
        model.transform.parent = hat.transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
    }

    public string GetScoreStats()
    {
        return "Levels: " + levelManager.levels.Length + "\nTries: " + tries + "\nBest: " + highScore;
    }

    public string GetTier()
    {
        // Example: 15 tries over 10 levels gives 1.5, which returns "Cowboy".
        float triesPerLevel = (float)tries / levelManager.levels.Length;
        return triesPerLevel <= 1f ? "Sharpshooter" : triesPerLevel <= 2f ? "Cowboy" : "Greenhorn";
    }

    private Level CurrentLevel() => levelManager.levels[currentLevel];

    private void HoldHat()
    {
        hatBody.isKinematic = true;
        hatBody.velocity = Vector3.zero;
        // The offset is rotated by the camera rotation before it is added, so it stays fixed
        // relative to the view.
        hat.transform.position = cameraObject.transform.position + cameraObject.transform.rotation * hatHoldOffset;
        hat.transform.rotation = cameraObject.transform.rotation;
    }

    private void SetCamera(Vector3 position, float rotationY)
    {
        cameraObject.transform.position = position;
        cameraObject.transform.rotation = Quaternion.Euler(0f, rotationY, 0f);
    }

    private void SetState(PlayerStates newState)
    {
        playerState = newState;
        // Clearing both timers here means every state starts measuring from zero.
        stateTimer = 0f;
        restTimer = 0f;
    }
}
