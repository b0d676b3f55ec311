// Stand-in for UnityEngine.GameObject, Component and Transform: the scene graph, components looked up by class
// or interface, activation (Awake/OnEnable/OnDisable through MonoBehaviour), SendMessage, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        // Root objects of the loaded scenes (assets loaded from prefabs are not in a scene).
        static readonly List<GameObject> roots = new List<GameObject>();

        internal readonly Transform m_transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool m_active = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            components.Add(m_transform);
            if (!asset) roots.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted and CompareTag only compares text, while Unity throws when a tag
        /// that is not defined is set and logs an error when one is compared.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return m_active && !isAsset && !isDestroyed && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy) ActivationChanged(!was);
        }

        // Sends Awake/OnEnable (becoming active) or OnDisable (becoming inactive) through the subtree.
        internal void ActivationChanged(bool active)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.isDestroyed) continue;
                if (active) { if (activeInHierarchy) mb.Activated(); }
                else mb.Deactivated();
            }
            foreach (Transform child in m_transform.children.ToArray())
                if (child.m_gameObject.m_active && child.m_parent == m_transform) child.m_gameObject.ActivationChanged(active);
        }

        // The scene roots, the objects in all loaded scenes, and the components of one object (engine use).
        internal static List<GameObject> SceneRoots()
        {
            roots.RemoveAll(g => g.isDestroyed);
            return new List<GameObject>(roots);
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject root in SceneRoots())
                foreach (GameObject go in root.Subtree()) yield return go;
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in m_transform.children.ToArray())
                foreach (GameObject go in child.m_gameObject.Subtree()) yield return go;
        }

        internal List<Component> AllComponents() { return new List<Component>(components); }

        internal bool HasComponentNamed(string typeName)
        {
            foreach (Component c in components) if (c.GetType().Name == typeName) return true;
            return false;
        }

        internal static void SetRoot(GameObject go, bool isRoot)
        {
            roots.Remove(go);
            if (isRoot && !go.isAsset) roots.Add(go);
        }

        // Find: a path with '/' from a scene root (the first part names the root), else the first active object
        // of that name, breadth first over the scene roots. Only active objects are found.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            List<GameObject> all = SceneRoots();
            if (name.IndexOf('/') >= 0)
            {
                string p = name.TrimStart('/');
                int slash = p.IndexOf('/');
                string first = slash < 0 ? p : p.Substring(0, slash);
                foreach (GameObject root in all)
                {
                    if (!root.activeInHierarchy || root.name != first) continue;
                    if (slash < 0) return root;
                    Transform t = root.m_transform.Find(p.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            var queue = new Queue<Transform>();
            foreach (GameObject root in all) if (root.activeInHierarchy) queue.Enqueue(root.m_transform);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t.name == name) return t.gameObject;
                foreach (Transform c in t.children) if (c.m_gameObject.m_active) queue.Enqueue(c);
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            Component c = CreateComponent(type);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activated();
            return c;
        }

        // Creates and attaches a component without sending messages (prefab loading and Instantiate).
        internal Component CreateComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (!c.isDestroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                T own = GetComponent<T>();
                if (own != null) return own;
            }
            foreach (Transform child in m_transform.children)
            {
                T found = child.m_gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (GameObject go in Subtree())
                if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.m_gameObject.activeInHierarchy) continue;
                T found = t.m_gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>
        /// Messages reach every live script of the object even when the object is inactive, unlike
        /// Unity, which sends no messages to inactive objects.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.isDestroyed) received |= Messages.Send(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject?.m_transform; } }

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
        }

        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            GameObject go = m_gameObject;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_parent != null) m_parent.children.Remove(this);
            m_parent = p;
            if (p != null)
            {
                p.children.Add(this);
                GameObject.SetRoot(go, false);
                // A prefab asset parented under a scene object joins the scene here, with its
                // whole subtree, whereas Unity refuses to set the parent of a transform in a
                // Prefab Asset.
                if (go.isAsset && !p.m_gameObject.isAsset) foreach (GameObject g in go.Subtree()) g.isAsset = false;
            }
            else GameObject.SetRoot(go, true);
            if (worldPositionStays)
            {
                position = pos;
                localRotation = p == null ? rot : Quaternion.Inverse(p.rotation) * rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (was != go.activeInHierarchy) go.ActivationChanged(!was);
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Iterates a copy of the children, so reparenting during a foreach skips none, unlike
        /// Unity's enumerator, which reads the live children by index as it goes.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // Find("a/b/c"): a path of child names below this transform; inactive children are found too.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        /// <summary>
        /// This is internal here, so game code cannot read it, unlike Unity's public lossyScale.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        /// <summary>
        /// TransformPoint and InverseTransformPoint are internal here, unlike Unity, where both are
        /// public.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
    }

    // Unity messages found by name on a script's class (public or not, also on base classes), cached per type.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo[] Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                            && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                            list.Add(m);
                found = list.ToArray();
                cache[(type, name)] = found;
                return found;
            }
        }

        // Calls the message; a method with one parameter gets the value. Returns whether the script has it.
        // An exception is logged, as Unity does, and does not stop the caller.
        internal static bool Send(MonoBehaviour mb, string name, object value = null)
        {
            MethodInfo[] ms = Find(mb.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == (value != null ? 1 : 0)) ?? ms[0];
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine && !mb.isDestroyed) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }
    }
}
