/*
 * Public handlers for the UI buttons, each working on shared state in the UIManager and Game
 * singletons. They show or hide panels, keep UIManager.isPanelOpen in step with what is shown, and
 * play a feedback sound. Hat picks go through UIManager.ChangeHat and then PlayerPrefs before Game
 * applies them. The back and win-done buttons reload the active scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{
    // Main menu

    public void MainMenuPlay()
    {
        UIManager.Instance.mainMenuPanel.SetActive(false);
        // Play begins by clearing isPanelOpen and setting doIntroHelpTextFade, as the main menu is
        // hidden.
        UIManager.Instance.isPanelOpen = false;
        UIManager.Instance.doIntroHelpTextFade = true;

        UIManager.Instance.buttonSound.Play();

        // Game's music is stopped once play starts.
        Game.Instance.music.Stop();
    }

    public void MainMenuHats()
    {
        UIManager.Instance.hatChooserPanel.SetActive(true);
        UIManager.Instance.isPanelOpen = true;
        UIManager.Instance.buttonSound.Play();
    }

    public void MainMenuLevel()
    {
        Helpers.Log("MainMenuLevel");
        UIManager.Instance.acceptSound.Play();
    }

    public void HatChooserLeft()
    {
        // Steps the picker back one hat, while HatChooserRight steps it forward by 1.
        UIManager.Instance.ChangeHat(-1);
        UIManager.Instance.buttonSound.Play();
    }
    
    public void HatChooserRight()
    {
        UIManager.Instance.ChangeHat(1);
        UIManager.Instance.buttonSound.Play();
    }
    public void HatChooserChoose()
    {
        // Saves the pick first, since MaybeRandomiseHat reads it from PlayerPrefs.
        PlayerPrefs.SetInt("hatId", UIManager.Instance.currentHatPickerId);
        Game.Instance.MaybeRandomiseHat();
        UIManager.Instance.hatChooserPanel.SetActive(false);
        // The chooser can be opened over the main menu or during the game. The flag is only
        // cleared when the main menu isn't still showing underneath, so a chooser opened from the
        // menu leaves isPanelOpen set.
        if (!UIManager.Instance.mainMenuPanel.activeSelf)
        {
            UIManager.Instance.isPanelOpen = false;
        }

        UIManager.Instance.acceptSound.Play();
    }

    // Game

    public void GameBack()
    {
        // Loading the active scene by its own name rebuilds the scene's objects, putting play back
        // at the scene's start.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        UIManager.Instance.badSound.Play();
    }

    public void GameHats()
    {
        // Same steps as MainMenuHats, so the chooser behaves the same when opened mid-game.
        UIManager.Instance.hatChooserPanel.SetActive(true);
        UIManager.Instance.isPanelOpen = true;
        UIManager.Instance.buttonSound.Play();
    }

    public void UnlockedHatEquip()
    {
        Helpers.Log("UnlockedHatEquip");
        UIManager.Instance.hatUnlockPanel.SetActive(false);
        UIManager.Instance.isPanelOpen = false;
        // Equips the most recently unlocked hat on Game, and RefreshHatModel then shows it. This
        // choice is not written to PlayerPrefs, unlike in HatChooserChoose.
        Game.Instance.currentHatId = Game.Instance.lastUnlockedHatId;
        Game.Instance.RefreshHatModel();
        UIManager.Instance.acceptSound.Play();
    }
    
    public void UnlockedHatClose()
    {
        Helpers.Log("UnlockedHatClose");
        UIManager.Instance.hatUnlockPanel.SetActive(false);
        UIManager.Instance.isPanelOpen = false;
        UIManager.Instance.buttonSound.Play();
    }

    public void WinPanelShare()
    {
        Helpers.Log("WinPanelShare");
        UIManager.Instance.buttonSound.Play();
    }

    public void WinPanelDone()
    {
        Helpers.Log("WinPanelDone");
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        UIManager.Instance.acceptSound.Play();
        UIManager.Instance.badSound.Play();
    }

    public void WinPanelFadeContinue()
    {
        Helpers.Log("WinPanelFadeContinue");
        // Moves on from the win fade to the win panel itself.
        UIManager.Instance.ShowWinPanel();
        UIManager.Instance.acceptSound.Play();
    }
}
