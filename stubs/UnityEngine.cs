// Stand-in for the Unity engine, the host these scripts run in: not the engine itself, only the
// members that src/ calls, plus the engine's frame (Engine.Frame) that the example program runs.
// No rendering, sound, gravity or drag; the rotation math is System.Numerics'.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        string ownName = "";
        public virtual string name { get => ownName; set => ownName = value; }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeSelf && g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeSelf;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Messages are found by name, private or public, as the engine does.
        internal void Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            N.Vector3 forward = N.Vector3.Normalize((worldPosition - position).v), up = worldUp.v;
            // CreateWorld points -Z at its forward; the engine points +Z, so it is handed -forward.
            var world = N.Matrix4x4.CreateWorld(N.Vector3.Zero, -forward, up);
            rotation = new Quaternion(N.Quaternion.CreateFromRotationMatrix(world));
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 v => new N.Vector3(x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.v + b.v);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.v - b.v);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.v * d);
        public override string ToString() => $"({Show(x)}, {Show(y)}, {Show(z)})";
        static string Show(float f) => (System.MathF.Round(f, 2) + 0f).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
    }

    public struct Quaternion
    {
        internal readonly N.Quaternion q;
        internal Quaternion(N.Quaternion q) { this.q = q; }

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.v), angle * Mathf.Deg2Rad));
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(N.Vector3.Transform(point.v, rotation.q));
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180f / (float)System.Math.PI;
        public const float Deg2Rad = (float)System.Math.PI / 180f;
        public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, so this never returns maxInclusive, whereas Unity's float
        /// Range includes both ends.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// This is fixed at 0.125 s, so every frame advances the clock by the same step; Unity
        /// measures each frame's real duration.
        /// </summary>
        public static float deltaTime => 0.125f;
    }

    public static class Input
    {
        // What the host holds for the current frame: a button by its name, an axis by its value.
        public static readonly Dictionary<string, float> held = new Dictionary<string, float>();
        public static bool GetButton(string buttonName) => held.ContainsKey(buttonName);
        /// <summary>
        /// Names that are not held read as false and 0 here. Unity throws for names missing from
        /// its input settings, and its GetAxis smooths keyboard input instead of returning the held
        /// value at once.
        /// </summary>
        public static float GetAxis(string axisName) => held.TryGetValue(axisName, out var value) ? value : 0;
    }

    public class Camera : Behaviour { }
    public class Material : Object { }
    public class MeshRenderer : Component { public Material material; }
    public class Rigidbody : Component { public Vector3 velocity; }
    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { public Vector3 size = new Vector3(1, 1, 1); }

    public class Animator : Behaviour
    {
        // Kept so that the host can read back what was set.
        public readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    // The engine's side of a frame, run by the host.
    public static class Engine
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void Clear()
        {
            GameObject.all.Clear();
            touching.Clear();
            Input.held.Clear();
            Time.time = 0;
        }

        /// <summary>
        /// Only Start, Update and LateUpdate are sent, with one physics step per frame; Unity also
        /// sends Awake and OnEnable and steps physics on its own fixed timestep.
        /// </summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.started))
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            foreach (var body in Live<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;
            Contacts();
            foreach (var message in new[] { "Update", "LateUpdate" })
                foreach (var behaviour in Live<MonoBehaviour>().Where(b => b.started))
                    if (behaviour.isActiveAndEnabled)
                        behaviour.Send(message);
        }

        static List<T> Live<T>() where T : Component =>
            GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>
        /// Any two enabled boxes that overlap get the trigger messages here; Unity sends them only
        /// when one collider is a trigger and a Rigidbody is involved.
        /// </summary>
        static void Contacts()
        {
            var boxes = Live<BoxCollider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (Overlap(boxes[i], boxes[j]))
                        now.Add((boxes[i], boxes[j]));
            foreach (var (a, b) in now.Except(touching).ToList())
                Tell("OnTriggerEnter", a, b);
            foreach (var (a, b) in touching.Except(now).ToList())
                Tell("OnTriggerExit", a, b);
            touching = now;
        }

        /// <summary>
        /// Boxes are compared as axis-aligned around each position, ignoring rotation and scale,
        /// which Unity takes into account.
        /// </summary>
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            var gap = N.Vector3.Abs(a.transform.position.v - b.transform.position.v);
            var reach = (a.size.v + b.size.v) * 0.5f;
            return gap.X < reach.X && gap.Y < reach.Y && gap.Z < reach.Z;
        }

        static void Tell(string message, BoxCollider a, BoxCollider b)
        {
            foreach (var (to, other) in new[] { (a, b), (b, a) })
                foreach (var behaviour in to.gameObject.components.OfType<MonoBehaviour>().Where(m => m.isActiveAndEnabled))
                    behaviour.Send(message, other);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { }
}
