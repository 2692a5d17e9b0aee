/*
 * Static utilities: restarting a particle system, logging with the caller's details, and storing a
 * bool array in PlayerPrefs as a string of '1' and '0', one character per element.
 */
using System.IO;
using UnityEngine;

public class Helpers
{
    public static void PlayParticleSystem(ParticleSystem ps)
    {
        // The object is activated first so an inactive system can play, and Clear drops leftover
        // particles so each call starts fresh.
        ps.gameObject.SetActive(true);
        ps.Clear();
        ps.Play();
    }

    // Logging for https://answers.unity.com/questions/1461736/how-can-print-the-name-of-the-in-debuglog.html
    public static void Log(string logText, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "", [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "", [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
    {
        // The caller attributes fill in the calling member, file and line at the call site. A call
        // Log("x") from WinPanelShare prints "ButtonManager.WinPanelShare():" followed by that
        // line, a tab and x.
        string sourceFileName = Path.GetFileNameWithoutExtension(sourceFilePath);
        Debug.Log($"{sourceFileName}.{memberName}():{sourceLineNumber} \t {logText}");
    }

    // Convert the stored string into a bool array
    public static bool[] GetBoolArrayFromPlayerPref(string key, string defaultValue)
    {
        string storedString = PlayerPrefs.GetString(key, defaultValue);

        bool[] boolArray = new bool[storedString.Length];

        for(int i = 0; i < storedString.Length; ++i)
        {
            // The array is as long as the stored string, and any character but '1' reads as false,
            // so "1010" gives true, false, true, false.
            boolArray[i] = storedString[i] == '1';
        }

        return boolArray;
    }

    // Store the bool array in a string and save to player prefs
    public static void SetPlayerPrefFromBoolArray(string key, bool[] boolArray)
    {
        string storedString = "";

        for (int i = 0; i < boolArray.Length; ++i)
        {
            // The inverse of the reader: true, false becomes "10".
            storedString += boolArray[i] ? "1" : "0";
        }

        PlayerPrefs.SetString(key, storedString);
    }
}
