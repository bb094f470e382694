// Stand-in for the UnityEngine core, which comes with Unity and is not served here: objects in a
// hierarchy with their components, Instantiate and Destroy, Resources, PlayerPrefs (kept in memory),
// audio, the animator's clock, 2D impulses, Debug.Log, and the bridge to the Android ad plug-in, which
// prints the call and shows no ad. Written from what the game's scripts call; it draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float width, height;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class Object
    {
        public string name;
        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation, null);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Places the clone at the parent's position, so its local position is zero; Unity
            // instead uses the original's position and rotation as the clone's local values.
            return Instantiate(original, parent.position, Quaternion.identity, parent);
        }

        // A copy of the whole tree; references inside it point at the copies.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(map);
            copy.name += "(Clone)";
            foreach (Object o in map.Values) if (o is Component c) c.Remap(map);
            if (parent == null) SceneManager.roots.Add(copy);
            else copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            return copy;
        }

        /// <summary>
        /// Only game objects can be passed: a component fails the cast with an
        /// InvalidCastException, where Unity would remove just that component.
        /// </summary>
        public static void Destroy(Object obj) { destroyed.Add((GameObject)obj); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null ? SceneManager.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // An active object of the loaded scene.
        public static GameObject Find(string name)
        {
            // Matches names only, so a name with slashes finds nothing here, while Unity's
            // GameObject.Find follows a slash-separated path.
            return SceneManager.roots.Select(r => r.FindActive(name)).FirstOrDefault(g => g != null);
        }

        private GameObject FindActive(string name)
        {
            if (!activeSelf) return null;
            if (this.name == name) return this;
            return transform.children.Select(t => t.gameObject.FindActive(name)).FirstOrDefault(g => g != null);
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components)
            {
                if (c == transform) continue;
                Component cc = c.Clone();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual Component Clone() { return (Component)MemberwiseClone(); }

        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(this) is Object o && map.TryGetValue(o, out Object copy)) field.SetValue(this, copy);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) { return children[index]; }

        // A direct child by name, inactive ones too.
        public Transform Find(string n) { return children.Find(t => t.gameObject.name == n); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Detach();
            parent = p;
            // A null parent throws here; in Unity SetParent(null) makes the object a root.
            p.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(index, this);
        }

        internal void Detach()
        {
            if (parent != null) parent.children.Remove(this);
            else SceneManager.roots.Remove(gameObject);
            parent = null;
        }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        internal bool started;

        internal override Component Clone()
        {
            var b = (Behaviour)base.Clone();
            b.started = false;
            return b;
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Sprite : Object
    {
        public Rect textureRect;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, whereas in Unity it turns false when a non-looping clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    // Its one state lasts a second and runs while its object is active.
    public class Animator : Behaviour
    {
        private float time;

        void Update() { time += Time.deltaTime; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = time }; }
    }

    public enum ForceMode2D { Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float gravityScale = 1;
        public bool freezeRotation;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Velocity changes by force over mass at once and then stays: gravityScale is stored,
            // but no physics step applies gravity or moves the body as Unity would.
            velocity = new Vector2(velocity.x + force.x / mass, velocity.y + force.y / mass);
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static Object Load(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key) { return values.TryGetValue(key, out string value) ? value : string.Empty; }

        public static void SetString(string key, string value) { values[key] = value; }

        public static void DeleteAll() { values.Clear(); }
    }

    public class AndroidJavaClass
    {
        private readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine(className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }
}
