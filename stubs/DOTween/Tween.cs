// Small working replacement of DOTween, driven by the engine stand-in's clock: the tween types,
// delegates, enums, option markers and the path curve.
using System;
using UnityEngine;
using DG.Tweening.Plugins.Core.PathCore;

namespace DG.Tweening {
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InOutExpo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, TopDown2D }
    public enum RotateMode { Fast }

    // One running animation: waits its delay, reads its start values (begin), then writes the
    // eased progress (apply) every frame until the duration is over, and calls OnComplete once.
    public abstract class Tween {
        internal object target, id;
        internal float duration, delay, elapsed;
        internal Ease ease = DOTween.defaultEaseType;
        internal TweenCallback onComplete;
        internal bool killed, paused, started;
        internal Action begin;
        internal Action<float> apply;
        internal Path path;              // path tweens only
        internal float lookAhead = -1;   // path tweens with SetLookAt

        const float Eps = 1e-5f;

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal void Init() {
            if (started) return;
            started = true;
            begin();
        }

        internal void Tick(float dt) {
            if (killed || paused) return;
            if (TargetGone) { killed = true; return; }
            if (delay > 0) {
                delay -= dt;
                if (delay > Eps) return;
                dt = Math.Max(0, -delay);
                delay = 0;
            }
            Init();
            elapsed += dt;
            if (elapsed >= duration - Eps) Finish();
            else apply(Evaluate(ease, elapsed / duration));
        }

        // Jumps to the end value, ends the tween and calls OnComplete (once).
        internal void Finish() {
            if (killed) return;
            killed = true;
            if (TargetGone) return;
            Init();
            apply(1f);
            if (onComplete != null) onComplete();
        }

        internal void Stop(bool complete) {
            if (complete) Finish();
            else killed = true;
        }

        internal static float Evaluate(Ease e, float p) {
            switch (e) {
                case Ease.Linear: return p;
                case Ease.InOutExpo:
                    if (p <= 0) return 0;
                    if (p >= 1) return 1;
                    return p < 0.5f ? 0.5f * MathF.Pow(2, 20 * p - 10) : 1 - 0.5f * MathF.Pow(2, 10 - 20 * p);
                default: return p * (2 - p); // OutQuad
            }
        }
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween { }
}

namespace DG.Tweening.Core {
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public sealed class TweenerCore<T1, T2, TOptions> : Tweener where TOptions : struct { }
}

namespace DG.Tweening.Plugins.Options {
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
    public struct NoOptions { }
    public struct PathOptions { }
    public struct Vector3ArrayOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore {
    // A path from the tween's start point through the waypoints: straight segments or a
    // Catmull-Rom curve, travelled at constant speed (percentages are of the path's length).
    public class Path {
        readonly Vector3[] pts;
        readonly bool curved;
        readonly float[] lens; // length travelled at each sample
        readonly float[] pars; // curve parameter (segment index + fraction) of each sample

        internal Path(Vector3 start, Vector3[] waypoints, PathType type, int resolution) {
            pts = new Vector3[waypoints.Length + 1];
            pts[0] = start;
            Array.Copy(waypoints, 0, pts, 1, waypoints.Length);
            curved = type == PathType.CatmullRom;
            int sub = curved ? Math.Max(1, resolution) : 1;
            int n = (pts.Length - 1) * sub + 1;
            lens = new float[n];
            pars = new float[n];
            Vector3 prev = pts[0];
            for (int i = 1; i < n; i++) {
                pars[i] = (float)i / sub;
                Vector3 p = At(pars[i]);
                lens[i] = lens[i - 1] + (p - prev).magnitude;
                prev = p;
            }
        }

        Vector3 At(float u) {
            int segs = pts.Length - 1;
            if (segs == 0) return pts[0];
            int i = Math.Min((int)u, segs - 1);
            float t = u - i;
            Vector3 p1 = pts[i], p2 = pts[i + 1];
            if (!curved) return p1 + (p2 - p1) * t;
            Vector3 p0 = i > 0 ? pts[i - 1] : p1;
            Vector3 p3 = i + 2 < pts.Length ? pts[i + 2] : p2;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t)
                + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
        }

        internal Vector3 GetPoint(float perc) {
            perc = Math.Clamp(perc, 0f, 1f);
            float total = lens[lens.Length - 1];
            if (total <= 0) return pts[pts.Length - 1];
            float d = perc * total;
            int k = 0;
            while (k < lens.Length - 2 && lens[k + 1] < d) k++;
            float span = lens[k + 1] - lens[k];
            float f = span > 0 ? (d - lens[k]) / span : 0;
            return At(pars[k] + (pars[k + 1] - pars[k]) * Math.Clamp(f, 0f, 1f));
        }
    }
}
