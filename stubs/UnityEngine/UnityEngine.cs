// A plain stand-in for the Unity engine, the host that loads the scripts in src/: only the members
// that they and the start call, with no physics, rendering or sound. Player.Frame() does the
// player's part: it runs one frame on every active object of the scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine.UI { }
namespace UnityEngine.Events { }

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var c in original.components)
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            return clone;
        }

        // Removes a component from its GameObject, or a GameObject with all that is parented under it.
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is not GameObject g) return;
            Player.scene.Remove(g);
            g.transform.parent?.children.Remove(g.transform);
            g.components.ForEach(x => x.destroyed = true);
            g.transform.children.ToList().ForEach(t => Destroy(t.gameObject));
        }
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal List<Component> components = new();

        // An asset (a prefab) is no part of the scene: it gets no frames and FindWithTag skips it.
        public GameObject(string name, bool asset = false)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (!asset) Player.scene.Add(this);
        }

        public static GameObject FindWithTag(string tag) => Player.scene.FirstOrDefault(g => g.activeSelf && g.tag == tag);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName, object value) =>
            components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Call(methodName, value));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.Euler(new Vector3());
        internal Transform parent;
        internal List<Transform> children = new();

        public Vector3 forward => rotation * Vector3.forward;
        public void Rotate(Vector3 eulers) => rotation = new Quaternion(rotation.q * Quaternion.Euler(eulers).q);

        public void SetParent(Transform p)
        {
            parent = p;
            p.children.Add(this);
        }

        // Enumerates the children, as Unity's Transform does.
        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

        // Runs the routine to its first yield; it goes on after each fixed step while it yields.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Player.waiting.Add((this, routine));
        }
    }

    public static class Player
    {
        internal static List<GameObject> scene = new();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> waiting = new();

        // Empties the scene and the player's state, before a new scene is built.
        public static void Reset()
        {
            scene.Clear();
            waiting.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Application.hasQuit = false;
        }

        // A frame with no physics step, as on a fast player, skips FixedUpdate and the coroutines.
        public static void Frame(bool physicsStep = true)
        {
            var live = scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var m in live.Where(m => !m.started))
            {
                m.started = true;
                m.Call("Start");
            }
            if (physicsStep)
            {
                live.ForEach(m => { if (m) m.Call("FixedUpdate"); });
                foreach (var w in waiting.ToList())
                    if (!w.owner || !w.routine.MoveNext()) waiting.Remove(w);
            }
            live.ForEach(m => { if (m) m.Call("Update"); });
            Input.down.Clear();
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new(0, 1, 0);
        public static Vector3 right => new(1, 0, 0);
        public static Vector3 left => new(-1, 0, 0);
        public static Vector3 forward => new(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
        public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);

        public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
        internal Quaternion(N.Quaternion q) { this.q = q; }

        // Unity's order: about z, then x, then y, in degrees.
        public static Quaternion Euler(Vector3 e) =>
            new(N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad));

        public static Vector3 operator *(Quaternion r, Vector3 v) => N.Vector3.Transform(v, r.q);
    }

    public class Camera : Component
    {
        const float width = 1920, height = 1080, fieldOfView = 60;

        // Pixels from the bottom left in x and y, and the depth along the camera's forward in z.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = N.Vector3.Transform(p - transform.position, N.Quaternion.Inverse(transform.rotation.q));
            float focal = height / 2 / System.MathF.Tan(fieldOfView / 2 * Mathf.Deg2Rad);
            return new Vector3(width / 2 + local.x / local.z * focal, height / 2 + local.y / local.z * focal, local.z);
        }
    }

    public class Rigidbody : Component { }
    public class Canvas : Component { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public int timesPlayed;
        public void Play() => timesPlayed++;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class WaitForFixedUpdate { }
    public class HeaderAttribute : System.Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspectorAttribute : System.Attribute { }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow }

    // Key state is set by the host; a key is down only in the frame in which it was pressed.
    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), down = new();

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed) held.Remove(key);
            else if (held.Add(key)) down.Add(key);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Time
    {
        // One fixed step a frame that has one.
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => fixedDeltaTime;
    }

    public static class Random
    {
        // Floats: both ends included.
        public static float Range(float min, float max) => min + (max - min) * System.Random.Shared.Next(0x1000001) / 0x1000000;
        // Ints: the maximum is excluded.
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Mathf
    {
        internal const float Deg2Rad = System.MathF.PI / 180;
        public static float Min(float a, float b) => System.MathF.Min(a, b);
        public static float Max(float a, float b) => System.MathF.Max(a, b);
        public static float Abs(float f) => System.MathF.Abs(f);
    }

    public static class Application
    {
        // Records that the player should close.
        public static bool hasQuit { get; internal set; }
        public static void Quit() => hasQuit = true;
    }
}
