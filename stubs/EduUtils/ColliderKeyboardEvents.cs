// Small working replacement of the maker's EduUtils library (written from its callers):
// ColliderEventSystem (the engine's 2D trigger/collision messages as events), KeyboardEventSystem
// (key down/up events for chosen keys) and GetOrAddComponent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Events {
    public class ColliderEventSystem : MonoBehaviour {
        public delegate void ColliderDelegate(ColliderEventSystem eventTarget, Collider2D other);
        [field: NonSerialized] public event ColliderDelegate TriggerEntered;
        [field: NonSerialized] public event ColliderDelegate TriggerExited;
        [field: NonSerialized] public event ColliderDelegate ColliderEntered;
        [field: NonSerialized] public event ColliderDelegate ColliderExited;

        protected void OnTriggerEnter2D(Collider2D other) { if (TriggerEntered != null) TriggerEntered(this, other); }
        protected void OnTriggerExit2D(Collider2D other) { if (TriggerExited != null) TriggerExited(this, other); }
        protected void OnCollisionEnter2D(Collision2D c) { if (ColliderEntered != null) ColliderEntered(this, c.collider); }
        protected void OnCollisionExit2D(Collision2D c) { if (ColliderExited != null) ColliderExited(this, c.collider); }
    }

    public enum KeyboardEventType { DOWN, UP }

    // Raises DOWN/UP for the keys added; a mapped key counts as the key it is mapped to.
    public class KeyboardEventSystem : MonoBehaviour {
        public delegate void KeyboardDelegate(KeyboardEventType keyboardEventType, KeyCode keyCode);
        [field: NonSerialized] public event KeyboardDelegate KeyBoardEvent;

        readonly List<KeyCode> keys = new List<KeyCode>();
        readonly Dictionary<KeyCode, KeyCode> maps = new Dictionary<KeyCode, KeyCode>();

        public void addKey(KeyCode key) { if (!keys.Contains(key)) keys.Add(key); }

        public void addMap(KeyCode from, KeyCode to) { maps[from] = to; }

        protected virtual void Update() {
            foreach (KeyCode key in keys) {
                if (Input.GetKeyDown(key) || Mapped(key, Input.GetKeyDown)) Raise(KeyboardEventType.DOWN, key);
                if (Input.GetKeyUp(key) || Mapped(key, Input.GetKeyUp)) Raise(KeyboardEventType.UP, key);
            }
        }

        bool Mapped(KeyCode key, Func<KeyCode, bool> test) {
            foreach (KeyValuePair<KeyCode, KeyCode> m in maps)
                if (m.Value == key && test(m.Key)) return true;
            return false;
        }

        void Raise(KeyboardEventType type, KeyCode key) { if (KeyBoardEvent != null) KeyBoardEvent(type, key); }
    }

    public static class GameObjectExtensions {
        public static T GetOrAddComponent<T>(this GameObject go) where T : Component {
            T c = go.GetComponent<T>();
            return c != null ? c : go.AddComponent<T>();
        }
    }
}
