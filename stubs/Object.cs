// Stand-in for the Unity engine: objects, components, the behaviour messages and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool Alive { get { return !destroyed; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.Alive; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && !Alive); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>The object goes at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !Engine.toDestroy.Contains(obj)) Engine.toDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = Engine.Copy(AsGameObject(original), null);
            copy.transform.position = AsGameObject(original).transform.position;
            copy.transform.rotation = AsGameObject(original).transform.rotation;
            return Engine.Finish<T>(copy, original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Finish<T>(Engine.Copy(AsGameObject(original), parent), original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Copy(AsGameObject(original), null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return Engine.Finish<T>(copy, original);
        }

        static GameObject AsGameObject(Object o)
        {
            if (o is Component) return ((Component)o).gameObject;
            if (o is GameObject) return (GameObject)o;
            throw new ArgumentException("The Object you want to instantiate is null or not a GameObject.");
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        readonly Transform transform_;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform_ = new Transform();
            transform_.go = this;
            components.Add(transform_);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return transform_; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) { return tag == t; }
        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy { get { return Alive && activeSelf_ && (transform_.parent == null || transform_.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (!was && activeInHierarchy) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour && activeInHierarchy) Engine.AwakeTree(this);
            return c;
        }

        public T GetComponent<T>() { return transform.GetComponent<T>(); }
        public T[] GetComponents<T>() { return transform.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

        /// <summary>Calls the named method on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script defines is skipped silently in this stub, unlike Unity,
            // whose default SendMessage logs an error that the message has no receiver.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, methodName, value == null ? new object[0] : new[] { value });
        }

        public static GameObject Find(string name)
        {
            // Only whole names match here, unlike Unity, where a name containing slashes is read
            // as a path through the hierarchy.
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }
        internal override bool Alive { get { return !destroyed && go != null && !go.destroyed; } }

        /// <summary>Stand-in components are copied whole; scripts override this in Engine.Copy.</summary>
        internal virtual Component CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.go = owner;
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in go.components) if (c is T) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>() { return go.components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children) Collect(child, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, due = Time.timeDouble + time, action = () => Engine.Call(this, methodName) });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            // On an inactive object the routine is silently not run in this stub, unlike Unity,
            // which logs an error that the coroutine couldn't be started.
            Engine.Step(c);
            return c;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
    }

    public class WaitForEndOfFrame { }

    public class Transform : Component
    {
        Transform parent_;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parent_; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parent_ != null) parent_.children.Remove(this);
            parent_ = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.position + parent_.rotation * localPosition; }
            set { localPosition = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * (value - parent_.position); }
        }

        public Quaternion rotation
        {
            get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
            set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * point; }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
    }

    /// <summary>
    /// Host controls, not Unity API: runs frames, resets the world and calls the scripts' messages.
    /// </summary>
    public static class Engine
    {
        internal class Invocation
        {
            public Object owner;
            public string name;
            public double due;
            public Action action;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Coroutine> endOfFrame = new List<Coroutine>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static bool building;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static int frameCount { get; private set; }

        /// <summary>Every live object in creation order (children included).</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o.Alive).ToList(); } }

        /// <summary>Back to an empty world at time zero, with no input held.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear(); invokes.Clear(); routines.Clear(); endOfFrame.Clear(); toDestroy.Clear();
            building = false;
            frameCount = 0;
            Time.timeScale = 1;
            Time.timeDouble = 0;
            Input.Clear();
            Physics.contacts.Clear();
            SceneManager.Clear();
            Screen.fullScreen = true;
            Screen.ApplyMode();
            QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);
            Application.quitRequested = false;
        }

        /// <summary>Runs one frame of 0.02 s scaled time.</summary>
        public static void Frame()
        {
            frameCount++;
            SceneManager.ActivateDue();
            Time.timeDouble += Time.deltaTime;

            foreach (MonoBehaviour b in Behaviours())
                if (!b.started)
                {
                    b.started = true;
                    object result = Call(b, "Start");
                    if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
                }

            if (Time.timeScale > 0)
            {
                // FixedUpdate runs once per frame whenever time is running, unlike Unity, which
                // runs it as many times, possibly none, as its fixed timestep fits into the
                // elapsed time.
                foreach (MonoBehaviour b in Behaviours()) Call(b, "FixedUpdate");
                Physics.Step();
            }

            foreach (MonoBehaviour b in Behaviours()) Call(b, "Update");

            foreach (Invocation i in invokes.Where(i => i.due <= Time.timeDouble + 1e-9).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Remove(i)) continue;
                if (i.owner) i.action();
            }
            foreach (Coroutine c in routines.Where(c => c.resumeFrame <= frameCount).ToList())
            {
                routines.Remove(c);
                Step(c);
            }

            foreach (MonoBehaviour b in Behaviours()) Call(b, "LateUpdate");

            List<Coroutine> ending = endOfFrame.ToList();
            endOfFrame.Clear();
            foreach (Coroutine c in ending) Step(c);

            DestroyDue();
            Screen.ApplyMode();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && b.Alive).ToList();
        }

        internal static void Step(Coroutine c)
        {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) return;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); return; }
            if (!more) return;
            // Every yielded value other than WaitForEndOfFrame, a nested IEnumerator or Coroutine
            // included, waits exactly one frame here, unlike Unity, which waits for a yielded
            // coroutine to finish.
            if (c.routine.Current is WaitForEndOfFrame) endOfFrame.Add(c);
            else { c.resumeFrame = frameCount + 1; routines.Add(c); }
        }

        internal static void DestroyDue()
        {
            List<Object> due = toDestroy.ToList();
            toDestroy.Clear();
            foreach (Object o in due)
            {
                if (o is GameObject) DestroyTree(((GameObject)o).transform);
                else if (o is Component)
                {
                    // A Transform is removed and marked destroyed like any other component here,
                    // unlike Unity, which refuses to destroy a Transform and logs an error.
                    o.destroyed = true;
                    ((Component)o).gameObject.components.Remove((Component)o);
                }
                else o.destroyed = true;
            }
        }

        static void DestroyTree(Transform t)
        {
            if (t.parent != null && !t.parent.gameObject.destroyed) t.parent.children.Remove(t);
            foreach (Transform child in t.children.ToList()) DestroyTree(child);
            t.gameObject.destroyed = true;
            objects.Remove(t.gameObject);
        }

        /// <summary>Runs Awake on each script of the tree that is active and not yet awake.</summary>
        internal static void AwakeTree(GameObject root)
        {
            if (building || !root.activeInHierarchy) return;
            foreach (Component c in root.components.ToList())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.awoken && b.Alive && root.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (Transform child in root.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        /// <summary>Builds a scene with Awake held back until all of it exists.</summary>
        internal static void Build(Action build)
        {
            int first = objects.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject o in objects.Skip(first).Where(o => o.transform.parent == null).ToList()) AwakeTree(o);
        }

        /// <summary>Calls a message by name on the script's type or its base types, any visibility.</summary>
        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null && args.Length > 0) { m = Find(target.GetType(), name, 0); args = new object[0]; }
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            for (int i = 0; i < args.Length; i++)
                if (ps[i].ParameterType.IsEnum && args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]))
                    args[i] = args[i] is string ? Enum.Parse(ps[i].ParameterType, (string)args[i]) : Enum.ToObject(ps[i].ParameterType, Convert.ToInt32(args[i]));
                else if (args[i] is string && ps[i].ParameterType != typeof(string) && ps[i].ParameterType != typeof(object))
                    args[i] = Convert.ChangeType(args[i], ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argCount);
            methods[key] = found;
            return found;
        }

        /// <summary>Copies a GameObject and its children; references inside the copied tree point at the copies.</summary>
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, parent, map);
            foreach (var pair in map.ToList())
                if (pair.Key is MonoBehaviour) CopyFields((MonoBehaviour)pair.Key, (MonoBehaviour)pair.Value, map);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            map[original] = copy;
            copy.tag = original.tag;
            copy.activeSelf_ = original.activeSelf_;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component clone = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType(), true) : c.CloneFor(copy);
                clone.go = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(MonoBehaviour from, MonoBehaviour to, Dictionary<Object, Object> map)
        {
            ((Behaviour)to).enabled = from.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public readonly fields pass this filter and are copied, unlike Unity, which
                    // does not serialize readonly fields.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    object value = f.GetValue(from);
                    if (value is Object) { Object mapped; if (map.TryGetValue((Object)value, out mapped)) value = mapped; }
                    else if (value is Array && typeof(Object).IsAssignableFrom(value.GetType().GetElementType()))
                    {
                        Array a = (Array)((Array)value).Clone();
                        for (int i = 0; i < a.Length; i++)
                        {
                            Object mapped;
                            if (a.GetValue(i) is Object && map.TryGetValue((Object)a.GetValue(i), out mapped)) a.SetValue(mapped, i);
                        }
                        value = a;
                    }
                    else if (value is Array) value = ((Array)value).Clone();
                    f.SetValue(to, value);
                }
        }

        internal static T Finish<T>(GameObject copy, T original) where T : Object
        {
            copy.name = copy.name + "(Clone)";
            // Only Awake runs for the copy; this stub sends no OnEnable on Instantiate,
            // AddComponent or SetActive and no OnDisable on deactivation, unlike Unity.
            AwakeTree(copy);
            // With several components of the original's type, the first one is returned rather
            // than the copy of the original itself, unlike Unity, which returns the copy of that
            // exact component.
            if (original is Component) return (T)(object)copy.components.First(c => c.GetType() == original.GetType());
            return (T)(object)copy;
        }
    }
}
