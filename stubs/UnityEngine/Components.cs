// Stand-in for the Unity engine: plain state-holding components and assets (Camera, Renderer,
// SpriteRenderer, Sprite, LineRenderer, Animator, ParticleSystem, AudioClip), Debug, Application,
// the inspector attributes, UnityAction delegates, and the imported-but-unused namespaces.
using System;

namespace UnityEngine {
    // An orthographic camera: one world unit per screen unit, screen (0, 0) at the camera's position.
    public sealed class Camera : Behaviour {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main {
            get {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>()) {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return p + transform.position; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p - transform.position; }
    }

    public class Renderer : Component {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class Sprite : Object { }

    public sealed class SpriteRenderer : Renderer {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds {
            get {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    public sealed class LineRenderer : Renderer {
        Vector3[] positions = new Vector3[2];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1;
        public int positionCount {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
        public void SetPositions(Vector3[] ps) { Array.Copy(ps, positions, Math.Min(ps.Length, positions.Length)); }
    }

    // Remembers the state it was last told to play.
    public sealed class Animator : Behaviour {
        [field: NonSerialized] public string CurrentState { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
            CurrentState = stateName;
        }
    }

    // Alive for its duration after Play (looping: until Stop); plays when first active if playOnAwake.
    public sealed class ParticleSystem : Component {
        float length = 5;
        bool looping, playOnStart = true;
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;

        public struct MainModule {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.length; } set { ps.length = value; } }
            public bool loop { get { return ps.looping; } set { ps.looping = value; } }
            public bool playOnAwake { get { return ps.playOnStart; } set { ps.playOnStart = value; } }
        }

        public MainModule main => new MainModule(this);
        public float duration => length;
        public bool isPlaying => playing && (looping || !Lifecycle.Reached(startedAt + length));
        public bool IsAlive(bool withChildren = true) {
            if (isPlaying) return true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p.isPlaying) return true;
            return false;
        }

        public void Play(bool withChildren = true) {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) {
                p.playing = true;
                p.startedAt = Lifecycle.clock;
            }
        }
        public void Stop(bool withChildren = true) {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.playing = false;
        }

        internal override void EngineAwake() {
            if (playOnStart) Play(false);
        }
    }

    public sealed class AudioClip : Object {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class Debug {
        public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
        public static void Break() { } // pauses the editor; a player ignores it
    }

    public static class Application {
        public static bool isPlaying => true;
        public static bool isEditor => false;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class RangeAttribute : PropertyAttribute {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
}

// Imported by some scripts, nothing in them is used.
namespace UnityEngine.UI { internal static class Unused { } }
namespace UnityEngine.SceneManagement { internal static class Unused { } }
namespace TMPro { internal static class Unused { } }
