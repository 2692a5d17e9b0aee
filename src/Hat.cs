/*
 * On any collision, plays a sound at a random pitch between 0.75 and 1.25. Fruit-tagged objects
 * get the cactus hit sound and everything else gets the soft hit sound.
 */
using UnityEngine;

public class Hat : MonoBehaviour
{
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Fruit"))
        {
            Game.Instance.hitCactusSound.pitch = Random.Range(0.75f, 1.25f);
            Game.Instance.hitCactusSound.Play();
        }
        else
        {
            Game.Instance.hitSoftSound.pitch = Random.Range(0.75f, 1.25f);
            Game.Instance.hitSoftSound.Play();
        }
    }
}
