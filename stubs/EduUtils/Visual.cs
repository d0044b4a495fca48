// Small working replacement of the maker's EduUtils library (written from its callers): particle
// effect end events (ParticleSystemEvent, ParticleSystemCleaner), ScalingBar, TimeCalculator, Geom,
// FollowerCam and the 2D rotation helpers for Transform.
using System;
using UnityEngine;

namespace EduUtils.Visual {
    // Raises ParticleSystemDone once, when the first ParticleSystem on its object or children (with
    // that system's own children) has ended, or at once when there is none.
    public class ParticleSystemEvent : MonoBehaviour {
        public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);
        [field: NonSerialized] public event ParticlySystemDoneDelegate ParticleSystemDone;

        [NonSerialized] bool done;

        protected virtual void Update() {
            if (done) return;
            ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
            if (ps != null && ps.IsAlive(true)) return;
            done = true;
            if (ParticleSystemDone != null) ParticleSystemDone(this);
            OnDone();
        }

        protected virtual void OnDone() { }
    }

    // A particle effect that destroys its object once it has ended.
    public class ParticleSystemCleaner : ParticleSystemEvent {
        protected override void OnDone() { Destroy(gameObject); }
    }

    // A bar drawn by the x scale of its object: 100 % is the x scale it had at first.
    public class ScalingBar : MonoBehaviour {
        [SerializeField] float percent = 100;
        [SerializeField] float fullScaleX;
        [SerializeField] bool measured;

        // 0..100
        public float precentage {
            get { return percent; }
            set {
                percent = Mathf.Clamp(value, 0, 100);
                Apply();
            }
        }

        protected virtual void Awake() { Apply(); }

        void Apply() {
            if (!measured) {
                fullScaleX = transform.localScale.x;
                measured = true;
            }
            Vector3 s = transform.localScale;
            s.x = fullScaleX * percent / 100f;
            transform.localScale = s;
        }
    }

    // Durations for moves at one speed: `distance` units take `time` seconds.
    public class TimeCalculator {
        readonly float distance, time;

        public TimeCalculator(float distance, float time) {
            this.distance = distance;
            this.time = time;
        }

        public float calcTime(Vector3 from, Vector3 to) { return Vector3.Distance(from, to) / distance * time; }
    }

    public static class Geom {
        // Pushes obj's Rigidbody2D (added if missing) from `from` towards `to` with the given force.
        public static void launchObj(GameObject obj, Vector3 from, Vector3 to, float force) {
            Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
            if (rb == null) rb = obj.AddComponent<Rigidbody2D>();
            Vector2 d = new Vector2(to.x - from.x, to.y - from.y);
            float len = Mathf.Sqrt(d.x * d.x + d.y * d.y);
            if (len > 0) rb.AddForce(d * (force / len));
        }
    }

    // Keeps the camera's x on the target, between minX (its own x at start, unless set) and maxX.
    public class FollowerCam : MonoBehaviour {
        public Transform target;
        public bool followOnX = true;
        public float minX = float.NaN;
        public float maxX = float.PositiveInfinity;

        protected virtual void Start() {
            if (float.IsNaN(minX)) minX = transform.position.x;
        }

        protected virtual void LateUpdate() {
            if (target == null || !followOnX) return;
            Vector3 p = transform.position;
            p.x = Mathf.Clamp(target.position.x, float.IsNaN(minX) ? float.NegativeInfinity : minX, maxX);
            transform.position = p;
        }
    }

    public static class TransformExtensions {
        // Turns t about z so that its x axis points at target.
        public static void LookAt2D(this Transform t, Transform target) {
            Vector3 d = target.position - t.position;
            t.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
        }

        public static void setLocal2DRotation(this Transform t, float angle) {
            Vector3 e = t.localEulerAngles;
            e.z = angle;
            t.localEulerAngles = e;
        }
    }
}
