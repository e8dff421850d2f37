// Stand-in for the game engine: a plain one, with only the types and members that the game's scripts use,
// plus the few (Engine, Input.key and Input.click) that the host in example/ needs to lay out a level and
// run frames. It draws nothing: the host prints what a person would read.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    // Keeps the Euler angles alone; eulerAngles reads them back in [0, 360).
    public struct Quaternion
    {
        Vector3 euler;
        public static Quaternion identity => default;
        public Vector3 eulerAngles { get => new Vector3(Degrees(euler.x), Degrees(euler.y), Degrees(euler.z)); set => euler = value; }
        static float Degrees(float a) => (a % 360 + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public struct Rect { public Rect(float x, float y, float width, float height) { } }
    public struct Ray { public Vector3 origin, direction; }
    public struct RaycastHit { public Collider collider; }
    public struct Touch { public Vector3 position; public TouchPhase phase; }
    public enum TouchPhase { Began, Stationary, Ended }
    public enum KeyCode { Escape }
    public enum RuntimePlatform { Android }
    public static class SleepTimeout { public const int NeverSleep = -1; }
    public class Material { public Color color = new Color(1, 1, 1, 1); }
    public class Texture { }
    public class AudioClip { public string name; }
    public class GUISkin { }
    public class Collision { public GameObject gameObject; }

    public static class Mathf { public static int FloorToInt(float f) => (int)Math.Floor(f); }
    /// <summary>
    /// Every frame counts as a sixtieth of a second here, however long it really took; Unity gives
    /// the measured time of the last frame.
    /// </summary>
    public static class Time { public static float deltaTime = 1f / 60; }
    public static class Debug { public static void Log(object message) => Console.Error.WriteLine(message); }
    public static class Screen { public static int width = 480, height = 800, sleepTimeout; }

    public static class Random
    {
        static readonly System.Random random = new();
        public static float Range(float min, float max) => min + (max - min) * random.Next(1000001) / 1000000f;
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Vector3 acceleration;
        public static string inputString = "";
        public static KeyCode? key;
        public static Vector3? click;
        public static bool GetKey(KeyCode k) => key == k;
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static int loadedLevel;
        public static bool quitted;
        public static void Quit() => quitted = true;
        public static void LoadLevel(int level) => Engine.level = level;
    }

    // Keeps its values in a small file, a line "key=value" each, so that they outlive a restart.
    public static class PlayerPrefs
    {
        public static string file = "playerprefs.txt";
        static Dictionary<string, string> Read() =>
            File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new();
        public static string GetString(string key) => Read().GetValueOrDefault(key, "");
        public static int GetInt(string key) => int.TryParse(GetString(key), out var i) ? i : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void SetString(string key, string value)
        {
            var all = Read();
            all[key] = value;
            File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static List<string> shown = new();
        public static string TextArea(Rect position, string text, int maxLength)
        {
            text += Input.inputString;
            if (text.Length > maxLength) text = text.Substring(0, maxLength);
            shown.Add(text);
            return text;
        }
    }

    public class GameObject
    {
        public string name, tag = "Untagged";
        internal List<Component> components = new();
        public GameObject(string name) { this.name = name; AddComponent<Transform>(); Engine.objects.Add(this); }
        public Transform transform => (Transform)components[0];
        public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public bool CompareTag(string tag) => this.tag == tag;
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
        public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
        public Collider collider => (Collider)GetComponent(typeof(Collider));
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        internal Component Clone() => (Component)MemberwiseClone();
    }

    // A child keeps its offset from its parent; its rotation is its own.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        internal List<Transform> children = new();
        Transform parentTransform;
        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public Vector3 localEulerAngles { get => rotation.eulerAngles; set => rotation.eulerAngles = value; }
        public void Rotate(Vector3 eulers) => rotation.eulerAngles = rotation.eulerAngles + eulers;
    }

    public class Renderer : Component { public bool enabled = true; public Material material = new(); }
    public class Light : Component { public float intensity; }
    public class TextMesh : Component { public string text; }
    public class GUIText : Component { public string text; }
    public class Collider : Component { public Vector3 size; public bool isTrigger; }
    public class AudioSource : Component { public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name); }

    public class Camera : Component
    {
        public static Camera main => (Camera)GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent(typeof(Camera));

        // A plain orthographic view along the camera's facing: 50 pixels a unit, the screen's middle on the camera.
        public Ray ScreenPointToRay(Vector3 point)
        {
            var e = transform.rotation.eulerAngles * (MathF.PI / 180);
            var turn = System.Numerics.Quaternion.CreateFromYawPitchRoll(e.y, e.x, e.z);
            Vector3 Turned(float x, float y, float z)
            {
                var v = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(x, y, z), turn);
                return new Vector3(v.X, v.Y, v.Z);
            }
            var offset = Turned((point.x - Screen.width / 2) / 50, (point.y - Screen.height / 2) / 50, 0);
            return new Ray { origin = transform.position + offset, direction = Turned(0, 0, 1) };
        }
    }

    public static class Physics
    {
        // The nearest box that the ray crosses within the distance.
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = default;
            foreach (var box in Engine.Colliders())
            {
                float near = 0, far = distance;
                var centre = box.transform.position;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float from = ray.origin[i], step = ray.direction[i];
                    float low = centre[i] - box.size[i] / 2, high = centre[i] + box.size[i] / 2;
                    if (Math.Abs(step) < 1e-6f)
                    {
                        if (from < low || from > high) near = far + 1;
                        continue;
                    }
                    float t1 = (low - from) / step, t2 = (high - from) / step;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far) { distance = near; hit.collider = box; }
            }
            return hit.collider != null;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// The first step runs at once, as in Unity. After that, whatever a routine yields, it
        /// resumes on the next frame, whereas Unity waits out a yielded WaitForSeconds.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.routines.Add((this, routine));
        }

        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        // A running copy of the original with its children and components; fields that point into the
        // original's tree point into the copy's.
        public static Transform Instantiate(Transform original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<object, object>();
            foreach (var o in Engine.Tree(original.gameObject).ToList())
            {
                var copy = new GameObject(o.name) { tag = o.tag };
                copies[o] = copy;
                copies[o.transform] = copy.transform;
                foreach (var c in o.components.Skip(1))
                {
                    var k = c.Clone();
                    k.gameObject = copy;
                    copy.components.Add(k);
                    copies[c] = k;
                }
            }
            foreach (var (from, to) in copies)
                if (to is Transform t)
                {
                    t.parent = (Transform)Copy(((Transform)from).parent, copies);
                    t.localPosition = ((Transform)from).localPosition;
                    t.rotation = ((Transform)from).rotation;
                }
                else if (to is Component c)
                    for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                        foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                            f.SetValue(c, Copy(f.GetValue(c), copies));
            var root = (Transform)copies[original];
            root.position = position;
            root.rotation = rotation;
            return root;
        }

        static object Copy(object value, Dictionary<object, object> copies)
        {
            if (value is object[] array)
            {
                array = (object[])array.Clone();
                for (int i = 0; i < array.Length; i++) array[i] = Copy(array[i], copies);
                return array;
            }
            return value != null && copies.TryGetValue(value, out var copy) ? copy : value;
        }
    }

    // The host's side: the scene's objects, one frame of the player loop, and loading a level.
    public static class Engine
    {
        public static List<GameObject> objects = new();
        public static Action<int> layout;
        internal static int? level;
        internal static List<GameObject> doomed = new();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new();
        static HashSet<(Collider, Collider)> touching = new();

        public static void Load(int n)
        {
            objects.Clear(); doomed.Clear(); routines.Clear(); touching.Clear(); GUI.shown.Clear();
            Application.loadedLevel = n;
            layout(n);
        }

        // Takes a laid-out object and its children out of the scene: a prefab, which never runs.
        public static Transform Prefab(GameObject root)
        {
            foreach (var o in Tree(root)) objects.Remove(o);
            return root.transform;
        }

        internal static IEnumerable<GameObject> Tree(GameObject o) => o.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(o);
        internal static List<Collider> Colliders() => objects.SelectMany(o => o.components.OfType<Collider>()).ToList();

        public static void Frame()
        {
            var boxes = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    // Any two boxes from different trees raise messages here, whereas Unity sends
                    // them only when at least one of the pair has a rigidbody.
                    if (Root(a) == Root(b) || !Overlap(a, b) || !now.Add((a, b)) || touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger) { Send(a.gameObject, "OnTriggerEnter", b); Send(b.gameObject, "OnTriggerEnter", a); }
                    else
                    {
                        Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && objects.Contains(a.gameObject) && objects.Contains(b.gameObject))
                { Send(a.gameObject, "OnTriggerExit", b); Send(b.gameObject, "OnTriggerExit", a); }
            touching = now;
            if (Input.click is Vector3 point && Physics.Raycast(Camera.main.ScreenPointToRay(point), out var hit, float.PositiveInfinity))
                Send(hit.collider.gameObject, "OnMouseUp");

            var scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var s in scripts.Where(s => !s.started)) { s.started = true; Send(s, "Start"); }
            foreach (var s in scripts) Send(s, "Update");
            foreach (var r in routines.ToList())
            {
                bool more = false;
                Safe(() => more = objects.Contains(r.owner.gameObject) && r.routine.MoveNext());
                if (!more) routines.Remove(r);
            }
            GUI.shown.Clear();
            foreach (var s in scripts) Send(s, "OnGUI");

            foreach (var o in doomed.SelectMany(Tree).ToList()) objects.Remove(o);
            doomed.Clear();
            if (level is int n)
            {
                level = null;
                if (n == 2) Console.WriteLine("level 2, the score upload, is not part of this project");
                else Load(n);
            }
        }

        static Transform Root(Component c)
        {
            var t = c.transform;
            while (t.parent != null) t = t.parent;
            return t;
        }

        /// <summary>
        /// Boxes are compared along the world axes only and never turn with their object, unlike
        /// Unity's box colliders.
        /// </summary>
        static bool Overlap(Collider a, Collider b)
        {
            for (int i = 0; i < 3; i++)
                if (Math.Abs(a.transform.position[i] - b.transform.position[i]) * 2 >= a.size[i] + b.size[i]) return false;
            return true;
        }

        static void Send(GameObject o, string message, params object[] args)
        {
            foreach (var s in o.components.OfType<MonoBehaviour>()) Send(s, message, args);
        }

        // A script message that throws is written to standard error, and the frame goes on.
        static void Send(MonoBehaviour s, string message, params object[] args)
        {
            var m = s.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m != null) Safe(() => m.Invoke(s, m.GetParameters().Length == 0 ? null : args));
        }

        static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e); }
        }
    }
}
