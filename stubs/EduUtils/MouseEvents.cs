// Small working replacement of the maker's EduUtils library (written from its callers): mouse events
// of the object a GenericMouseEvent sits on, raised from the engine's OnMouse* messages.
using System;
using UnityEngine;
using EduUtils.Visual;

namespace EduUtils.Events {
    // DOWN: pressed on the object. PRESSED: the button is held on it (raised with DOWN, and again
    // each frame it stays held, as the engine sends OnMouseDrag). UP: released after a press on
    // it. CLICK: released over the object it was pressed on. EXIT: the pointer left it.
    public enum MouseEventType { DOWN, UP, CLICK, PRESSED, EXIT }

    public class MouseEventProccessor {
        static MouseEventProccessor instance;

        static MouseEventProccessor() { EngineHost.Resetting += () => instance = null; }

        public static MouseEventProccessor Instance => instance ?? (instance = new MouseEventProccessor());

        // Set by the games that follow a drag; a held button repeats PRESSED each frame either way.
        public bool captureMouseMouveEvents;
    }

    // T is what handlers receive: the GameObject itself, or a component T on it.
    public class GenericMouseEvent<T> : MonoBehaviour {
        public delegate void MouseDelegate(T target, MouseEventType type);
        [field: NonSerialized] public event MouseDelegate MouseEvent;

        protected void OnMouseDown() {
            Raise(MouseEventType.DOWN);
            Raise(MouseEventType.PRESSED);
        }

        protected void OnMouseDrag() { Raise(MouseEventType.PRESSED); }

        protected void OnMouseUp() { Raise(MouseEventType.UP); }
        protected void OnMouseUpAsButton() { Raise(MouseEventType.CLICK); }
        protected void OnMouseExit() { Raise(MouseEventType.EXIT); }

        void Raise(MouseEventType type) {
            if (MouseEvent == null) return;
            T target = typeof(T) == typeof(GameObject) ? (T)(object)gameObject : GetComponent<T>();
            MouseEvent(target, type);
        }
    }

    public class MouseEventSystem : GenericMouseEvent<GameObject> { }

    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence> { }
}
