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

        // Each character of the stored string is one hat; the default "000" means three hats, all
        // locked.
        hatsUnlocked = Helpers.GetBoolArrayFromPlayerPref("hatsUnlocked", "000");
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
