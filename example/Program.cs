// Does the engine's part that Unity would: builds the scene from the game's scripts, runs the frames at
// 60 a second and hands in the player's touches and button presses, one command a line on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Loads the scene, runs one frame and prints the state, then reads commands until standard
    /// input ends. An accepted command runs its frames and prints the state again; a rejected one
    /// prints the usage line instead.
    /// </summary>
    public static void Main()
    {
        // Registers Build under "Desert" and builds the scene at once through EndFrame. A later
        // SceneManager.LoadScene("Desert") by the game then rebuilds it with the same method.
        Engine.Load("Desert", Build);
        // Start is sent only from Engine.Frame, so this frame runs the scripts' Start before the
        // first print reads their state.
        Frames(1);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Run(line))
            {
                Print();
            }
            else
            {
                Console.WriteLine("usage: click NAME | swipe X1 Y1 X2 Y2 | wait S");
            }
        }
    }

    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Runs of spaces count as one separator. The invariant culture means "1.5" parses the same
        // on any machine, and a word that is not a number becomes NaN instead of throwing.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        // A NaN rejects every command except click, whose one argument is a method name and so is
        // NaN. An empty line gives no words and no numbers: Any is false, words[0] is never read,
        // and FirstOrDefault's null falls through the switch to false.
        if (numbers.Any(float.IsNaN) && words[0] != "click")
        {
            return false;
        }
        switch (words.FirstOrDefault())
        {
            // GetMethod without binding flags finds only public methods, and the DeclaringType
            // test turns away inherited ones. So "click ToString" gives the usage line instead of
            // a call.
            case "click" when words.Length == 2 && typeof(ButtonManager).GetMethod(words[1], Type.EmptyTypes) is MethodInfo button && button.DeclaringType == typeof(ButtonManager):
                // Invoked on the first ButtonManager in scene order, which is the one Build adds.
                button.Invoke(GameObject.FindObjectsOfType<ButtonManager>()[0], null);
                // The frame it is pressed in, and the next, which shows a scene that it reloads.
                Frames(2);
                return true;
            // Screen coordinates, in the form Input.mousePosition takes; z is 0.
            case "swipe" when numbers.Length == 4:
                Swipe(new(numbers[0], numbers[1], 0f), new(numbers[2], numbers[3], 0f));
                return true;
            case "wait" when numbers.Length == 1:
                // Each second becomes 60 frames, cut toward zero: "wait 1.5" runs 90 frames, while
                // "wait 0.01" or a negative time runs none.
                Frames((int)(numbers[0] * 60f));
                return true;
        }
        return false;
    }

    /// <summary>
    /// Each frame is a fixed 1/60 s of game time, however long it takes to run.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(1f / 60f);
        }
    }

    // Down, a drag over a few frames, and up.
    private static void Swipe(Vector3 from, Vector3 to)
    {
        // Held is set before the first frame, so that frame sees GetMouseButtonDown at the start
        // point. Engine.Frame copies mouseHeld into wasHeld at its end.
        Input.mouseHeld = true;
        // Seven frames, i from 0 to 6, move the pointer in sixths from the start point to the end
        // point.
        for (int i = 0; i <= 6; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, i / 6f);
            Frames(1);
        }
        // In the release frame the pointer stays at the end point and GetMouseButtonUp is true, so
        // a swipe takes eight frames in all.
        Input.mouseHeld = false;
        Frames(1);
    }

    private static void Print()
    {
        UIManager ui = UIManager.Instance;
        Game game = Game.Instance;
        // The fade panel is left out, and panels print in this fixed order, not in scene order.
        GameObject[] panels = { ui.mainMenuPanel, ui.hatChooserPanel, ui.helpPanel, ui.hatUnlockPanel, ui.endScreenPanel, ui.winPanel };
        Console.WriteLine("panels: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        foreach (TextMeshProUGUI text in GameObject.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.gameObject.activeInHierarchy))
        {
            // Line breaks print as commas, so each text stays on one output line.
            Console.WriteLine($"  {text.gameObject.name}: {text.text.Replace("\n", ", ")}");
        }
        // currentLevel counts from 0, so the first level prints as 1.
        Console.WriteLine($"hat: {HatManager.Instance.hatObjects[game.currentHatId].name}, state: {game.playerState}, level: {game.currentLevel + 1}, hat at {game.hat.transform.position}");
    }

    // The scene, built again by each load of it.
    public static void Build()
    {
        // AddComponent sends Awake at once, before the fields below are set, so scripts see these
        // fields only from Start on. Build runs inside EndFrame after every scene object has been
        // removed, so each load makes fresh objects.
        Game game = new GameObject("Game").AddComponent<Game>();
        game.music = Sound("Music");
        game.music.Play();
        game.hitCactusSound = Sound("Hit cactus");
        game.hitSoftSound = Sound("Hit soft");
        game.levelParticles = new GameObject("Level particles").AddComponent<ParticleSystem>();
        game.wind = new(0.5f, 0f, 0f);
        game.hatHoldOffset = new(0f, -0.4f, 1f);
        game.throwStrength = new(0.004f, 0.006f, 0.006f);
        game.cameraObject = new GameObject("Main Camera");
        // A 0.4 by 0.2 by 0.4 box with a body that is not kinematic, so Engine.Step moves it under
        // gravity.
        game.hat = Box("Hat", Vector3.zero, new(0.4f, 0.2f, 0.4f));
        game.hat.tag = "Player";
        game.hat.AddComponent<Rigidbody>();
        game.hat.AddComponent<Hat>();

        game.levelManager = new GameObject("Levels").AddComponent<LevelManager>();
        // Each level gives a camera position, a camera yaw in degrees and a cactus position, in
        // level order.
        game.levelManager.levels = new[] { Level(new(0f, 1.6f, 0f), 0f, new(0f, 0f, 6f)), Level(new(8f, 1.6f, -2f), 90f, new(15f, 0f, -2f)), Level(new(20f, 1.6f, 4f), -45f, new(15f, 0f, 9f)) };
        // The ground is centred 0.5 below the origin and is 1 high, so its top face is at y 0,
        // where falling bodies come to rest.
        Box("Ground", new(0f, -0.5f, 0f), new(200f, 1f, 200f));

        HatManager hats = new GameObject("Hats").AddComponent<HatManager>();
        // Engine.Prefab keeps these out of the scene list, so frames, FindObjectsOfType and Print
        // do not see them. The array index is the hat id, so id 1 is the Sombrero.
        hats.hatObjects = new[] { "Cowboy Hat", "Sombrero", "Top Hat", "Bowler" }.Select(Engine.Prefab).ToArray();

        UIManager ui = new GameObject("UI").AddComponent<UIManager>();
        GameObject canvas = new("Canvas");
        ui.canvas = canvas.AddComponent<Canvas>();
        canvas.AddComponent<RectTransform>();
        ui.mainMenuPanel = Child("Main menu", canvas);
        ui.helpPanel = Child("Help", canvas);
        // Panels made with false start hidden; the main menu and help start shown, and isPanelOpen
        // is set to true to go with the open menu.
        ui.hatChooserPanel = Child("Hat chooser", canvas, false);
        ui.hatUnlockPanel = Child("Hat unlocked", canvas, false);
        ui.endScreenPanel = Child("End screen", canvas, false);
        ui.winPanel = Child("Win", canvas, false);
        ui.fadePanel = Child("Fade", canvas, false);
        // Black with alpha 0, so the fade panel starts fully transparent.
        ui.fadePanel.AddComponent<Image>().color = new(0f, 0f, 0f, 0f);
        ui.isPanelOpen = true;
        // Placed under the canvas, not under a panel, so it stays shown whichever panel is open.
        ui.missesText = Text("Tries", canvas, "Tries: 0");
        ui.highScoreText = Text("High score", ui.mainMenuPanel);
        ui.hatChooserName = Text("Hat name", ui.hatChooserPanel);
        ui.unlockedHatName = Text("Unlocked hat", ui.hatUnlockPanel);
        ui.finalScoreTextBox = Text("Final score", ui.winPanel);
        ui.finalScoreRank = Text("Rank", ui.winPanel);
        // Text returns the component, but its GameObject is what gets stored, and it starts
        // hidden.
        ui.introHelpText = Text("Intro help", canvas, "Swipe up to throw your hat").gameObject;
        ui.introHelpText.SetActive(false);
        ui.touchObject = Child("Touch", canvas);
        ui.touchStartObject = Child("Touch start", canvas);
        ui.touchMiddleObject = Child("Touch middle", canvas);
        ui.touchEndObject = Child("Touch end", canvas);
        ui.uiCameraHatParent = new GameObject("Hat preview");
        ui.uiParticles = Child("UI particles", canvas, false);
        ui.buttonSound = Sound("Button");
        ui.acceptSound = Sound("Accept");
        ui.badSound = Sound("Bad");
        // Its public methods are the names that the click command accepts.
        new GameObject("Buttons").AddComponent<ButtonManager>();

        GameObject finger = Child("Finger", ui.helpPanel);
        finger.AddComponent<FingerAnimation>().finger = finger;
        new GameObject("Windmill").AddComponent<Rotate>().speed = 45f;

        // The tumbleweed is a prefab outside the scene, so these AddComponent calls send no Awake;
        // the spawner's Instantiate sends Awake to each copy.
        GameObject tumbleweed = Engine.Prefab("Tumbleweed");
        tumbleweed.AddComponent<Collider>().size = new(0.5f, 0.5f, 0.5f);
        tumbleweed.AddComponent<Rigidbody>();
        tumbleweed.AddComponent<Tumbleweed>().hitSound = tumbleweed.AddComponent<AudioSource>();
        TumbleWeedSpawner spawner = new GameObject("Tumbleweeds").AddComponent<TumbleWeedSpawner>();
        spawner.transform.position = new(-30f, 2f, 25f);
        spawner.size = new(2f, 1f, 10f);
        spawner.tumbleWeedObject = tumbleweed;
    }

    private static Level Level(Vector3 cameraPosition, float cameraRotationY, Vector3 cactusPosition)
    {
        Level level = new GameObject("Level").AddComponent<Level>();
        level.cameraPosition = cameraPosition;
        level.cameraRotationY = cameraRotationY;
        level.cactus = Box("Cactus", cactusPosition, new(0.6f, 2f, 0.6f));
        level.cactus.tag = "Fruit";
        // The collider from Box comes first, so GetComponent finds it. Raised by 1 with a height
        // of 2, the trunk spans y 0 to 2.
        level.cactus.GetComponent<Collider>().center = new(0f, 1f, 0f);
        level.cactus.AddComponent<Cactus>();
        Collider top = level.cactus.AddComponent<Collider>();
        top.center = new(0f, 2f, 0f);
        top.size = new(1.2f, 1f, 1.2f);
        // This second box, 1.2 wide and 1 high, is centred at y 2, so it spans y 1.5 to 2.5 around
        // the top. It reports bodies without blocking them.
        top.isTrigger = true;
        return level;
    }

    private static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject box = new(name);
        box.transform.position = position;
        // No Rigidbody is added, so Engine.Step does not move a box; it only blocks bodies.
        box.AddComponent<Collider>().size = size;
        return box;
    }

    private static GameObject Child(string name, GameObject parent, bool active = true)
    {
        GameObject child = new(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    private static TextMeshProUGUI Text(string name, GameObject parent, string value = "")
    {
        TextMeshProUGUI text = Child(name, parent).AddComponent<TextMeshProUGUI>();
        text.text = value;
        return text;
    }

    private static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();
}
