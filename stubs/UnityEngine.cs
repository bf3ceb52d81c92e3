// Stand-in for the Unity engine (UnityEngine), which cannot run here: the types and members the
// scripts use, with the life cycle Unity gives them (Awake, OnEnable, Start, Update, OnDisable,
// Invoke), and PlayerLoop, with which the host (the example, the tests) runs frames.
// No rendering, physics or matrix math.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Object, == and null checks here compare references only, whereas Unity also
    /// treats a destroyed object as null.
    /// </summary>
    public class Object
    {
        public string name;

        // Copies the object with its children and components; serialized (public) fields that
        // referred inside the original point at the copies. Keeps activeSelf; a copy that is
        // active wakes and is enabled.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only public fields are remapped, and non-Object values such as lists stay shared
            // with the original; Unity also copies [SerializeField] private fields and gives the
            // copy its own lists.
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
            Copy(root, copies).name = root.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component))
            {
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    field.SetValue(pair.Value, Map(field.GetValue(pair.Key), copies));
                }
            }
            foreach (GameObject source in copies.Keys.OfType<GameObject>())
            {
                ((GameObject)copies[source]).SetActive(source.activeSelf);
            }
            return (T)copies[original];
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.activeSelf = false;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.Add(component.GetType());
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copies).transform.parent = copy.transform;
            }
            return copy;
        }

        static object Map(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o && copies.TryGetValue(o, out Object copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                array = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Map(array.GetValue(i), copies), i);
                }
                return array;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;

        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T));
        }

        internal Component Add(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeSelf && component is MonoBehaviour behaviour)
            {
                behaviour.Enable();
            }
            return component;
        }

        /// <summary>
        /// Only this object's own behaviours switch; unlike in Unity, children keep running when a
        /// parent is deactivated.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (value)
                {
                    behaviour.Enable();
                }
                else
                {
                    behaviour.Message("OnDisable");
                }
            }
        }

        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return scene.FirstOrDefault(g => g.activeSelf && g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position, rotation and localEulerAngles are separate fields here; unlike in Unity, a
        /// parent does not move its children and rotation does not follow localEulerAngles.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localEulerAngles;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal bool awake;
        internal bool started;

        // Calls methodName, public or private, time seconds from now.
        public void Invoke(string methodName, float time)
        {
            invokes.Add((this, methodName, Time.time + time));
        }

        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Message("Awake");
            }
            Message("OnEnable");
        }

        // Unity calls the scripts' messages by name, private ones included.
        internal void Message(string method)
        {
            // A Start written as a coroutine is called, but the returned enumerator is dropped, so
            // its body never runs; Unity would run it as a coroutine.
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    // Not Unity's own: the player loop that the host drives.
    public static class PlayerLoop
    {
        // One frame: Start on active behaviours not yet started, Update, then the Invokes that fall due.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeSelf && !b.started))
            {
                behaviour.started = true;
                behaviour.Message("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeSelf))
            {
                behaviour.Message("Update");
            }
            foreach (var call in MonoBehaviour.invokes.Where(c => c.time <= Time.time).OrderBy(c => c.time).ToList())
            {
                MonoBehaviour.invokes.Remove(call);
                call.behaviour.Message(call.method);
            }
        }

        // Unloads the scene, as loading another one would.
        public static void Clear()
        {
            GameObject.scene.Clear();
            MonoBehaviour.invokes.Clear();
            Time.time = 0;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Plain writable fields set by PlayerLoop, unlike Unity's read-only properties.
        /// </summary>
        public static float deltaTime;
        public static float time;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude
        {
            get { return MathF.Sqrt(x * x + y * y + z * z); }
        }

        public void Set(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public static readonly Quaternion identity = new Quaternion { w = 1 };

        // The rotation that faces forward with the world's up kept up (a turn about y, then a pitch about x).
        public static Quaternion LookRotation(Vector3 forward)
        {
            float yaw = MathF.Atan2(forward.x, forward.z) / 2;
            float pitch = -MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) / 2;
            return new Quaternion {
                x = MathF.Cos(yaw) * MathF.Sin(pitch), y = MathF.Sin(yaw) * MathF.Cos(pitch),
                z = -MathF.Sin(yaw) * MathF.Sin(pitch), w = MathF.Cos(yaw) * MathF.Cos(pitch)
            };
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            Quaternion q = new Quaternion {
                x = a.x + (sign * b.x - a.x) * t, y = a.y + (sign * b.y - a.y) * t,
                z = a.z + (sign * b.z - a.z) * t, w = a.w + (sign * b.w - a.w) * t
            };
            float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion { x = q.x / length, y = q.y / length, z = q.z / length, w = q.w / length };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public static readonly Color blue = new Color { b = 1, a = 1 };
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // Between the bounds, in either order.
        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max itself never comes back, unlike Unity's float
            // Range, which can return max.
            return min + (max - min) * (float)random.NextDouble();
        }

        // max excluded.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out object value) && value is T t ? t : defaultValue;
        }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying turns true even with no clip and never turns false, unlike Unity, where it
            // ends with the clip.
            isPlaying = true;
        }
    }

    public class Animation : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Likewise, this becomes true with no clip and never stops, whereas Unity's Play needs
            // a clip.
            isPlaying = true;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    // Unity's UI namespace, which the scripts import; no type of it is used.
    class Text
    {
    }
}
