// A plain stand-in for the Unity engine, which no registry serves: only what src/ and the host
// (example/) call. It draws nothing and plays no sound. The host fills SceneManager.buildList and
// Input.held, and runs the loop by Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI { public class Text : Component { public string text; } }

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        /// <summary>The scenes in build order, each an action that creates its objects.</summary>
        public static readonly List<Action> buildList = new List<Action>();
        static Scene active;

        /// <summary>
        /// Objects are created at once, before LoadScene returns; Unity completes a LoadScene only
        /// in the next frame.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            Engine.Clear();
            active.buildIndex = buildIndex;
            buildList[buildIndex]();
        }

        public static Scene GetActiveScene() => active;
    }
}

namespace UnityEngine
{
    public class Object
    {
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name, tag;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// A tag that no object carries gives null here; Unity throws for a tag not defined in its
        /// tag manager.
        /// </summary>
        public static GameObject FindWithTag(string tag) => all.Find(o => o.tag == tag);

        /// <summary>Calls the method of that name, public or private, on each behaviour.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // When no behaviour has the method nothing happens; Unity's default reports an error
            // for a message without a receiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component { public Vector3 position, localScale = new Vector3(1, 1, 1); }
    public class Collider : Component { }
    public class ScriptableObject : Object { }
    public class Texture2D : Object { }
    public class SerializeField : Attribute { }

    public class MonoBehaviour : Component
    {
        internal bool startCalled;

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var arguments = method?.GetParameters().Length == 1 ? new[] { value } : null;
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector3 position) => this.position = position;
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Writes the object's name and "plays" to the console instead of playing a clip as Unity
        /// does.
        /// </summary>
        public void Play() => Debug.Log(gameObject.name + " plays");
    }

    /// <summary>Any trigger plays the countdown clip, a blank placeholder of 3 s whose end event
    /// sends endEvent to this object.</summary>
    public class Animator : Component
    {
        public string endEvent;

        public void SetTrigger(string name) => Engine.StartCoroutine(PlayClip());

        IEnumerator PlayClip()
        {
            yield return new WaitForSeconds(3f);
            gameObject.SendMessage(endEvent);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3 normalized => MathF.Sqrt(x * x + y * y + z * z) is var length && length > 1e-5f ? this * (1 / length) : zero;
        public void Normalize() => this = normalized;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    public static class Mathf
    {
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time { public static readonly float fixedDeltaTime = 0.02f; }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
    public enum KeyCode { None, W, S, UpArrow, DownArrow }

    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    /// <summary>The loop: each Step is one physics step of Time.fixedDeltaTime.</summary>
    public static class Engine
    {
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add(routine);
        }

        internal static void Clear()
        {
            GameObject.all.Clear();
            coroutines.Clear();
            touching.Clear();
        }

        public static void Step()
        {
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.startCalled))
            {
                behaviour.startCalled = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours) behaviour.Call("FixedUpdate");
            // Velocity moves bodies with no gravity and no collision response, unlike a default
            // Unity Rigidbody.
            foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.position += body.velocity * Time.fixedDeltaTime;
            var colliders = Object.FindObjectsOfType<Collider>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    // Any two overlapping colliders get OnTriggerEnter, with no trigger flag or
                    // Rigidbody needed, both of which Unity requires for trigger messages.
                    if (!Overlap(a.transform, b.transform)) touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                }
            // Update runs once per physics step here, whereas Unity calls it once per frame apart
            // from FixedUpdate.
            foreach (var behaviour in behaviours) behaviour.Call("Update");
            foreach (var routine in coroutines.ToList())
            {
                // A wait ends on the step nearest its end.
                if (routine.Current is WaitForSeconds wait && (wait.seconds -= Time.fixedDeltaTime) > Time.fixedDeltaTime / 2) continue;
                if (!routine.MoveNext()) coroutines.Remove(routine);
            }
        }

        static bool Overlap(Transform a, Transform b) =>
            Math.Abs(a.position.x - b.position.x) * 2 < a.localScale.x + b.localScale.x &&
            Math.Abs(a.position.y - b.position.y) * 2 < a.localScale.y + b.localScale.y &&
            Math.Abs(a.position.z - b.position.z) * 2 < a.localScale.z + b.localScale.z;
    }
}
