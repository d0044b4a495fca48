// Small working replacement of the maker's EduUtils library (written from its callers):
// ObjectSequence (shows exactly one of its direct children) and ObjectSequenceNumberDisplay (a number
// drawn with one digit sequence per place).
using System;
using UnityEngine;

namespace EduUtils.Visual {
    public class ObjectSequence : MonoBehaviour {
        public delegate void CurrentChildChangedDelegate(ObjectSequence target, uint index);
        [field: NonSerialized] public event CurrentChildChangedDelegate CurrentChildChanged;

        // The child shown: the inspector value, applied in Awake (and in Update when written
        // directly); setCurrentChildIndex writes it too.
        public int currentIndex;
        [NonSerialized] int shownIndex = -1;
        [NonSerialized] GameObject[] childObjects;

        // The objects it switches between: the list set in the inspector, else the direct children in
        // order, gathered in Awake (or on first use if asked before it).
        [SerializeField] GameObject[] listedChildren;
        public GameObject[] children {
            get {
                if (childObjects == null) GatherChildren();
                return childObjects;
            }
            set {
                listedChildren = value;
                childObjects = null;
            }
        }

        public uint CurrentChildIndex => (uint)currentIndex;

        // Null when the index is outside the children.
        public GameObject CurrentChild {
            get {
                GameObject[] c = children;
                return currentIndex >= 0 && currentIndex < c.Length ? c[currentIndex] : null;
            }
        }

        protected virtual void Awake() {
            GatherChildren();
            Show();
        }

        protected virtual void Update() {
            if (currentIndex != shownIndex) Show();
        }

        public void setCurrentChildIndex(int index) {
            currentIndex = index;
            Show();
        }

        public void setCurrentChildIndex(uint index) { setCurrentChildIndex((int)index); }

        public void setRandomCurrentChildIndex() {
            setCurrentChildIndex(UnityEngine.Random.Range(0, children.Length));
        }

        // The component T of the current child (null if there is no current child).
        public T GetCurrentSavedComponent<T>() {
            GameObject child = CurrentChild;
            return child == null ? default(T) : child.GetComponent<T>();
        }

        void GatherChildren() {
            if (listedChildren != null && listedChildren.Length > 0) {
                childObjects = listedChildren;
                return;
            }
            childObjects = new GameObject[transform.childCount];
            for (int i = 0; i < childObjects.Length; i++) childObjects[i] = transform.GetChild(i).gameObject;
        }

        void Show() {
            GameObject[] c = children;
            for (int i = 0; i < c.Length; i++)
                if (c[i] != null) c[i].SetActive(i == currentIndex);
            bool changed = currentIndex != shownIndex;
            shownIndex = currentIndex;
            if (changed && CurrentChildChanged != null) CurrentChildChanged(this, (uint)currentIndex);
        }
    }

    // Shows a number with one ObjectSequence of digit children (0-9) per place; numbers[0] is the
    // highest place, the last one the units. Leading zero places are hidden.
    public class ObjectSequenceNumberDisplay : MonoBehaviour {
        public ObjectSequence[] numbers;
        public int currentNumber;

        protected virtual void Awake() {
            if (numbers == null || numbers.Length == 0) {
                numbers = new ObjectSequence[transform.childCount];
                for (int i = 0; i < numbers.Length; i++) numbers[i] = transform.GetChild(i).GetComponent<ObjectSequence>();
            }
            setNumber(currentNumber);
        }

        public void setNumber(int number) {
            currentNumber = number;
            if (numbers == null) return;
            int rest = Math.Abs(number);
            for (int place = numbers.Length - 1; place >= 0; place--) {
                ObjectSequence digit = numbers[place];
                bool units = place == numbers.Length - 1;
                if (digit != null) {
                    digit.gameObject.SetActive(units || rest > 0);
                    digit.setCurrentChildIndex(rest % 10);
                }
                rest /= 10;
            }
        }
    }
}
