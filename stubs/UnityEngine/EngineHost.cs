// Stand-in for the Unity engine: the player loop. EngineHost (not Unity API) is how the host drives
// the stand-in: one Step() is one frame of 0.02 s. Also Time, and the lifecycle machinery (messages
// found by name, Awake/OnEnable/Start/OnDisable/OnDestroy, deferred Destroy).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime => EngineHost.FrameTime;
        public static float time => (float)Lifecycle.clock;
    }

    public static class EngineHost {
        internal const float FrameTime = 0.02f;

        // While true, components wait for the next Step to wake (Awake, OnEnable), as a Unity scene
        // sets every inspector value before its objects wake. Otherwise they wake at once, as in Unity.
        public static bool Loading { get; set; }

        // Raised by Reset, after every object is gone; static state elsewhere is cleared here.
        public static event Action Resetting;
        // Raised every frame right after the Updates, before LateUpdate.
        public static event Action FrameUpdate;

        public static void Reset() {
            foreach (GameObject go in GameObject.all) {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            GameObject.all.Clear();
            Scheduler.Clear();
            Lifecycle.toDestroy.Clear();
            Input.Clear();
            Lifecycle.clock = 0;
            Lifecycle.frame = 0;
            Loading = false;
            Resetting?.Invoke();
        }

        public static void Step() {
            if (Lifecycle.inFrame) throw new InvalidOperationException("EngineHost.Step called from inside a frame");
            Lifecycle.inFrame = true;
            try {
                Lifecycle.frame++;
                Lifecycle.clock += FrameTime;
                Input.BeginFrame();
                foreach (Component c in Lifecycle.ActiveComponents()) Lifecycle.Refresh(c); // pending Awake / OnEnable
                Lifecycle.RunStarts();
                Lifecycle.Broadcast("FixedUpdate");
                Lifecycle.Guard(() => Physics2D.Simulate(FrameTime));
                Input.SendMouseEvents();
                Lifecycle.Broadcast("Update");
                Scheduler.Tick();
                Scheduler.TickInvokes();
                if (FrameUpdate != null) foreach (Action a in FrameUpdate.GetInvocationList()) Lifecycle.Guard(a);
                Lifecycle.Broadcast("LateUpdate");
                Lifecycle.DestroyDue();
                Input.EndFrame();
            } finally {
                Lifecycle.inFrame = false;
            }
        }

        public static void SetKey(KeyCode key, bool held) { Input.pending.Add((key, held)); }
        public static void SetMouseButton(int button, bool held) { SetKey(KeyCode.Mouse0 + button, held); }
        public static void SetMouseWorld(Vector2 world) {
            Camera cam = Camera.main;
            Vector3 screen = cam != null ? cam.WorldToScreenPoint(world) : (Vector3)world;
            Input.mousePosition = new Vector3(screen.x, screen.y, 0);
        }

        public static List<GameObject> RootObjects() {
            return GameObject.all.FindAll(go => go.transform.parent == null);
        }

        // An object by name, inactive ones too (an active match first); "A/B/C" is a path from a root.
        public static GameObject Find(string nameOrPath) {
            return Lifecycle.Find(nameOrPath.Contains("/") && !nameOrPath.StartsWith("/") ? "/" + nameOrPath : nameOrPath);
        }
    }

    internal static class Lifecycle {
        internal static double clock;
        internal static int frame;
        internal static bool inFrame;
        // Game time has come to t (float delays against the double clock, well under a frame).
        internal static bool Reached(double t) { return clock >= t - 1e-5; }
        internal static readonly List<(Object obj, double due)> toDestroy = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // The most derived method of that name (any access) taking no argument, or one if an argument is given.
        internal static MethodInfo Method(Type type, string name, bool withArg) {
            var key = (type, name, withArg);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                MethodInfo zero = null, one = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0) zero = m; else if (n == 1) one = m;
                }
                found = withArg ? one ?? zero : zero;
            }
            return methods[key] = found;
        }

        // Calls a message on one script; false when it has no such method.
        internal static bool Call(MonoBehaviour mb, string name, object arg = null) {
            MethodInfo m = Method(mb.GetType(), name, arg != null);
            if (m == null) return false;
            try {
                ParameterInfo[] ps = m.GetParameters();
                object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, ps.Length == 1 ? new[] { arg } : null, null);
                if (result is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
            } catch (Exception e) {
                LogException(e);
            }
            return true;
        }

        internal static void Guard(Action a) {
            try { a(); } catch (Exception e) { LogException(e); }
        }

        // As Unity's console: the error goes on, the loop too.
        internal static void LogException(Exception e) {
            Console.Out.WriteLine(e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        // Awake once the object is first active (deferred to the next Step while loading),
        // then OnEnable / OnDisable whenever the component's on-state changes.
        internal static void Refresh(Component c) {
            if (c.destroyed || c.go == null) return;
            if (!c.awoken) {
                if (EngineHost.Loading || !c.go.activeInHierarchy) return;
                c.awoken = true;
                c.EngineAwake();
                if (c is MonoBehaviour script) Call(script, "Awake");
            }
            bool on = !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
            if (on == c.onNow) return;
            c.onNow = on;
            if (c is MonoBehaviour mb) Call(mb, on ? "OnEnable" : "OnDisable");
        }

        // After a change of active state or parent: wakes, enables or disables the tree's components;
        // an inactive object's coroutines stop.
        internal static void RefreshTree(GameObject root) {
            foreach (GameObject go in Tree(root)) {
                foreach (Component c in go.components.ToArray()) Refresh(c);
                if (!go.activeInHierarchy) Scheduler.Stop(co => co.owner.go == go);
            }
        }

        internal static List<GameObject> Tree(GameObject root) {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform t in list[i].transform.children) list.Add(t.gameObject);
            return list;
        }

        internal static List<Component> ActiveComponents() {
            var list = new List<Component>();
            foreach (GameObject go in GameObject.all)
                if (go.activeInHierarchy) list.AddRange(go.components);
            return list;
        }

        internal static void RunStarts() {
            for (int pass = 0; pass < 10; pass++) {
                bool any = false;
                foreach (Component c in ActiveComponents()) {
                    if (!(c is MonoBehaviour mb) || !mb.onNow || mb.started || mb.destroyed) continue;
                    mb.started = any = true;
                    Call(mb, "Start");
                }
                if (!any) return;
            }
        }

        internal static void Broadcast(string message) {
            foreach (Component c in ActiveComponents())
                if (c is MonoBehaviour mb && mb.started && mb.onNow && !mb.destroyed) Call(mb, message);
        }

        internal static void ScheduleDestroy(Object obj, float t) {
            toDestroy.Add((obj, clock + t));
        }

        internal static void DestroyDue() {
            for (int pass = 0; pass < 10; pass++) {
                var due = toDestroy.FindAll(d => Reached(d.due));
                if (due.Count == 0) return;
                toDestroy.RemoveAll(d => Reached(d.due));
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            if (obj is Transform) {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
                return;
            }
            if (obj is Component comp) {
                Destroyed(comp);
                comp.go.components.Remove(comp);
                return;
            }
            if (!(obj is GameObject root)) {
                obj.destroyed = true;
                return;
            }
            List<GameObject> tree = Tree(root);
            foreach (GameObject go in tree)
                foreach (Component c in go.components.ToArray()) TurnOff(c);
            foreach (GameObject go in tree) {
                foreach (Component c in go.components.ToArray()) Destroyed(c);
                go.destroyed = true;
                GameObject.all.Remove(go);
            }
            root.transform.Attach(null);
        }

        static void Destroyed(Component c) {
            if (c.destroyed) return;
            TurnOff(c);
            if (c.awoken && c is MonoBehaviour mb) Call(mb, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour gone) Scheduler.Forget(gone);
        }

        // OnDisable, if the component is on.
        static void TurnOff(Component c) {
            if (c.onNow) { c.onNow = false; if (c is MonoBehaviour mb) Call(mb, "OnDisable"); }
        }

        // Scene objects by name or path ("A/B"; "/A/B" starts at a root). An active match comes
        // before an inactive one (a template and its clone's parts share names).
        internal static GameObject Find(string path) {
            bool rooted = path.StartsWith("/");
            string[] parts = path.TrimStart('/').Split('/');
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            GameObject inactive = null;
            foreach (GameObject go in GameObject.all) {
                if (go.name != parts[0]) continue;
                if (rooted && go.transform.parent != null) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(rest);
                if (t == null) continue;
                if (t.gameObject.activeInHierarchy) return t.gameObject;
                if (inactive == null) inactive = t.gameObject;
            }
            return inactive;
        }
    }
}
