/*
 * Plays the Desert scene through Program.Run and Program.Frames, then checks the scripts' public
 * fields, the UI objects and PlayerPrefs. Engine, Input and PlayerPrefs are static, so the
 * constructor rebuilds the scene for each test. The assembly attribute turns off parallel runs,
 * which would share that static state. When a Run assertion fails, its message is the command line
 * that failed. The positions checked follow from the sizes and places that Program.Build sets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a new scene with no saved prefs, driven as the example drives it.
public class GameTests
{
    private const string LandOnFirst = "swipe 540 300 540 1200", LandOnNext = "swipe 540 300 540 1250";
    private static UIManager UI => UIManager.Instance;
    private static Game Round => Game.Instance;

    public GameTests()
    {
        // Prefs live in memory for the whole process, so they are cleared before the new scene's
        // scripts start and read them.
        PlayerPrefs.DeleteAll();
        Load();
    }

    private static void Load()
    {
        Engine.Load("Desert", Program.Build);
        Program.Frames(1);
    }

    private static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            // The command line is the failure message, so a rejected command names itself.
            Assert.True(Program.Run(line), line);
        }
    }

    [Fact]
    public void PlayClosesTheMenuAndTheHintFadesOnce()
    {
        Run("click MainMenuPlay", "wait 7");
        Assert.False(UI.mainMenuPanel.activeSelf || Round.music.isPlaying);
        Assert.Equal(PlayerStates.CanThrow, Round.playerState);
        Assert.False(UI.introHelpText.activeSelf || UI.doIntroHelpTextFade);
    }

    [Fact]
    public void ThePickerWrapsAndALockedPickWearsAnUnlockedHat()
    {
        // Set before the reload so the new scene's scripts read it. As the bool-array test shows,
        // each character is one hat, with "1" meaning unlocked, so the first two hats are unlocked
        // here.
        PlayerPrefs.SetString("hatsUnlocked", "1100");
        Load();
        Run("click MainMenuHats", "click HatChooserLeft");
        // From hat 0, Left wraps to index 3, the Bowler.
        Assert.Equal("Bowler", UI.hatChooserName.text);
        // Two Rights go 3, 0, 1, so the choice is the unlocked Sombrero, id 1.
        Run("click HatChooserRight", "click HatChooserRight", "click HatChooserChoose");
        Assert.Equal(1, Round.currentHatId);
        Assert.True(UI.mainMenuPanel.activeSelf && UI.isPanelOpen);
        Run("click MainMenuHats", "click HatChooserRight", "click HatChooserChoose");
        Assert.Equal(2, PlayerPrefs.GetInt("hatId"));
        Assert.True(HatManager.Instance.hatsUnlocked[Round.currentHatId]);
    }

    [Fact]
    public void AMissCountsATryAndTheHatComesBack()
    {
        Run("click MainMenuPlay", "swipe 540 300 540 900", "wait 4");
        Assert.Equal("Tries: 1", UI.missesText.text);
        Assert.Equal(0, Round.currentLevel);
        Assert.Equal(PlayerStates.CanThrow, Round.playerState);
        // Level 0's camera position (0, 1.6, 0) plus Build's hatHoldOffset (0, -0.4, 1) gives this
        // point.
        Assert.Equal("(0.00, 1.20, 1.00)", Round.hat.transform.position.ToString());
    }

    [Fact]
    public void ALandedHatWinsTheLevelAndTheCameraMovesOn()
    {
        Run("click MainMenuPlay", LandOnFirst, "wait 4");
        Assert.True(Round.levelParticles.isPlaying);
        Assert.Equal(1, Round.currentLevel);
        // Level 1's cameraPosition as Build sets it.
        Assert.Equal("(8.00, 1.60, -2.00)", Round.cameraObject.transform.position.ToString());
        Assert.Equal(PlayerStates.CanThrow, Round.playerState);
    }

    [Fact]
    public void ALevelWinUnlocksTheNextHatToEquipOrClose()
    {
        Run("click MainMenuPlay", LandOnFirst, "wait 4");
        // Winning level 0 unlocks hat 1, whose prefab is named Sombrero.
        Assert.Equal("Sombrero", UI.unlockedHatName.text);
        Run("click UnlockedHatEquip");
        // Cast<Transform> enumerates the hat's children, and Single requires exactly one.
        Assert.Equal("Sombrero", Round.hat.transform.Cast<Transform>().Single().gameObject.name);
        Run(LandOnNext, "wait 4", "click UnlockedHatClose");
        // The second win adds the third hat, the Top Hat.
        Assert.Equal("1110", PlayerPrefs.GetString("hatsUnlocked"));
        Assert.Equal(1, Round.currentHatId);
        Assert.Equal(2, UI.currentHatPickerId);
        Assert.False(UI.isPanelOpen);
    }

    [Fact]
    public void WinningTheLastLevelShowsTheScoreAndKeepsTheBest()
    {
        // Three throws, one per level; after each of the first two, the unlock panel is closed.
        Run("click MainMenuPlay", LandOnFirst, "wait 4", "click UnlockedHatClose", LandOnNext, "wait 4", "click UnlockedHatClose", LandOnNext, "wait 4");
        Assert.Equal(PlayerStates.WonGame, Round.playerState);
        Assert.True(UI.endScreenPanel.activeSelf);
        Assert.False(UI.fadePanel.activeSelf || UI.doFadeOut);
        Run("click WinPanelFadeContinue");
        Assert.Equal("Levels: 3\nTries: 3\nBest: 3", UI.finalScoreTextBox.text);
        Assert.Equal("Sharpshooter", UI.finalScoreRank.text);
        Assert.Equal(3, PlayerPrefs.GetInt("highScore"));
    }

    [Fact]
    public void BackAndDoneReloadTheSceneAndKeepThePrefs()
    {
        // The second button runs in the scene that the first button's reload built, with the prefs
        // from the first win still set.
        foreach (string button in new[] { "GameBack", "WinPanelDone" })
        {
            Run("click MainMenuPlay", LandOnFirst, "wait 4", "click " + button);
            Assert.True(UI.mainMenuPanel.activeSelf && HatManager.Instance.hatsUnlocked[1]);
            Assert.Equal(0, Round.tries);
        }
    }

    [Fact]
    public void TumbleweedsSpawnAreBlownAndGo()
    {
        // 90 frames; Single requires exactly one tumbleweed by then.
        Run("wait 1.5");
        Tumbleweed tumbleweed = GameObject.FindObjectsOfType<Tumbleweed>().Single();
        float x = tumbleweed.transform.position.x;
        Run("wait 3");
        Assert.True(tumbleweed.transform.position.x > x + 1f);
        Run("wait 8");
        // Object's == operator makes a destroyed object equal null, so this holds once the
        // tumbleweed is gone.
        Assert.True(tumbleweed == null);
    }

    [Fact]
    public void BoolArrayPrefsReadBackAsWritten()
    {
        Helpers.SetPlayerPrefFromBoolArray("test", new[] { true, false, true });
        Assert.Equal(new[] { true, false, true }, Helpers.GetBoolArrayFromPlayerPref("test", "0"));
        // A key with no value reads the default string, so "01" gives false, true.
        Assert.Equal(new[] { false, true }, Helpers.GetBoolArrayFromPlayerPref("none", "01"));
    }

    [Fact]
    public void ACactusStaysCloseUntilEveryPlayerColliderHasLeft()
    {
        Cactus cactus = Round.levelManager.levels[0].cactus.GetComponent<Cactus>();
        // The cactus stands at (0, 0, 6), and its trigger spans y 1.5 to 2.5, so a hat at y 2.2 is
        // inside it. The clone and the hat enter in the same frame.
        GameObject second = GameObject.Instantiate(Round.hat, new(0f, 2.2f, 6f), Quaternion.identity);
        Round.hat.transform.position = new(0f, 2.2f, 6f);
        Program.Frames(1);
        Assert.Equal(2, cactus.colliderCount);
        second.transform.position = Vector3.zero;
        Program.Frames(1);
        // One collider is still inside, so the cactus still counts the hat as close.
        Assert.True(cactus.hatClose);
        Round.hat.transform.position = Vector3.zero;
        Program.Frames(1);
        Assert.False(cactus.hatClose);
    }

    [Fact]
    public void ASwipeTooShortIsNoThrow()
    {
        // A swipe of only 80 pixels upward.
        Run("click MainMenuPlay", "swipe 540 300 540 380", "wait 1");
        Assert.False(UI.helpPanel.activeSelf);
        Assert.Equal(0, Round.tries);
        Assert.Equal(PlayerStates.CanThrow, Round.playerState);
    }

    [Fact]
    public void InputIsIgnoredWhileAPanelIsOpen()
    {
        // Before Play the main menu is open, so this throw is ignored.
        Run(LandOnFirst, "wait 4");
        Assert.Equal(PlayerStates.Inactive, Round.playerState);
        // GameHats opens a panel again after Play, so this swipe counts no try.
        Run("click MainMenuPlay", "click GameHats", LandOnFirst, "wait 4");
        Assert.Equal(0, Round.tries);
    }
}
