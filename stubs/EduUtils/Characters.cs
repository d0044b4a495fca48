// Small working replacement of the maker's EduUtils library (written from its callers): ArrowKeyMover,
// which moves its object with the arrow keys (and A/D/W/S) or while an on-screen arrow is held.
using System;
using UnityEngine;
using EduUtils.Events;

namespace EduUtils.Characters {
    public class ArrowKeyMover : MonoBehaviour {
        public Transform leftArrow, rightArrow;     // optional on-screen arrows
        public bool horizontal = true, vertical;     // axes moved: Left/Right (A/D), Up/Down (W/S)
        public float speed = 5;                      // units per second
        public float minX = float.NegativeInfinity, maxX = float.PositiveInfinity;
        public float minY = float.NegativeInfinity, maxY = float.PositiveInfinity;
        public bool canMove = true, canMoveLeft = true, canMoveRight = true;

        [NonSerialized] bool leftHeld, rightHeld;

        protected virtual void Start() {
            if (leftArrow != null) leftArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += (t, e) => leftHeld = Held(e, leftHeld);
            if (rightArrow != null) rightArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += (t, e) => rightHeld = Held(e, rightHeld);
        }

        static bool Held(MouseEventType e, bool was) {
            if (e == MouseEventType.DOWN || e == MouseEventType.PRESSED) return true;
            if (e == MouseEventType.UP || e == MouseEventType.EXIT) return false;
            return was;
        }

        protected virtual void Update() {
            if (!canMove) return;
            Vector3 step = Vector3.zero;
            if (horizontal) {
                if (canMoveLeft && (leftHeld || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))) step.x -= 1;
                if (canMoveRight && (rightHeld || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))) step.x += 1;
            }
            if (vertical) {
                if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) step.y += 1;
                if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) step.y -= 1;
            }
            if (step == Vector3.zero) return;
            Vector3 p = transform.position + step * speed * UnityEngine.Time.deltaTime;
            p.x = Mathf.Clamp(p.x, minX, maxX);
            p.y = Mathf.Clamp(p.y, minY, maxY);
            transform.position = p;
        }
    }
}
