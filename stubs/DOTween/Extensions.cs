// Small working replacement of DOTween, driven by the engine stand-in's clock: the shortcut
// tweens on Transform and SpriteRenderer, and the chained settings/controls of a tween.
using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening {
    public static class ShortcutExtensions {
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;

        static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;

        // A Vector3 tween on a Transform: get/set pick the property, mix builds the written value
        // from the current value, the start value and the progress.
        static TweenerCore<Vector3, Vector3, VectorOptions> Vec(Transform target, float duration, bool snapping,
                Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3, float, Vector3> mix) {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => from = get(), p => set(Snap(mix(get(), from, p), snapping)));
        }

        /// <summary>
        /// DOTween's DOMove, DOMoveX, DOLocalMoveX and DOLocalMoveY also take an optional snapping
        /// argument. These overloads have none, so their values are never rounded.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration) {
            return Vec(target, duration, false, () => target.position, v => target.position = v, (c, f, p) => Lerp(f, endValue, p));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration) {
            return Vec(target, duration, false, () => target.position, v => target.position = v,
                (c, f, p) => new Vector3(f.x + (endValue - f.x) * p, c.y, c.z));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) {
            return Vec(target, duration, snapping, () => target.position, v => target.position = v,
                (c, f, p) => new Vector3(c.x, f.y + (endValue - f.y) * p, c.z));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
            return Vec(target, duration, snapping, () => target.localPosition, v => target.localPosition = v, (c, f, p) => Lerp(f, endValue, p));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration) {
            return Vec(target, duration, false, () => target.localPosition, v => target.localPosition = v,
                (c, f, p) => new Vector3(f.x + (endValue - f.x) * p, c.y, c.z));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration) {
            return Vec(target, duration, false, () => target.localPosition, v => target.localPosition = v,
                (c, f, p) => new Vector3(c.x, f.y + (endValue - f.y) * p, c.z));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) {
            return Vec(target, duration, false, () => target.localScale, v => target.localScale = v, (c, f, p) => Lerp(f, endValue, p));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration) {
            return Vec(target, duration, false, () => target.localScale, v => target.localScale = v,
                (c, f, p) => new Vector3(f.x + (endValue - f.x) * p, c.y, c.z));
        }

        // Fast mode: each Euler angle turns the short way (at most 180 degrees) to the end value.
        static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rot(Transform target, Vector3 endValue, float duration,
                Func<Vector3> get, Action<Quaternion> set) {
            Vector3 from = Vector3.zero, change = Vector3.zero;
            return DOTween.Add(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(), target, duration,
                () => {
                    from = get();
                    change = new Vector3(Delta(from.x, endValue.x), Delta(from.y, endValue.y), Delta(from.z, endValue.z));
                },
                p => set(Quaternion.Euler(p >= 1 ? endValue : from + change * p)));
        }

        static float Delta(float from, float to) {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        /// <summary>
        /// The mode argument is ignored, and every rotation takes the short Fast path. DOTween also
        /// offers FastBeyond360, WorldAxisAdd and LocalAxisAdd, which this stub's RotateMode lacks.
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
            return Rot(target, endValue, duration, () => target.eulerAngles, q => target.rotation = q);
        }

        /// <summary>
        /// DOTween's DOLocalRotate takes a RotateMode as well. This stub has no such argument and
        /// always turns the short way.
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration) {
            return Rot(target, endValue, duration, () => target.localEulerAngles, q => target.localRotation = q);
        }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration) {
            Quaternion from = Quaternion.identity;
            return DOTween.Add(new TweenerCore<Quaternion, Quaternion, NoOptions>(), target, duration,
                () => from = target.localRotation, p => target.localRotation = Quaternion.Slerp(from, endValue, p));
        }

        // Jumps: x and z go straight to the end, y adds one parabola of height jumpPower per jump
        // (a negative power bends down); the ease shapes the overall progress.
        static Sequence Jump(Transform target, bool local, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping) {
            int jumps = Math.Max(1, numJumps);
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Sequence(), target, duration,
                () => from = local ? target.localPosition : target.position,
                p => {
                    Vector3 v = Lerp(from, endValue, p);
                    float u = p * jumps;
                    u -= MathF.Floor(u);
                    if (p < 1) v.y += jumpPower * 4 * u * (1 - u);
                    v = Snap(v, snapping);
                    if (local) target.localPosition = v;
                    else target.position = v;
                });
        }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) {
            return Jump(target, false, endValue, jumpPower, numJumps, duration, snapping);
        }

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) {
            return Jump(target, true, endValue, jumpPower, numJumps, duration, false);
        }

        // Shakes the local position along punch, 10 half-swings fading out, back to the start.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration) {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new TweenerCore<Vector3, Vector3[], Vector3ArrayOptions>(), target, duration,
                () => from = target.localPosition,
                p => {
                    // DOTween's DOPunchPosition also takes vibrato, elasticity and snapping
                    // arguments. Here the swing count is fixed at 10 half-swings, the fade is a
                    // straight (1 - p), and no snapping is done.
                    float f = p >= 1 ? 0 : MathF.Sin(MathF.PI * 10 * p) * (1 - p);
                    target.localPosition = from + punch * f;
                });
        }

        // The path starts at the target's world position when the tween starts.
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration,
                PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10) {
            var t = new TweenerCore<Vector3, Path, PathOptions>();
            return DOTween.Add(t, target, duration,
                () => t.path = new Path(target.position, path, pathType, resolution),
                p => {
                    Vector3 pos = t.path.GetPoint(p);
                    target.position = pos;
                    if (t.lookAhead < 0) return;
                    // Callers are 2D: turn about z so the x axis points at the point lookAhead further on.
                    Vector3 dir = t.path.GetPoint(p + t.lookAhead) - pos;
                    // pathMode is ignored. DOTween orients a looking-ahead target by its path
                    // mode, turning its forward axis toward the point in Full3D, while this stub
                    // always turns the x axis about z.
                    if (dir.x * dir.x + dir.y * dir.y > 1e-10f)
                        target.rotation = Quaternion.Euler(0, 0, MathF.Atan2(dir.y, dir.x) * 180f / MathF.PI);
                });
        }

        /// <summary>
        /// DOTween's DOKill takes an optional complete flag. This one only kills, so OnComplete
        /// never fires.
        /// </summary>
        public static int DOKill(this Component target) {
            return DOTween.Kill(target);
        }
    }

    public static class DOTweenModuleSprite {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration) {
            Color from = Color.white;
            return DOTween.Add(new TweenerCore<Color, Color, ColorOptions>(), target, duration,
                () => from = target.color,
                p => target.color = new Color(from.r + (endValue.r - from.r) * p, from.g + (endValue.g - from.g) * p,
                    from.b + (endValue.b - from.b) * p, from.a + (endValue.a - from.a) * p));
        }

        // Only alpha changes; the colour is read each frame so other tweens of it still show.
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration) {
            float from = 0;
            return DOTween.Add(new TweenerCore<Color, Color, ColorOptions>(), target, duration,
                () => from = target.color.a,
                p => {
                    Color c = target.color;
                    c.a = from + (endValue - from) * p;
                    target.color = c;
                });
        }
    }

    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween {
            if (t != null && !t.started) t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween {
            if (t != null) t.id = objectId;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static TweenerCore<Vector3, Path, PathOptions> SetLookAt(this TweenerCore<Vector3, Path, PathOptions> t, float lookAhead) {
            if (t != null) t.lookAhead = Math.Max(0.0001f, lookAhead);
            return t;
        }
    }

    public static class TweenExtensions {
        /// <summary>
        /// As with DOKill, DOTween's Tween.Kill has an optional complete flag that this stub lacks.
        /// The tween stops where it is, without OnComplete.
        /// </summary>
        public static void Kill(this Tween t) {
            if (t != null) t.Stop(false);
        }

        public static T Pause<T>(this T t) where T : Tween {
            if (t != null) t.paused = true;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween {
            if (t != null) t.paused = false;
            return t;
        }

        // Reads the start values now instead of at the first update.
        public static void ForceInit(this Tween t) {
            if (t != null && !t.killed) t.Init();
        }

        public static Vector3 PathGetPoint(this Tween t, float pathPercentage) {
            if (!(t is TweenerCore<Vector3, Path, PathOptions>)) return Vector3.zero;
            if (t.path == null && !t.killed) t.Init();
            return t.path != null ? t.path.GetPoint(pathPercentage) : Vector3.zero;
        }
    }
}
