/*
 * Spawns a copy of tumbleWeedObject roughly every spawnDelay seconds, at a random point in a box
 * of the given size centred on this object and with a random rotation. The same box is drawn as a
 * gizmo.
 */
using UnityEngine;

public class TumbleWeedSpawner : MonoBehaviour
{
    [Header("Setup - edit these")]
    public float spawnDelay = 1f;
    public Vector3 size;
    public GameObject tumbleWeedObject;

    [Header("Read-only stuff")]
    public float timer;

    // Start is called before the first frame update
    private void Start()
    {
        timer = 0f;
    }

    // Update is called once per frame
    private void Update()
    {
        timer += Time.deltaTime;
        // Resetting to zero drops any overshoot past spawnDelay, so gaps run slightly longer than
        // spawnDelay and there is at most one spawn per frame.
        if (timer > spawnDelay)
        {
            timer = 0f;
            // Each axis is offset by up to half the size either way. A size of (10, 0, 4) spreads
            // x by ±5 and z by ±2 and keeps y fixed.
            Vector3 pos = new(transform.position.x + Random.Range(-size.x * 0.5f, size.x * 0.5f),
                transform.position.y + Random.Range(-size.y * 0.5f, size.y * 0.5f),
                transform.position.z + Random.Range(-size.z * 0.5f, size.z * 0.5f));
            Instantiate(tumbleWeedObject, pos, Random.rotation);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // The red wire cube marks the spawn volume in the editor for placement.
        Gizmos.DrawWireCube(transform.position, size);
    }
}
