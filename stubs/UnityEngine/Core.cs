// Stand-in for the Unity engine core: objects, components, transforms, coroutine handles, time,
// input, application and log. A plain re-implementation that runs the game's scripts without Unity;
// the frame loop and the scene live in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool isDestroyed;
        private string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.isDestroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name;

        /// <summary>Copies an asset (ScriptableObject, clip); GameObjects are cloned by the Host.</summary>
        internal virtual Object CopyAsset() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original);

        public static void Destroy(Object obj) => Host.Destroy(obj);

        /// <summary>One scene per run here, so there is nothing to keep across loads.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object FindObjectOfType(Type type) => Host.FindObjectOfType(type);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            Host.Register(this);
        }

        /// <summary>Every transform is a RectTransform here, so UI and 3D objects share one type.</summary>
        public Transform transform { get; }
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => !isDestroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            Host.HierarchyChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.isDestroyed)
                    return t;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Host.ComponentAdded(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                Host.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Host.StopCoroutines(this);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only Awake is sent to the new instance, while Unity also calls OnEnable on a freshly
        /// created ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var so = new T();
            Host.SendMessage(so, "Awake");
            return so;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Translation only: a parent's rotation and scale do not move its children here.</summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform)
                return;
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                position = world;
            Host.HierarchyChanged(gameObject, was);
        }

        public void SetAsFirstSibling()
        {
            if (parentTransform == null)
                return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            if (parentTransform == null)
                return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        /// <summary>
        /// Adds the point to the world position with no rotation or scale, unlike Unity's
        /// TransformPoint: at position (1,0,0) the point (2,0,0) gives (3,0,0) even when localScale
        /// is 2.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + point;

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // The x and y of localPosition are read and written directly and z is kept; Unity
            // measures anchoredPosition from the anchors and pivot instead.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get; set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: its owner, its iterator and when it may go on.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool done;
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 s every frame, where Unity gives the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static bool mouseDown;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can be down, and only in the frame Host pressed it, since Host.Frame
        /// clears mouseDown at its end.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public static class Application
    {
        /// <summary>
        /// Host never reads this value: frames advance only when Host.Frame is called.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        /// <summary>The folder named by PERSISTENT_DATA_PATH, else the system temp folder's
        /// game-save/data (saves then sit in game-save/ with "data" in front of each file name).</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-save", "data");
                string folder = System.IO.Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folder))
                    System.IO.Directory.CreateDirectory(folder);
                return path;
            }
        }
    }

    /// <summary>The log goes to standard error, so the console's screen on standard output stays readable.</summary>
    public static class Debug
    {
        public static readonly List<string> Lines = new List<string>();

        public static void Log(object message) => Write(message?.ToString());
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args));
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception exception) => Write("Exception: " + exception);

        private static void Write(string line)
        {
            Lines.Add(line);
            if (Lines.Count > 5000)
                Lines.RemoveRange(0, 1000);
            Console.Error.WriteLine(line);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
    }
}
