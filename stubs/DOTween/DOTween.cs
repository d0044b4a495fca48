// Small working replacement of DOTween, driven by the engine stand-in's clock: the static
// DOTween class keeps the running tweens and advances them once a frame (EngineHost.FrameUpdate,
// Time.deltaTime); EngineHost.Resetting drops them all.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening {
    public static class DOTween {
        public static Ease defaultEaseType = Ease.OutQuad;
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween() {
            EngineHost.FrameUpdate += Update;
            EngineHost.Resetting += Clear;
        }

        static void Update() {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray()) {
                // As in the engine's loop: an error in one tween's callback is logged, the others go on.
                try { t.Tick(dt); } catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); }
            }
            tweens.RemoveAll(t => t.killed);
        }

        static void Clear() {
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
        }

        internal static T Add<T>(T t, object target, float duration, Action begin, Action<float> apply) where T : Tween {
            t.target = target;
            t.duration = duration;
            t.begin = begin;
            t.apply = apply;
            tweens.Add(t);
            return t;
        }

        internal static int KillWhere(Predicate<Tween> match, bool complete) {
            int n = 0;
            foreach (Tween t in tweens.ToArray()) {
                if (t.killed || !match(t)) continue;
                n++;
                t.Stop(complete);
            }
            return n;
        }

        static bool Matches(Tween t, object targetOrId) {
            return targetOrId != null && (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId));
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
            float from = 0;
            return Add(new TweenerCore<float, float, FloatOptions>(), null, duration,
                () => from = getter(), p => setter(from + (endValue - from) * p));
        }

        /// <summary>
        /// Unlike DOTween's Kill, which takes an optional complete flag that jumps killed tweens to
        /// their end and fires OnComplete, this stub only kills, so the tweens stop where they are.
        /// </summary>
        public static int Kill(object targetOrId) {
            return KillWhere(t => Matches(t, targetOrId), false);
        }

        public static int KillAll(bool complete = false) {
            return KillWhere(t => true, complete);
        }

        public static bool IsTweening(object targetOrId) {
            return tweens.Exists(t => !t.killed && Matches(t, targetOrId));
        }
    }
}
