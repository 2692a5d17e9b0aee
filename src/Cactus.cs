/*
 * Counts Player-tagged colliders inside this object's trigger and keeps hatClose true while at
 * least one is inside.
 */
using UnityEngine;

public class Cactus : MonoBehaviour
{
    public int colliderCount;
    public bool hatClose;

    // Start is called before the first frame update
    private void Start()
    {
        colliderCount = 0;
    }

    // Update is called once per frame
    private void Update()
    {
        // A count is used rather than a single flag, so overlapping colliders are handled. If two
        // Player colliders enter and one exits, the count is 1 and hatClose stays true.
        if (colliderCount > 0)
        {
            if (!hatClose)
            {
                hatClose = true;
            }
        }
        else
        {
            if (hatClose)
            {
                hatClose = false;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            colliderCount += 1;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            colliderCount -= 1;
        }
    }
}
