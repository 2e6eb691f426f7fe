// Stand-in for the Unity engine (namespace UnityEngine): only what the game's scripts call, plus the
// `Engine` class through which host/ plays the player's part (scene and prefab recipes, frames, the
// mouse, a fresh world for each test). Objects keep Unity's null rule, lifecycle methods are found by
// reflection, coroutines and timed destroys advance with the frames. Scenes and prefabs are not in the
// repository, so `Transform.Find` creates a missing child and `GetComponent` adds a missing component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        private string m_name = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Shows the short type name, where Unity shows the full one, as in
            // (UnityEngine.GameObject).
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>
        /// Destroys at once, so the object reads as null on the very next line; Unity waits until
        /// the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        /// <summary>
        /// Marks the root of the object's hierarchy to survive scene loads, where Unity accepts
        /// only a root object and ignores a child with a warning.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keep = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            GameObject copy = go.isAsset ? Engine.BuildPrefab(go) : Engine.Clone(go);
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.AllActive().SelectMany(go => go.components).OfType<T>().ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go?.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal Action awake, start, update, onDestroy;
        internal Action<bool> onFocus;

        /// <summary>
        /// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine to yield on or
        /// stop.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool keep;
        internal bool isAsset;
        internal string assetPath;
        private readonly RectTransform rectTransform;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            rectTransform = new RectTransform();
            rectTransform.go = this;
            components.Add(rectTransform);
            if (!asset)
            {
                Engine.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return rectTransform; }
        }

        public bool activeSelf
        {
            get { return activeSelf_; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf_ && (rectTransform.parentT == null || rectTransform.parentT.go.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf_ = value;
            if (activeInHierarchy)
            {
                Engine.AwakeTree(this);
            }
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            Component found = components.FirstOrDefault(c => type.IsInstanceOfType(c));
            if (found == null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                found = AddComponent(type);
            }
            return found;
        }

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject g in Engine.Tree(this))
            {
                if (g == this || g.activeInHierarchy)
                {
                    Component c = g.components.FirstOrDefault(x => x is T);
                    if (c != null)
                    {
                        return (T)(object)c;
                    }
                }
            }
            // With no match in the tree, GetComponent adds a T to this object, so a concrete
            // component type never gives null here, while Unity returns null.
            return GetComponent<T>();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.Register(b);
                if (!isAsset && activeInHierarchy)
                {
                    Engine.AwakeTree(this);
                }
            }
            return c;
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName, value == null ? 0 : 1);
                if (m != null)
                {
                    received = true;
                    Engine.Safely(() => m.Invoke(c, value == null ? null : new[] { value }));
                }
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in Engine.AllActive())
            {
                Transform t = g.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0 && (!rooted || t == null))
                {
                    return g;
                }
            }
            return null;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Vector3 localScl = Vector3.one;
        internal Quaternion rot = Quaternion.identity;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentT == null ? this : parentT.root; }
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        /// <summary>
        /// Parent rotation is ignored: world position is parent position plus local position scaled
        /// per axis, where Unity also rotates the offset by the parent.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if (parentT == null)
                {
                    return localPos;
                }
                Vector3 p = parentT.position;
                Vector3 s = parentT.lossyScale;
                return new Vector3(p.x + localPos.x * s.x, p.y + localPos.y * s.y, p.z + localPos.z * s.z);
            }
            set
            {
                if (parentT == null)
                {
                    localPos = value;
                    return;
                }
                Vector3 p = parentT.position;
                Vector3 s = parentT.lossyScale;
                localPos = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
            }
        }

        private static float Div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentT == null)
                {
                    return localScl;
                }
                Vector3 s = parentT.lossyScale;
                return new Vector3(s.x * localScl.x, s.y * localScl.y, s.z * localScl.z);
            }
        }

        /// <summary>
        /// World and local rotation are the same value here; Unity's rotation combines the parents'
        /// rotations.
        /// </summary>
        public Quaternion rotation
        {
            get { return rot; }
            set { rot = value; }
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform child = t.children.FirstOrDefault(c => c.name == part);
                if (child == null)
                {
                    child = new GameObject(part).transform;
                    child.SetParent(t, false);
                }
                t = child;
            }
            return t;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// With worldPositionStays only the world position is kept; Unity also keeps world rotation
        /// and scale by adjusting the local ones.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(go);
            }
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else
            {
                Engine.roots.Add(go);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (go.activeInHierarchy)
            {
                Engine.AwakeTree(go);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Plain fields with no link to sizeDelta or the anchors, unlike Unity, where setting an
        /// offset changes sizeDelta and anchoredPosition.
        /// </summary>
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPos.x, localPos.y); }
            set { localPos = new Vector3(value.x, value.y, localPos.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); }
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = 0;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            double cx = Math.Cos(x * Math.PI / 360), sx = Math.Sin(x * Math.PI / 360);
            double cy = Math.Cos(y * Math.PI / 360), sy = Math.Sin(y * Math.PI / 360);
            double cz = Math.Cos(z * Math.PI / 360), sz = Math.Sin(z * Math.PI / 360);
            return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
                (float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }

    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        /// <summary>
        /// format and mipChain are ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the size from a PNG header (the pixels are not drawn here).
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is accepted; JPEG gives false here, though Unity's LoadImage also
            // reads JPEG.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Rect textureRect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // pivot is ignored and not stored.
            return new Sprite { name = texture.name, textureRect = rect };
        }
    }

    public class Font : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
        // Sound is not in the repository: each clip is a silent placeholder of one second.
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private bool playing;
        private float endTime;

        // A clip that is not looped ends after its length.
        public bool isPlaying
        {
            get { return playing && (loop || Time.time < endTime); }
        }

        public void Play()
        {
            PlayDelayed(0);
        }

        public void PlayDelayed(float delay)
        {
            playing = clip != null;
            endTime = Time.time + delay + (clip != null ? clip.length : 0);
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Animator : Behaviour
    {
        public string state;

        /// <summary>
        /// Switches state at once and ignores the transition length, where Unity blends into the
        /// new state over that time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            state = stateName;
        }
    }

    public class Camera : Behaviour
    {
        private static Camera s_main;

        public static Camera main
        {
            // Always gives a camera, one attached to no GameObject, where Unity gives null when no
            // enabled camera is tagged MainCamera.
            get { return s_main ?? (s_main = new Camera()); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Returns its argument unchanged, so screen and world coordinates coincide here; Unity
            // projects through the camera.
            return position;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                Vector3 p = box.transform.position;
                Vector3 s = box.transform.lossyScale;
                // Tests whether origin lies inside each enabled box, ignoring direction, rotation,
                // collider offset and Rigidbody2D.simulated, and a later matching box overwrites
                // an earlier one; Unity casts a ray along direction and reports the first collider
                // it hits.
                if (box.enabled && Math.Abs(origin.x - p.x) <= Math.Abs(box.size.x * s.x) / 2
                    && Math.Abs(origin.y - p.y) <= Math.Abs(box.size.y * s.y) / 2)
                {
                    hit.collider = box;
                }
            }
            return hit;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (Engine.prefabs.ContainsKey(path))
            {
                return Load<GameObject>(path);
            }
            if (TextPath(path) != null)
            {
                return Load<TextAsset>(path);
            }
            // A path that is neither a recipe nor a text file still gives a new empty prefab (or a
            // Font under Font/), where Unity's Load returns null for a missing asset.
            return path.StartsWith("Font/") ? Load<Font>(path) : Load<GameObject>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (!cache.TryGetValue(key, out Object asset))
            {
                if (typeof(T) == typeof(GameObject))
                {
                    asset = new GameObject(path.Split('/').Last(), true) { assetPath = path };
                }
                else if (typeof(T) == typeof(TextAsset))
                {
                    string file = TextPath(path);
                    asset = file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(typeof(T));
                    asset.name = path;
                }
                cache[key] = asset;
            }
            return asset as T;
        }

        private static string TextPath(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            return new[] { ".json", ".txt", ".bytes" }.Select(ext => Path.Combine(dir, path + ext)).FirstOrDefault(File.Exists);
        }
    }

    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "prefs.json"); }
        }

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        internal static void Reload()
        {
            store = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
            // Each Set writes the whole store to disk at once; Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Arabic = 1,
        Chinese = 6,
        Dutch = 9,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 43
    }

    public static class Application
    {
        private static string dataPath;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        // Set by a test; otherwise the language of the machine's culture, as the player reads the system's.
        public static SystemLanguage systemLanguage { get; set; } = CultureLanguage();

        public static string persistentDataPath
        {
            get
            {
                return dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "MathGame");
            }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static void OpenURL(string url)
        {
            // Only prints the URL; nothing is opened.
            Console.WriteLine("OpenURL: " + url);
        }

        internal static SystemLanguage CultureLanguage()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            if (culture.TwoLetterISOLanguageName == "zh")
            {
                return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK")
                    ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            }
            string english = culture.IsNeutralCulture || culture.Parent == null ? culture.EnglishName : culture.Parent.EnglishName;
            return Enum.TryParse(english, out SystemLanguage language) ? language : SystemLanguage.Unknown;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080.
        /// </summary>
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    public static class Input
    {
        internal static bool pressed, wasPressed;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 exists, driven by Engine.SetMouse, and every other button reads as never
        /// pressed; Down and Up compare against the state saved at the end of the previous Frame.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed && !wasPressed;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && pressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !pressed && wasPressed;
        }
    }

    /// <summary>
    /// The player's side of the stand-in, for host/ and the tests: recipes of the scenes and prefabs that
    /// are not in the repository, frames, the mouse, focus, and a fresh world.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        public static readonly List<Exception> errors = new List<Exception>();
        public static float frameTime = 1f / 30f;
        public static string sceneName = string.Empty;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static int building;
        private static int frameCount;
        private static string pendingScene;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wakeTime;
            public int wakeFrame;
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return roots.ToArray(); }
        }

        /// <summary>A fresh world, as a new start of the player, keeping its data in dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            roots.Clear();
            behaviours.Clear();
            routines.Clear();
            pendingAwake.Clear();
            timedDestroys.Clear();
            errors.Clear();
            Resources.cache.Clear();
            DG.Tweening.DOTween.Clear();
            IapAdapter.Reset();
            Time.time = 0;
            Time.timeScale = 1;
            Input.pressed = Input.wasPressed = false;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.persistentDataPath = dataPath;
            sceneName = string.Empty;
            pendingScene = null;
        }

        public static void SetMouse(Vector3 position, bool pressed)
        {
            Input.mousePosition = position;
            Input.pressed = pressed;
        }

        /// <summary>Sends OnApplicationFocus to every script, as the player does when the app is left or entered again.</summary>
        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken && b.onFocus != null)
                {
                    Safely(() => b.onFocus(focus));
                }
            }
        }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Safely(b.start);
                }
            }
            foreach (MonoBehaviour b in all)
            {
                if (Runs(b) && b.started)
                {
                    Safely(b.update);
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (frameCount >= r.wakeFrame && Time.time >= r.wakeTime)
                {
                    Step(r);
                }
            }
            Safely(() => DG.Tweening.DOTween.Step(Time.deltaTime));
            foreach (KeyValuePair<float, Object> d in timedDestroys.Where(d => d.Key <= Time.time).ToArray())
            {
                timedDestroys.Remove(d);
                DestroyNow(d.Value);
            }
            Input.wasPressed = Input.pressed;
            behaviours.RemoveAll(b => b.destroyed);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                // The current objects are destroyed before the recipe is looked up, so an unknown
                // scene name still empties the world; Unity reports the error and keeps the
                // current scene.
                foreach (GameObject go in roots.Where(g => !g.keep).ToArray())
                {
                    DestroyNow(go);
                }
                sceneName = name;
                if (scenes.TryGetValue(name, out Action recipe))
                {
                    Build(recipe);
                }
                else
                {
                    Debug.Log("Scene '" + name + "' couldn't be loaded: it has no recipe.");
                }
            }
        }

        internal static void LoadScene(string name)
        {
            pendingScene = name;
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.go.activeInHierarchy;
        }

        internal static void Safely(Action action)
        {
            if (action == null)
            {
                return;
            }
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.Error.WriteLine(inner);
                errors.Add(inner);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        private static void Step(Routine r)
        {
            bool more = false;
            Safely(() => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.wakeFrame = frameCount + 1;
            r.wakeTime = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void Build(Action recipe)
        {
            building++;
            try
            {
                Safely(recipe);
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                foreach (MonoBehaviour b in pendingAwake.ToArray())
                {
                    pendingAwake.Remove(b);
                    if (!b.destroyed && b.go.activeInHierarchy)
                    {
                        AwakeOne(b);
                    }
                }
            }
        }

        internal static GameObject BuildPrefab(GameObject asset)
        {
            GameObject go = null;
            Build(() =>
            {
                go = new GameObject(asset.name + "(Clone)");
                if (prefabs.TryGetValue(asset.assetPath, out Action<GameObject> recipe))
                {
                    recipe(go);
                }
            });
            return go;
        }

        internal static GameObject Clone(GameObject original)
        {
            GameObject copy = null;
            Build(() =>
            {
                copy = CloneTree(original, null);
                copy.name = original.name + "(Clone)";
                copy.transform.position = original.transform.position;
            });
            return copy;
        }

        private static GameObject CloneTree(GameObject src, Transform parent)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, activeSelf_ = src.activeSelf_ };
            RectTransform from = (RectTransform)src.transform, to = (RectTransform)go.transform;
            to.SetParent(parent, false);
            to.localPos = from.localPos;
            to.localScl = from.localScl;
            to.rot = from.rot;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in src.components.Where(c => !(c is Transform)))
            {
                Component n = go.AddComponent(c.GetType());
                // The walk stops below MonoBehaviour, so a script's enabled flag is not copied and
                // a disabled script comes back enabled, unlike Unity; every other field, private
                // ones too, is copied by reference, so a clone shares lists and arrays with its
                // source, where Unity copies only serialized fields and duplicates them.
                for (Type t = c.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Event fields are skipped, so a clone's events start with no listeners;
                        // Unity drops only listeners added at runtime and keeps those set in the
                        // editor.
                        if (!typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
                        {
                            f.SetValue(n, f.GetValue(c));
                        }
                    }
                }
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                CloneTree(child.go, to);
            }
            return go;
        }

        internal static void Register(MonoBehaviour b)
        {
            Type type = b.GetType();
            // Only Awake, Start, Update, OnDestroy and OnApplicationFocus are found; OnEnable,
            // OnDisable, LateUpdate and the other messages Unity sends are never called.
            b.awake = Delegate<Action>(b, FindMethod(type, "Awake", 0));
            b.start = Delegate<Action>(b, FindMethod(type, "Start", 0));
            b.update = Delegate<Action>(b, FindMethod(type, "Update", 0));
            b.onDestroy = Delegate<Action>(b, FindMethod(type, "OnDestroy", 0));
            b.onFocus = Delegate<Action<bool>>(b, FindMethod(type, "OnApplicationFocus", 1));
            behaviours.Add(b);
        }

        private static T Delegate<T>(object target, MethodInfo m) where T : Delegate
        {
            return m == null || m.ReturnType != typeof(void) ? null : (T)m.CreateDelegate(typeof(T), target);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = found;
            }
            return found;
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (GameObject g in Tree(root).Where(g => g.activeInHierarchy).ToArray())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
                {
                    if (building > 0)
                    {
                        if (!pendingAwake.Contains(b))
                        {
                            pendingAwake.Add(b);
                        }
                    }
                    else
                    {
                        AwakeOne(b);
                    }
                }
            }
        }

        private static void AwakeOne(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Safely(b.awake);
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
            {
                foreach (GameObject g in Tree(child.go))
                {
                    yield return g;
                }
            }
        }

        internal static IEnumerable<GameObject> AllActive()
        {
            return roots.ToArray().SelectMany(Tree).Where(g => g.activeInHierarchy).ToArray();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is Component c && !(c is Transform))
            {
                c.go.components.Remove(c);
                Kill(c);
                return;
            }
            GameObject go = obj as GameObject ?? ((Component)obj).go;
            Transform parent = go.transform.parent;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
            roots.Remove(go);
            foreach (GameObject g in Tree(go).ToArray())
            {
                g.destroyed = true;
                foreach (Component comp in g.components)
                {
                    Kill(comp);
                }
            }
        }

        private static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b && b.awoken)
            {
                Safely(b.onDestroy);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            if (calls != null)
            {
                calls();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 pressPosition { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
