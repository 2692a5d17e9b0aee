// Stand-in for the Unity engine, its UI and TextMeshPro parts, not Unity's code: the components the game uses.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        internal Vector3 force;
        public void AddForce(Vector3 value) => force += value;
    }

    // An axis-aligned box.
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new(1f, 1f, 1f);
        public bool isTrigger;

        internal bool Overlaps(Collider other, Vector3 offset)
        {
            Vector3 d = transform.position + center + offset - other.transform.position - other.center;
            return Math.Abs(d.x) * 2f < size.x + other.size.x && Math.Abs(d.y) * 2f < size.y + other.size.y && Math.Abs(d.z) * 2f < size.z + other.size.z;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class AudioSource : Component
    {
        public float pitch = 1f;
        public bool isPlaying;

        /// <summary>
        /// Play only sets isPlaying and logs the object's name, and no sound plays. isPlaying stays
        /// true until Stop, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Debug.Log("[sound] " + gameObject.name);
        }

        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[particles] " + gameObject.name);
        }

        public void Clear()
        {
        }
    }

    public class Canvas : Component
    {
    }

    public class RectTransform : Component
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
        public UnityEngine.Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        public static Scene GetActiveScene() => new() { name = Engine.activeScene };
    }
}
