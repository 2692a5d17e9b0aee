/*
 * Per-level data: a camera position, the camera's Y rotation, and the level's cactus object.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public Vector3 cameraPosition;
    public float cameraRotationY;
    public GameObject cactus;
}
