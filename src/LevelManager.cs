/*
 * Holds the levels as a public array of Level components.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public Level[] levels;
}
