// Stand-in for the Unity engine: Object (names, destroyed == null, Destroy, Instantiate, Find*),
// GameObject (components, active state, tags) and Component / Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object {
        static int lastId;
        internal readonly int id = ++lastId; // creation order
        internal bool destroyed;
        string objName = "";

        public string name {
            get { return this is Component c && c.go is not null ? c.go.name : objName; }
            set { if (this is Component c && c.go is not null) c.go.name = value; else objName = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return id; }

        public static bool operator ==(Object x, Object y) {
            if (x is null) return y is null || y.destroyed;
            if (y is null) return x.destroyed;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return o != null; }

        // At the end of the frame (or t seconds from now).
        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) {
            if (obj != null) Lifecycle.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) {
            if (obj != null) Lifecycle.DestroyNow(obj);
        }

        public static T Instantiate<T>(T original) where T : Object {
            return Cloner.Clone(original, null, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return Cloner.Clone(original, null, (position, rotation));
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            return Cloner.Clone(original, parent, null);
        }

        // Components (or GameObjects) of active scene objects, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.all) {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components) if (c is T t && !c.destroyed) found.Add(t);
            }
            return found.ToArray();
        }
        public static T FindObjectOfType<T>() where T : Object {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
    }

    public sealed class GameObject : Object {
        internal static readonly List<GameObject> all = new List<GameObject>(); // alive objects, creation order
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name) {
            this.name = name;
            tag = "Untagged";
            all.Add(this);
            components.Add(new Transform { go = this });
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, and CompareTag just compares strings.
        /// Unity instead throws when a tag that is not defined in the project is set, and logs an
        /// error when CompareTag is given one.
        /// </summary>
        public string tag { get; set; }
        /// <summary>
        /// Any int is stored as the layer here. Unity logs an error for a value outside 0 to 31 and
        /// does not keep it.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => active;
        public bool activeInHierarchy {
            get {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.active) return false;
                return true;
            }
        }

        public void SetActive(bool value) {
            if (active == value || destroyed) return;
            active = value;
            Lifecycle.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Lifecycle.Refresh(c);
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public T[] GetComponents<T>() {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        // Depth first, this object included; active objects only.
        public T[] GetComponentsInChildren<T>() {
            List<T> list = new List<T>();
            Collect(transform, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list) {
            if (!t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children) Collect(child, list);
        }

        // Calls the named method on every MonoBehaviour of this object (disabled ones too; none when inactive).
        public void SendMessage(string methodName, object value, SendMessageOptions options) {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) received |= Lifecycle.Call(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object {
        internal GameObject go;
        internal bool awoken, onNow, started; // Awake called; OnEnable in effect; Start called

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get { return go.tag; } }
        public bool CompareTag(string t) { return go.tag == t; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

        // Engine components' own start-up, when the object is first active (as Awake is for scripts).
        internal virtual void EngineAwake() { }
    }

    public class Behaviour : Component {
        internal bool isEnabled = true;

        public bool enabled {
            get { return isEnabled; }
            set {
                if (isEnabled == value) return;
                isEnabled = value;
                Lifecycle.Refresh(this);
            }
        }
    }
}
