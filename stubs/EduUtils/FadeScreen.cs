// Small working replacement of the maker's EduUtils library (written from its callers): FadeScreen, a
// full-screen cover that fades in and out and reports its states.
using System;
using UnityEngine;

namespace EduUtils.Visual.FadeScreen {
    // INVISIBLE: screen clear. IN_TRANSITION: fading. VISIBLE: screen fully covered.
    public enum FadeState { INVISIBLE, IN_TRANSITION, VISIBLE }

    public class FadeScreen : MonoBehaviour {
        public delegate void FadeDeleage(FadeScreen target, FadeState state);
        [field: NonSerialized] public event FadeDeleage FadeEvent;

        float fadeInTime, fadeOutTime;
        [NonSerialized] float elapsed;
        [NonSerialized] int phase; // 0 idle, 1 covering, 2 clearing
        [NonSerialized] int run;   // counts FadeInOut calls, so a handler may start a new fade
        const float Epsilon = 1e-4f; // summed frame times fall a hair short of round numbers

        // A new screen object per call, on the given sorting layer; no event is raised here.
        public static FadeScreen CreateFadeScreen(FadeState start, string sortingLayer) {
            GameObject go = new GameObject("FadeScreen");
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sortingLayerName = sortingLayer;
            FadeScreen fs = go.AddComponent<FadeScreen>();
            fs.SetAlpha(start == FadeState.VISIBLE ? 1 : 0);
            return fs;
        }

        // IN_TRANSITION now, VISIBLE after inTime seconds of game time, then IN_TRANSITION as it
        // clears, and INVISIBLE outTime seconds later.
        public void FadeInOut(float inTime, float outTime) {
            fadeInTime = inTime;
            fadeOutTime = outTime;
            elapsed = 0;
            phase = 1;
            run++;
            SetAlpha(0);
            SetState(FadeState.IN_TRANSITION);
        }

        protected virtual void Update() {
            if (phase == 0) return;
            elapsed += UnityEngine.Time.deltaTime;
            int thisRun = run;
            if (phase == 1) {
                if (elapsed < fadeInTime - Epsilon) {
                    SetAlpha(elapsed / fadeInTime);
                    return;
                }
                SetAlpha(1);
                SetState(FadeState.VISIBLE);
                if (run != thisRun) return;
                phase = 2;
                SetState(FadeState.IN_TRANSITION);
                if (run != thisRun) return;
            }
            float t = elapsed - fadeInTime;
            if (t < fadeOutTime - Epsilon) {
                SetAlpha(1 - t / fadeOutTime);
                return;
            }
            phase = 0;
            SetAlpha(0);
            SetState(FadeState.INVISIBLE);
        }

        void SetState(FadeState s) {
            if (FadeEvent != null) FadeEvent(this, s);
        }

        void SetAlpha(float a) {
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr == null) return;
            sr.color = new Color(0, 0, 0, Mathf.Clamp01(a));
        }
    }
}
