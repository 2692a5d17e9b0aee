// Stand-in for the Unity engine, not Unity's code: the host's side, which runs the frames, the physics,
// Instantiate, Destroy and scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new();
        internal static List<GameObject> destroyQueue = new();
        internal static string activeScene, sceneToLoad;
        private static readonly Dictionary<string, Action> scenes = new();
        private static HashSet<(Collider, Collider)> contacts = new(), triggers = new();
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Builds a scene now, and again on each SceneManager.LoadScene of it.
        public static void Load(string scene, Action build)
        {
            scenes[scene] = build;
            sceneToLoad = scene;
            EndFrame();
        }

        // An object outside the scene, for Instantiate to clone.
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new(name);
            objects.Remove(prefab);
            return prefab;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate runs once a frame with Time.deltaTime at the frame's length, unlike
            // Unity, which runs it zero or more times a frame at a fixed timestep.
            Behaviours().ForEach(b => Send(b, "FixedUpdate"));
            Step(deltaTime);
            Behaviours().ForEach(b => Send(b, "Update"));
            Input.wasHeld = Input.mouseHeld;
            EndFrame();
        }

        private static void EndFrame()
        {
            destroyQueue.ForEach(Remove);
            destroyQueue.Clear();
            if (sceneToLoad != null)
            {
                objects.ToList().ForEach(Remove);
                activeScene = sceneToLoad;
                sceneToLoad = null;
                scenes[activeScene]();
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent, unlike Unity's Destroy and scene unload.
        /// </summary>
        private static void Remove(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform)
            {
                Remove(child.gameObject);
            }
            gameObject.destroyed = true;
            gameObject.transform.parent = null;
            objects.Remove(gameObject);
        }

        private static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // The scripts' messages are private methods, found by name.
        internal static void Send(Component component, string message, object argument = null)
        {
            MethodInfo method = component.GetType().GetMethod(message, Members);
            if (method != null && component.gameObject.activeInHierarchy && !component.gameObject.destroyed)
            {
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
            }
        }

        // To the scripts of both objects.
        private static void Touch(string message, Collider a, Collider b)
        {
            foreach ((Collider to, Collider other) in new[] { (a, b), (b, a) })
            {
                object argument = message == "OnCollisionEnter" ? new Collision { gameObject = other.gameObject } : other;
                to.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, message, argument));
            }
        }

        // Gravity and forces move each body one axis at a time. Running into a solid box stops it there;
        // while it stays in contact, only the blocked axis stops, so a force can still slide it along.
        private static void Step(float deltaTime)
        {
            List<Collider> colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
            HashSet<(Collider, Collider)> touching = new(), inside = new();
            foreach (Collider mine in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() is Rigidbody body && !body.isKinematic))
            {
                Rigidbody body = mine.GetComponent<Rigidbody>();
                body.velocity += (new Vector3(0f, -9.81f, 0f) + body.force) * deltaTime;
                body.force = Vector3.zero;
                foreach (Vector3 axis in new Vector3[] { new(1f, 0f, 0f), new(0f, 1f, 0f), new(0f, 0f, 1f) })
                {
                    Vector3 step = Vector3.Scale(body.velocity, axis) * deltaTime;
                    Collider Blocking(Vector3 offset) => colliders.FirstOrDefault(c => !c.isTrigger && c.gameObject != mine.gameObject && mine.Overlaps(c, offset));
                    Collider hit = Blocking(step);
                    if (hit == null)
                    {
                        body.transform.position += step;
                        continue;
                    }
                    // Halving the step brings the body up against the box that it runs into.
                    for (int i = 0; i < 10; i++)
                    {
                        step *= 0.5f;
                        body.transform.position += Blocking(step) == null ? step : Vector3.zero;
                    }
                    bool held = !touching.Add((mine, hit)) || contacts.Contains((mine, hit));
                    body.velocity = held ? body.velocity - Vector3.Scale(body.velocity, axis) : Vector3.zero;
                    if (!held)
                    {
                        Touch("OnCollisionEnter", mine, hit);
                    }
                }
            }
            contacts = touching;

            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject && c.GetComponent<Rigidbody>() != null && trigger.Overlaps(c, Vector3.zero)))
                {
                    inside.Add((trigger, other));
                }
            }
            inside.Except(triggers).ToList().ForEach(p => Touch("OnTriggerEnter", p.Item1, p.Item2));
            triggers.Except(inside).ToList().ForEach(p => Touch("OnTriggerExit", p.Item1, p.Item2));
            triggers = inside;
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            List<Component> copies = new();
            GameObject clone = Clone(original, copies);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            copies.ForEach(c => Send(c, "Awake"));
            return clone;
        }

        private static GameObject Clone(GameObject original, List<Component> copies)
        {
            // The clone keeps the original's name, where Unity appends "(Clone)".
            GameObject clone = new(original.name) { tag = original.tag, layer = original.layer };
            clone.SetActive(original.activeSelf);
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            foreach (Component component in original.components)
            {
                // A shallow copy: fields that point into the original's hierarchy still point
                // there, whereas Unity points them at the clone. A copied MonoBehaviour also keeps
                // its started flag, so a clone of a script that has already started gets no Start.
                Component copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
                copies.Add(copy);
            }
            foreach (Transform child in original.transform)
            {
                Clone(child.gameObject, copies).transform.parent = clone.transform;
            }
            return clone;
        }
    }
}
