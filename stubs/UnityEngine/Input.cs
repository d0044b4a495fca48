// Stand-in for the Unity engine: KeyCode, Input (keys and mouse fed by EngineHost) and the
// OnMouse* messages sent to the front-most collider under the mouse.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Only these key codes exist in this stub, each with the number Unity gives it; Unity's
    /// KeyCode has many more members.
    /// </summary>
    public enum KeyCode {
        Space = 32,
        A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323
    }

    public static class Input {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly List<(KeyCode key, bool held)> pending = new List<(KeyCode, bool)>();
        static GameObject hover, pressed;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // One pending change per key each frame, so a press and release between two frames are both seen.
        internal static void BeginFrame() {
            var seen = new HashSet<KeyCode>();
            for (int i = 0; i < pending.Count;) {
                var (key, h) = pending[i];
                if (!seen.Add(key)) { i++; continue; }
                pending.RemoveAt(i);
                if (h && held.Add(key)) down.Add(key);
                if (!h && held.Remove(key)) up.Add(key);
            }
        }

        internal static void EndFrame() {
            down.Clear();
            up.Clear();
        }

        internal static void Clear() {
            held.Clear();
            EndFrame();
            pending.Clear();
            mousePosition = Vector3.zero;
            hover = pressed = null;
        }

        // Front-most collider under the mouse: smallest world z, the latest created on a tie.
        static GameObject Pick() {
            Camera cam = Camera.main;
            Vector3 w = cam != null ? cam.ScreenToWorldPoint(mousePosition) : mousePosition;
            Collider2D best = null;
            foreach (Collider2D c in Physics2D.OverlapPointAll(new Vector2(w.x, w.y))) {
                float z = c.transform.position.z;
                if (best == null || z < best.transform.position.z || z == best.transform.position.z && c.id > best.id) best = c;
            }
            return best != null ? best.gameObject : null;
        }

        internal static void SendMouseEvents() {
            GameObject hit = Pick();
            const SendMessageOptions quiet = SendMessageOptions.DontRequireReceiver;
            if (GetMouseButtonDown(0)) {
                pressed = hit;
                if (hit != null) hit.SendMessage("OnMouseDown", null, quiet);
            } else if (GetMouseButtonUp(0)) {
                if (pressed != null) {
                    if (pressed == hit) pressed.SendMessage("OnMouseUpAsButton", null, quiet);
                    pressed.SendMessage("OnMouseUp", null, quiet);
                }
                pressed = null;
            } else if (GetMouseButton(0) && pressed != null) {
                pressed.SendMessage("OnMouseDrag", null, quiet);
            }
            if (hit != hover) {
                if (hover != null) hover.SendMessage("OnMouseExit", null, quiet);
                if (hit != null) hit.SendMessage("OnMouseEnter", null, quiet);
            }
            if (hit != null) hit.SendMessage("OnMouseOver", null, quiet);
            hover = hit;
        }
    }
}
