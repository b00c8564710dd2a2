// Stand-in for the Unity engine's player loop and scene: loads a scene built in code, runs the
// scripts' lifecycle by reflection (Awake, OnEnable, Start, Update, OnApplicationPause), coroutines,
// animations and destruction frame by frame, clones GameObjects for Instantiate and delivers
// touches to the pointer handlers. The start (play/) and the tests drive it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static Action pendingInput;

        /// <summary>True while the scene is being built: nothing awakes until it is whole.</summary>
        public static bool Loading { get; private set; }
        public static bool Paused { get; private set; }

        /// <summary>Exceptions the scripts threw; the host logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Root objects of the scene, in the order they were made.</summary>
        public static List<GameObject> Roots => objects.Where(o => !o.isDestroyed && o.transform.parent == null).ToList();

        /// <summary>Components on objects active in the hierarchy, roots in the order they were made,
        /// parents before children.</summary>
        public static List<T> ActiveComponents<T>() where T : Component
        {
            var found = new List<T>();
            foreach (GameObject root in Roots)
                CollectActive(root, found);
            return found;
        }

        private static void CollectActive<T>(GameObject go, List<T> found) where T : Component
        {
            if (!go.active || go.isDestroyed)
                return;
            foreach (Component c in go.components)
                if (c is T t && !c.isDestroyed)
                    found.Add(t);
            foreach (Transform child in go.transform.children)
                CollectActive(child.gameObject, found);
        }

        #region Scene

        /// <summary>Throws the old scene away, builds the new one, gives every serialized field left
        /// empty what Unity's loader would give it, then awakes every active object.</summary>
        public static void LoadScene(Action build)
        {
            UnloadScene();
            Loading = true;
            try
            {
                build();
                FillEmptyFields();
            }
            finally
            {
                Loading = false;
            }
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy)
                    Awaken(go);
        }

        /// <summary>
        /// Objects of the old scene are only marked destroyed, and neither OnDisable nor OnDestroy
        /// is sent to them, as Unity does when it unloads a scene.
        /// </summary>
        public static void UnloadScene()
        {
            foreach (GameObject go in objects)
            {
                go.isDestroyed = true;
                foreach (Component c in go.components)
                    c.isDestroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Exceptions.Clear();
            pendingInput = null;
            Input.mouseDown = false;
            Paused = false;
            Time.frameCount = 0;
            Time.time = 0f;
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c) && !c.isDestroyed)
                            return c;
            return null;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized || f.Name.StartsWith("<"))
                return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.IsInterface)
                return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute), false);
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                    if (IsSerialized(f))
                        yield return f;
        }

        private static void FillEmptyFields()
        {
            for (int i = 0; i < objects.Count; i++)
                foreach (Component c in objects[i].components.ToList())
                    if (c is MonoBehaviour mb)
                        foreach (FieldInfo f in SerializedFields(mb.GetType()))
                            if (f.GetValue(mb) == null)
                                f.SetValue(mb, Blank(f.FieldType, mb.gameObject.name + "." + f.Name, mb.transform));
        }

        /// <summary>What the loader leaves in an empty field: "" for a string, an empty list or curve,
        /// a blank asset, or a blank child object named Owner.field for a GameObject or component.</summary>
        private static object Blank(Type type, string label, Transform owner)
        {
            if (type == typeof(string))
                return "";
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (type == typeof(AnimationCurve))
                return new AnimationCurve();
            if (type.IsAbstract)
                return null;
            // Unity leaves an unassigned object or component reference null; here a new child
            // GameObject named Owner.field is made under the owner instead, with the component
            // added to it, so the script gets a live object.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var child = new GameObject(label);
                child.transform.SetParent(owner, false);
                if (type == typeof(GameObject))
                    return child;
                return typeof(Transform).IsAssignableFrom(type) ? child.transform : child.AddComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = label;
                if (asset is ScriptableObject)
                    SendMessage(asset, "Awake");
                return asset;
            }
            return null;
        }

        #endregion

        #region Lifecycle

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
                found = t.GetMethod(name, AnyInstance);
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the named method (private too) if the object has one; an exception is
        /// logged and kept, and play goes on.</summary>
        internal static void SendMessage(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
                return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
        }

        internal static void SendMessageToObject(GameObject go, string name)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour && !c.isDestroyed)
                    SendMessage(c, name);
        }

        private static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        private static void Awaken(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.isDestroyed)
                    continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    SendMessage(mb, "Awake");
                }
                if (mb.enabled && go.activeInHierarchy)
                    SendMessage(mb, "OnEnable");
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (Loading || go.activeInHierarchy == wasActive)
                return;
            if (wasActive)
                Deactivate(go);
            else
                Activate(go);
        }

        private static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            Awaken(go);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active)
                    Activate(child.gameObject);
        }

        /// <summary>Coroutines stop when their object leaves the hierarchy's active part.</summary>
        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb.awoken && mb.enabled)
                        SendMessage(mb, "OnDisable");
                }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active)
                    Deactivate(child.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            // Awaken goes over every behaviour on the object, so those already enabled get
            // OnEnable again; Unity calls Awake and OnEnable only on the added component.
            if (!Loading && c is MonoBehaviour && c.gameObject.activeInHierarchy)
                Awaken(c.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (Loading || !(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy)
                return;
            if (!b.enabled)
            {
                SendMessage(mb, "OnDisable");
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                SendMessage(mb, "Awake");
            }
            SendMessage(mb, "OnEnable");
        }

        #endregion

        #region Instantiate and Destroy

        internal static Object Clone(Object original)
        {
            if (original is GameObject go)
                return CloneGameObject(go);
            if (original is Component component)
            {
                GameObject clone = CloneGameObject(component.gameObject);
                return clone.components[component.gameObject.components.IndexOf(component)];
            }
            Object copy = original.CopyAsset();
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject)
                SendMessage(copy, "Awake");
            return copy;
        }

        /// <summary>The clone's components get the original's serialized fields; references into the
        /// original's hierarchy point to the clone's counterparts. It awakes at once if active.</summary>
        private static GameObject CloneGameObject(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            bool wasLoading = Loading;
            Loading = true;
            GameObject root = CloneTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component source && !(source is Transform))
                    CopyComponent(source, (Component)pair.Value, map);
            Loading = wasLoading;
            root.name = original.name + "(Clone)";
            if (!Loading)
                Activate(root);
            return root;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { layer = source.layer };
            clone.active = source.active;
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localEulerAngles = source.transform.localEulerAngles;
            clone.transform.localScale = source.transform.localScale;
            ((RectTransform)clone.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.parentTransform = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        /// <summary>Engine components copy all their state; the game's own copy serialized fields only.</summary>
        private static void CopyComponent(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b)
                ((Behaviour)copy).enabled = b.enabled;
            if (source is Animation anim)
            {
                ((Animation)copy).CopyStatesFrom(anim);
                return;
            }
            bool engine = source.GetType().Namespace?.StartsWith("UnityEngine") == true;
            for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                    if (engine ? !f.IsLiteral && !f.IsInitOnly : IsSerialized(f))
                        f.SetValue(copy, Remap(f.GetValue(source), map));
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object counterpart) ? counterpart : o;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        newList.Add(Remap(item, map));
                    return newList;
                // Any other reference, such as an instance of a plain serializable class, stays
                // shared with the original, whereas Unity's Instantiate gives the clone its own
                // copy.
                default:
                    return value;
            }
        }

        /// <summary>Objects go at the end of the frame; assets at once.</summary>
        internal static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject || obj is Component)
                toDestroy.Add(obj);
            else
                obj.isDestroyed = true;
        }

        /// <summary>
        /// Neither OnDisable nor OnDestroy is sent here, unlike Unity, which calls them on
        /// destroyed behaviours.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed)
                return;
            if (obj is GameObject go)
            {
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.isDestroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb)
                    StopCoroutines(mb);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
            foreach (Component c in go.components)
            {
                c.isDestroyed = true;
                if (c is MonoBehaviour mb)
                    StopCoroutines(mb);
            }
            go.isDestroyed = true;
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, owner))
                    co.done = true;
        }

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds waits scaled time.</summary>
        private static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            co.resumeFrame = Time.frameCount + 1;
            // The 0.0001 s margin keeps a wait that ends on a frame boundary from slipping a frame
            // through float rounding: WaitForSeconds(0.5) yielded at time 1.0 gives 1.4999, so the
            // routine goes on in frame 90, where time is 1.5. Any other yielded value, a Coroutine
            // included, waits just one frame, while Unity waits for a yielded coroutine to finish.
            co.resumeTime = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds - 0.0001f : 0f;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done)
                    continue;
                if (co.owner.isDestroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (Time.frameCount >= co.resumeFrame && Time.time >= co.resumeTime)
                    Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        #endregion

        #region Frames

        private static List<MonoBehaviour> ActiveBehaviours() => ActiveComponents<MonoBehaviour>();

        /// <summary>One frame of 1/60 s: input, Starts, Updates, coroutines, animations, destruction.
        /// Nothing runs while the app is paused.</summary>
        public static void Frame()
        {
            if (Paused)
                return;
            Time.frameCount++;
            // Game time comes from the frame count alone, e.g. frame 90 gives 1.5 s however long
            // the frame really took, unlike Unity's measured clock.
            Time.time = Time.frameCount / 60f;
            Action input = pendingInput;
            pendingInput = null;
            input?.Invoke();

            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled && !mb.isDestroyed)
                {
                    mb.started = true;
                    SendMessage(mb, "Start");
                }
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.started && mb.isActiveAndEnabled && !mb.isDestroyed)
                    SendMessage(mb, "Update");
            RunCoroutines();
            foreach (Animation anim in ActiveComponents<Animation>())
                if (anim.enabled && !anim.isDestroyed)
                    anim.Advance(Time.deltaTime);

            foreach (Object obj in toDestroy.ToList())
                DestroyNow(obj);
            toDestroy.Clear();
            objects.RemoveAll(o => o.isDestroyed);
            Input.mouseDown = false;
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        public static void RunSeconds(float seconds) => RunFrames(Mathf.RoundToInt(seconds * 60f));

        /// <summary>The app goes to the background: every behaviour hears OnApplicationPause(true).</summary>
        public static void Pause()
        {
            if (Paused)
                return;
            foreach (MonoBehaviour mb in ActiveBehaviours())
                SendMessage(mb, "OnApplicationPause", true);
            Paused = true;
        }

        public static void Resume()
        {
            if (!Paused)
                return;
            Paused = false;
            foreach (MonoBehaviour mb in ActiveBehaviours())
                SendMessage(mb, "OnApplicationPause", false);
        }

        #endregion

        #region Touch

        /// <summary>Active in the hierarchy and not under a disabled GraphicRaycaster.</summary>
        public static bool CanReceivePointer(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
                return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var raycaster = t.gameObject.GetComponent<UI.GraphicRaycaster>();
                if (raycaster != null && !raycaster.enabled)
                    return false;
            }
            return true;
        }

        /// <summary>A tap on the target in one frame: enter, click, exit, as Unity's input module does.</summary>
        public static void Tap(GameObject target)
        {
            // All three events fire inside one Frame call, ahead of that frame's Starts and
            // Updates; Unity spreads a press and its release over separate frames.
            pendingInput = () =>
            {
                Press(target.transform.position);
                if (!CanReceivePointer(target))
                    return;
                var data = new PointerEventData();
                ToChain<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
                ToFirst<IPointerClickHandler>(target, h => h.OnPointerClick(data));
                ToChain<IPointerExitHandler>(target, h => h.OnPointerExit(data));
            };
            Frame();
        }

        /// <summary>A drag from one object to another in one frame: enter A, drag A, exit A, enter B,
        /// drag A, end-drag A, exit B.</summary>
        public static void Drag(GameObject from, GameObject to)
        {
            pendingInput = () =>
            {
                Press(from.transform.position);
                if (!CanReceivePointer(from))
                    return;
                // Unity's PointerEventData also carries position, delta and the pressed object;
                // this one has only the dragging flag.
                var data = new PointerEventData { dragging = true };
                ToChain<IPointerEnterHandler>(from, h => h.OnPointerEnter(data));
                ToFirst<IDragHandler>(from, h => h.OnDrag(data));
                ToChain<IPointerExitHandler>(from, h => h.OnPointerExit(data));
                bool reached = CanReceivePointer(to);
                Input.mousePosition = to.transform.position;
                if (reached)
                    ToChain<IPointerEnterHandler>(to, h => h.OnPointerEnter(data));
                ToFirst<IDragHandler>(from, h => h.OnDrag(data));
                ToFirst<IEndDragHandler>(from, h => h.OnEndDrag(data));
                if (reached)
                    ToChain<IPointerExitHandler>(to, h => h.OnPointerExit(data));
            };
            Frame();
        }

        /// <summary>A touch of the screen at a point, with no UI object under it.</summary>
        public static void Touch(Vector3 screenPosition)
        {
            pendingInput = () => Press(screenPosition);
            Frame();
        }

        private static void Press(Vector3 position)
        {
            Input.mouseDown = true;
            Input.mousePosition = position;
        }

        private static void Invoke<T>(GameObject go, Action<T> call)
        {
            foreach (Component c in go.components.ToList())
                if (c is T handler && !c.isDestroyed && (!(c is Behaviour b) || b.enabled))
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
        }

        /// <summary>
        /// A disabled handler still counts here, so ToFirst stops at its object, Invoke then skips
        /// it, and no object gets the event; Unity's event system passes over disabled behaviours
        /// and goes on up the parent chain.
        /// </summary>
        private static bool Handles<T>(GameObject go) => go.components.Any(c => c is T && !c.isDestroyed);

        /// <summary>The nearest object up the parent chain that handles the event gets it.</summary>
        private static void ToFirst<T>(GameObject go, Action<T> call)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (Handles<T>(t.gameObject))
                {
                    Invoke(t.gameObject, call);
                    return;
                }
        }

        /// <summary>Enter and exit go to the object and every parent that handles them.</summary>
        private static void ToChain<T>(GameObject go, Action<T> call)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                Invoke(t.gameObject, call);
        }

        #endregion
    }
}
