using UnityEngine;

public class HatManager : MonoBehaviour
{
    public GameObject[] hatObjects;
    public bool[] hatsUnlocked;

    public static HatManager Instance { get; private set;}

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Each character of the stored string is one hat; the default "1000" means four hats, with
        // only the first, the one a new player wears, unlocked.
        hatsUnlocked = Helpers.GetBoolArrayFromPlayerPref("hatsUnlocked", "1000");
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
