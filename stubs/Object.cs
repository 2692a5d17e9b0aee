// Stand-in for the Unity engine, not Unity's code: objects, components and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal virtual bool Destroyed => false;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.Destroyed) && (b is null || b.Destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) => Engine.Instantiate(original, original.transform.position, original.transform.rotation);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);

        /// <summary>
        /// Inactive objects are included, unlike Unity's FindObjectsOfType, which leaves them out
        /// by default.
        /// </summary>
        public static T[] FindObjectsOfType<T>() => Engine.objects.SelectMany(o => o.components.OfType<T>()).ToArray();

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroyQueue.Add((GameObject)obj);
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new();
        internal bool destroyed;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        internal override bool Destroyed => destroyed;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new() { gameObject = this };
            components.Add(component);
            if (Engine.objects.Contains(this))
            {
                // Send drops Awake for an object that is inactive now, and no Awake comes when it
                // is activated later, unlike Unity, which sends it on first activation.
                Engine.Send(component, "Awake");
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool Destroyed => gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal List<Transform> children = new();
        private Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        // Over a copy, so that children can be destroyed or moved while they are enumerated.
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
