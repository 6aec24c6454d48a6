// Stand-in for the Unity engine's object model: objects, components, behaviours, the hierarchy and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        static readonly List<KeyValuePair<Object, float>> pending = new List<KeyValuePair<Object, float>>();
        readonly int id = ++nextId;
        internal bool destroyed;

        public string name { get; set; }

        public int GetInstanceID() { return id; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return id; }

        /// <summary>Clones the object's whole tree with the serialized fields of its components;
        /// references inside the tree point at the clones.</summary>
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject clone = CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            if (clone.activeInHierarchy) clone.Propagate(true);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { active = source.activeSelf, layer = source.layer };
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Namespace == "UnityEngine";
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object obj) return map.TryGetValue(obj, out mapped) ? mapped : obj;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>Carried out at the end of the frame in which the delay has passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            pending.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyPending()
        {
            foreach (var entry in pending.ToArray())
            {
                if (entry.Value > Time.time) continue;
                pending.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.Propagate(false);
                go.transform.SetParent(null, false);
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enabled && c.awoken && c.gameObject.activeInHierarchy) c.SendUnityMessage("OnDisable");
                if (c.awoken) c.SendUnityMessage("OnDestroy");
                // A Transform is removed here like any other component, unlike Unity, which
                // refuses to destroy a Transform and logs an error.
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }
    }

    public class Component : Object
    {
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>Calls the method of that name, public or private, as Unity calls its messages.</summary>
        internal void SendUnityMessage(string methodName, object value = null)
        {
            string key = GetType().FullName + "." + methodName;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = GetType(); method == null && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == methodName && m.GetParameters().Length <= 1) method = m;
                    }
                }
                methods[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        [NonSerialized] internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) SendUnityMessage(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }

        /// <summary>
        /// This is internal in the stub, while Unity exposes activeInHierarchy as a public
        /// property.
        /// </summary>
        internal bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        /// <summary>Awake (once) and OnEnable, or OnDisable, on this object and its active children.</summary>
        internal void Propagate(bool nowActive)
        {
            foreach (Component c in components.ToArray())
            {
                if (nowActive && !c.awoken)
                {
                    c.awoken = true;
                    c.SendUnityMessage("Awake");
                }
                if (c is Behaviour b && b.enabled && c.awoken && !c.destroyed) c.SendUnityMessage(nowActive ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.active) child.gameObject.Propagate(nowActive);
            }
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in components.ToArray())
            {
                if (c.awoken) c.SendUnityMessage("OnDestroy");
                c.destroyed = true;
            }
            destroyed = true;
            all.Remove(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent<Component>(required.type) == null) AddComponent(required.type);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                component.awoken = true;
                component.SendUnityMessage("Awake");
                if (component is Behaviour b && b.enabled) component.SendUnityMessage("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponent<T>(typeof(T));
        }

        T GetComponent<T>(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c)) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
            {
                if (c is T t) found.Add(t);
            }
            foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>Calls the method of that name on each component of an active object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // If no component has the method, this stub reports nothing, whereas Unity's
            // SendMessage logs an error by default because it requires a receiver.
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray()) c.SendUnityMessage(methodName, value);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localSc = Vector3.one;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localSc; } set { localSc = value; } }
        /// <summary>
        /// This is read-only here, while Unity's localEulerAngles can also be set.
        /// </summary>
        public Vector3 localEulerAngles { get { return localRot.EulerAngles(); } }

        Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localSc;
                Vector3 s = parentTransform.lossyScale;
                return new Vector3(s.x * localSc.x, s.y * localSc.y, s.z * localSc.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPos;
                Vector3 s = parentTransform.lossyScale;
                return parentTransform.position + parentTransform.rotation.Rotate(new Vector3(s.x * localPos.x, s.y * localPos.y, s.z * localPos.z));
            }
            set
            {
                if (parentTransform == null)
                {
                    localPos = value;
                    return;
                }
                Vector3 p = parentTransform.position, s = parentTransform.lossyScale;
                Vector3 v = Quaternion.Inverse(parentTransform.rotation).Rotate(new Vector3(value.x - p.x, value.y - p.y, value.z - p.z));
                localPos = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>As in Unity, the object keeps its place in the world when its parent changes.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                bool was = gameObject.activeInHierarchy;
                SetParent(value, true);
                if (was != gameObject.activeInHierarchy) gameObject.Propagate(!was);
            }
        }

        /// <summary>
        /// This sends no Awake, OnEnable or OnDisable when the move changes whether the object is
        /// active, unlike Unity's public SetParent; only the parent setter does that here.
        /// </summary>
        internal void SetParent(Transform value, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 s = value == null ? Vector3.one : value.lossyScale;
            localSc = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    /// <summary>Stand-in only: the host (the example, the tests) runs the frames.</summary>
    public static class Host
    {
        /// <summary>Advances Time, calls Start before the first Update and Update on every active,
        /// enabled behaviour, then carries out the Destroys that are due.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Start and Update alternate for each behaviour here, whereas Unity runs every pending
            // Start of a frame before any Update.
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b == null || !Runs(b)) continue;
                    if (!b.started)
                    {
                        b.started = true;
                        b.SendUnityMessage("Start");
                    }
                    if (Runs(b)) b.SendUnityMessage("Update");
                }
            }
            Object.DestroyPending();
        }

        static bool Runs(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;
        }
    }
}
