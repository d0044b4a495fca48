// Small working replacement of the maker's EduUtils library (written from its callers): ArrayUtils
// (shuffles), MultiDimensionalArray (one serializable row of a grid) and EDUCam (the game camera).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Common {
    public static class ArrayUtils {
        // Fisher-Yates shuffle in place, on the engine's random numbers.
        public static void randomize<T>(ref T[] array) {
            for (int i = array.Length - 1; i > 0; i--) {
                int j = UnityEngine.Random.Range(0, i + 1);
                T t = array[i]; array[i] = array[j]; array[j] = t;
            }
        }

        public static void randomizeList<T>(ref List<T> list) {
            for (int i = list.Count - 1; i > 0; i--) {
                int j = UnityEngine.Random.Range(0, i + 1);
                T t = list[i]; list[i] = list[j]; list[j] = t;
            }
        }

        // Logs the items on one line.
        public static void printList<T>(IEnumerable<T> list) {
            Debug.Log("[" + string.Join(", ", list) + "]");
        }
    }

    [Serializable]
    public class MultiDimensionalArray<T> {
        public T[] elements;

        public MultiDimensionalArray(int size) { elements = new T[size]; }

        public T this[int index] => elements[index];
    }

    // The camera the games read the mouse through: the Camera on the same object, else Camera.main.
    public class EDUCam : MonoBehaviour {
        static EDUCam instance;

        static EDUCam() { EngineHost.Resetting += () => instance = null; }

        // The EDUCam of the scene; one is put on Camera.main when there is none.
        public static EDUCam Instance {
            get {
                if (instance == null) instance = FindObjectOfType<EDUCam>();
                if (instance == null && Camera.main != null) instance = Camera.main.gameObject.AddComponent<EDUCam>();
                return instance;
            }
        }

        public Camera attachedCamera {
            get {
                Camera c = GetComponent<Camera>();
                return c != null ? c : Camera.main;
            }
        }

        public Vector3 mousePosition => Input.mousePosition;

        protected virtual void Awake() {
            if (instance == null) instance = this;
        }
    }
}
