// Small working replacement of the maker's EduUtils library (written from its callers): LifeHUD, the
// lives of a game, shown by its children (one per life; the lost ones are hidden).
using UnityEngine;

namespace EduUtils.Events {
    public class LifeHUD : MonoBehaviour {
        // Lives left; when not set (0 or less) it starts as the number of children.
        public int lifes;
        [System.NonSerialized] bool started;

        protected virtual void Awake() { Init(); }

        void Init() {
            if (started) return;
            started = true;
            if (lifes <= 0) lifes = transform.childCount;
            ShowLifes();
        }

        // Takes one life and returns the lives left.
        public int decreaseLifes() {
            Init();
            lifes--;
            ShowLifes();
            return lifes;
        }

        void ShowLifes() {
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActive(i < lifes);
        }
    }
}
