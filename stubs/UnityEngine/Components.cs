// Stand-in for the Unity engine: plain state-holding components and assets (Camera, Renderer,
// SpriteRenderer, Sprite, LineRenderer, Animator, ParticleSystem, AudioClip), Debug, Application,
// the inspector attributes, UnityAction delegates, and the imported-but-unused namespaces.
using System;

namespace UnityEngine {
    // An orthographic camera: one world unit per screen unit, screen (0, 0) at the camera's position.
    public sealed class Camera : Behaviour {
        // The first enabled camera tagged MainCamera; null when there is none.
        public static Camera main {
            get {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// Unity maps pixel coordinates through the camera's projection and orthographic size,
        /// while this stub only adds or subtracts the camera position.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p + transform.position; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p - transform.position; }
    }

    public class Renderer : Component {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class Sprite : Object { }

    public sealed class SpriteRenderer : Renderer {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }

    public sealed class LineRenderer : Renderer {
        Vector3[] positions = new Vector3[2];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1;
        public int positionCount {
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetPositions(Vector3[] ps) { Array.Copy(ps, positions, Math.Min(ps.Length, positions.Length)); }
    }

    // Remembers the state it was last told to play.
    public sealed class Animator : Behaviour {
        [field: NonSerialized] public string CurrentState { get; private set; }

        /// <summary>
        /// This stub ignores layer and normalizedTime, unlike Unity, which uses them to pick the
        /// layer and where in the state playback starts.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
            CurrentState = stateName;
        }
    }

    // Alive for its duration after Play; plays when first active.
    public sealed class ParticleSystem : Component {
        float length = 5;
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;

        public struct MainModule {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { set { ps.length = value; } }
        }

        public MainModule main => new MainModule(this);
        public bool isPlaying => playing && !Lifecycle.Reached(startedAt + length);
        public bool IsAlive(bool withChildren) {
            if (isPlaying) return true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p.isPlaying) return true;
            return false;
        }

        public void Play(bool withChildren) {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) {
                p.playing = true;
                p.startedAt = Lifecycle.clock;
            }
        }

        internal override void EngineAwake() {
            Play(false);
        }
    }

    public sealed class AudioClip : Object {
        public float length { get; private set; } // seconds

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class Debug {
        public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// This stub writes errors like plain Log output, unlike Unity, which marks them as errors.
        /// </summary>
        public static void LogError(object message) { Log(message); }
        public static void Break() { } // pauses the editor; a player ignores it
    }

    public static class Application {
        /// <summary>
        /// These are fixed values here, unlike Unity, where they depend on whether the game is
        /// running and whether it runs in the editor.
        /// </summary>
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
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : PropertyAttribute {
        /// <summary>
        /// This stub drops min and max, unlike Unity, which keeps them on the attribute.
        /// </summary>
        public RangeAttribute(float min, float max) { }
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
