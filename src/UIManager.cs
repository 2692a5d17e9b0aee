/*
 * Drives the on-screen UI: the try counter, swipe markers, hat picker and unlock panels, a fading
 * intro hint, and the end-of-game fade. It registers itself as UIManager.Instance in Awake so Game
 * can call it. Game calls it while playing, and its isPanelOpen flag feeds back into Game to pause
 * input. The hint fade runs from this class's own Update, while the end fade advances only when
 * Game calls DoFadeOutEndScreen each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIManager : MonoBehaviour
{
    [Header("Setup - edit these")]
    public Canvas canvas;

    public TextMeshProUGUI missesText;
    public GameObject uiCameraHatParent;
    public GameObject uiParticles;

    public GameObject touchObject;
    public GameObject touchStartObject;
    public GameObject touchEndObject;
    public GameObject touchMiddleObject;

    public GameObject hatUnlockPanel;
    public GameObject mainMenuPanel;
    public GameObject hatChooserPanel;
    public GameObject helpPanel;

    public GameObject introHelpText;

    public GameObject winPanel;

    public GameObject fadePanel;
    public GameObject endScreenPanel;

    public TextMeshProUGUI hatChooserName;
    public TextMeshProUGUI unlockedHatName;

    public TextMeshProUGUI finalScoreRank;
    public TextMeshProUGUI finalScoreTextBox;

    public TextMeshProUGUI highScoreText;

    [Header("Setup - Menu sounds")]
    public AudioSource buttonSound;
    public AudioSource acceptSound;
    public AudioSource badSound;

    //personal singleton
    public static UIManager Instance { get; private set; }

    [Header("Read-only stuff")]
    public RectTransform canvasRect;

    public float topPadding;

    /// <summary>
    /// Game reads this flag to decide whether input counts. OpenHatUnlock and ShowWinPanel set it.
    /// </summary>
    public bool isPanelOpen;

    public bool doIntroHelpTextFade;
    public float introHelpTextTimer;
    public bool introHelpTextTimerReverse;

    /// <summary>
    /// Hat index shown in the picker, kept between 0 and 3 by ChangeHat.
    /// </summary>
    public int currentHatPickerId = 0;

    public Color fadeColor;
    public bool doFadeOut = false;
    /// <summary>
    /// Doubles as the fade panel's alpha: it rises past 1, then falls back below 0.
    /// </summary>
    public float fadeOutTimer = 0f;
    public bool fadeOutTimerReverse = false;

    private void Awake()
    {
        // Personal singleton
        if (Instance == null) { Instance = this; }
    }

    void Start()
    {
        canvasRect = canvas.GetComponent<RectTransform>();
        topPadding = 180;
        introHelpTextTimer = 0;
        doIntroHelpTextFade = false;

        // Reads the same saved hatId that Game uses when it picks the starting hat.
        currentHatPickerId = PlayerPrefs.GetInt("hatId");
        RefreshUIHatIcon(currentHatPickerId);

        // Game sets highScore in Awake, and every Awake runs before any Start, so the value is
        // ready here.
        highScoreText.text = Game.Instance.highScore.ToString();

        // Keeps a copy of the panel colour so DoFadeOutEndScreen can change only its alpha.
        fadeColor = fadePanel.GetComponent<Image>().color;
    }

    void Update()
    {
        if (doIntroHelpTextFade == true)
        {
            if (introHelpTextTimerReverse == false)
            {
                if (!introHelpText.activeSelf)
                {
                    introHelpText.SetActive(true);
                }
                introHelpTextTimer += Time.deltaTime;
            }
            else
            {
                introHelpTextTimer -= Time.deltaTime;
            }

            // The hint fades in while the timer climbs, then reverses once the timer passes 3
            // seconds.
            if (introHelpTextTimer > 3)
            {
                introHelpTextTimerReverse = true;
            }

            // After fading below zero the hint is hidden and the fade stops.
            if (introHelpTextTimer < 0)
            {
                if (introHelpText.activeSelf)
                {
                    introHelpText.SetActive(false);
                    doIntroHelpTextFade = false;
                }
            }

            // Alpha follows the timer directly. Example: a timer of 0.5 gives alpha 0.5.
            RefreshIntroHelpTextAlpha(introHelpTextTimer);
            
        }
    }

    public void RefreshMisses()
    {
        missesText.text = "Tries: " + Game.Instance.tries.ToString();
    }

    public void RefreshTouchCircles(Vector3 current, Vector3 start, Vector3 middle, Vector3 end)
    {
        touchObject.transform.position = current;
        touchStartObject.transform.position = start;
        touchMiddleObject.transform.position = middle;
        touchEndObject.transform.position = end;
    }

    public void DoFadeOutEndScreen()
    {
        if (doFadeOut == true)
        {
            if (fadeOutTimerReverse == false)
            {
                if (!fadePanel.activeSelf)
                {
                    fadePanel.SetActive(true);
                }
                fadeOutTimer += Time.deltaTime;
            }
            else
            {
                fadeOutTimer -= Time.deltaTime;
            }

            // Crossing 1 second reverses the fade and turns on the end screen and particles behind
            // the panel as it clears.
            if (fadeOutTimer > 1)
            {
                fadeOutTimerReverse = true;
                endScreenPanel.SetActive(true);
                uiParticles.SetActive(true);
            }

            // Once the timer drops below zero, the panel is hidden and doFadeOut is cleared, so
            // later calls from Game do nothing.
            if (fadeOutTimer < 0)
            {
                if (fadePanel.activeSelf)
                {
                    fadePanel.SetActive(false);
                    doFadeOut = false;
                }
            }

            // The panel's alpha follows the timer directly. Example: a timer of 0.5 gives half
            // opacity.
            fadeColor.a = fadeOutTimer;
            fadePanel.GetComponent<Image>().color = fadeColor;

        }
    }

    public void ChangeHat(int direction)
    {

        // Direction is added as given, then wrapped. Example: 3 + 1 gives 4, which wraps to 0, and
        // 0 - 1 wraps to 3.
        currentHatPickerId += direction;

        if (currentHatPickerId < 0)
        {
            currentHatPickerId = 3;
        }
        if (currentHatPickerId > 3)
        {
            currentHatPickerId = 0;
        }

        // Only the preview changes here, and the choice is not saved to PlayerPrefs.
        RefreshUIHatIcon(currentHatPickerId);

    }

    public void RefreshUIHatIcon(int hatId)
    {

        // Clears the previous preview model before spawning the new one.
        foreach (Transform child in uiCameraHatParent.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        GameObject spawnedHat = GameObject.Instantiate(HatManager.Instance.hatObjects[hatId]);
        spawnedHat.transform.parent = uiCameraHatParent.transform;
        spawnedHat.transform.localPosition = Vector3.zero;
        spawnedHat.transform.localRotation = Quaternion.identity;
        // Layer 5 is Unity's built-in UI layer.
        spawnedHat.layer = 5;

        // The picker label shows the prefab's object name.
        hatChooserName.text = HatManager.Instance.hatObjects[hatId].name;

    }

    public void OpenHatUnlock(int hatId)
    {
        isPanelOpen = true;

        hatUnlockPanel.SetActive(true);
        // Moves the picker to the new hat so the chooser opens on it.
        currentHatPickerId = hatId;
        RefreshUIHatIcon(hatId);
        unlockedHatName.text = HatManager.Instance.hatObjects[hatId].name;
    }

    public void MaybeCloseHelpPanel()
    {
        if (helpPanel.activeSelf)
        {
            helpPanel.SetActive(false);
        }
    }

    public void RefreshIntroHelpTextAlpha(float alpha)
    {
        Color old = introHelpText.GetComponent<TextMeshProUGUI>().color;
        old.a = alpha;
        introHelpText.GetComponent<TextMeshProUGUI>().color = old;
    }

    public void ShowWinPanel()
    {
        Helpers.Log("ShowWinPanel");
        winPanel.SetActive(true);
        isPanelOpen = true;
        // Both strings come from Game, built from the final try count, the saved best and the
        // number of levels.
        finalScoreTextBox.text = Game.Instance.GetScoreStats();
        finalScoreRank.text = Game.Instance.GetTier();
    }
}
