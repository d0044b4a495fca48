// Stand-in for the Unity engine: Instantiate's deep clone of an object tree, its components and their
// serialized fields, with references into the cloned tree pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    internal static class Cloner {
        internal static T Clone<T>(T original, Transform parent, (Vector3 pos, Quaternion rot)? at) where T : Object {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
            if (src == null) { // an asset such as a Sprite
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            GameObject root = CopyTree(src, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            root.name = src.name + "(Clone)";
            Transform t = root.transform, s = src.transform;
            if (parent != null) t.Attach(parent);
            if (at != null) {
                t.position = at.Value.pos;
                t.rotation = at.Value.rot;
            } else if (parent == null) {
                t.position = s.position;
                t.rotation = s.rotation;
            }
            Lifecycle.RefreshTree(root);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map) {
            GameObject dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.active = src.active;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            foreach (Component c in src.components) {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = dst;
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
                dst.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children) CopyTree(child.gameObject, map).transform.Attach(dt);
            return dst;
        }

        static bool IsEngineBase(Type t) {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        // Unity's serialized fields: public or [SerializeField] ones (every field of the engine's own
        // components), never static, readonly, [NonSerialized] or delegates.
        static void CopyFields(object src, object dst, Dictionary<object, object> map) {
            for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType) {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    object v = Copy(f.GetValue(src), map, out bool ok);
                    if (ok) f.SetValue(dst, v);
                }
            }
        }

        // Unity objects are re-pointed into the clone; arrays, List<T> and [Serializable] classes are
        // copied; other collections are not serialized (the clone keeps its own); other classes are shared.
        static object Copy(object v, Dictionary<object, object> map, out bool ok) {
            ok = true;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Object) return v;
            Type type = v.GetType();
            if (v is Array a) {
                // An array of more than one dimension is copied shallowly here by Clone; Unity
                // does not serialize such arrays, so in Unity the clone's field keeps whatever its
                // own initializer gave.
                if (a.Rank != 1) return map[v] = a.Clone();
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, out _), i);
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                IList n = (IList)Activator.CreateInstance(type);
                map[v] = n;
                foreach (object e in (IList)v) n.Add(Copy(e, map, out _));
                return n;
            }
            if (v is Delegate || v is IEnumerable) { ok = false; return null; }
            // A class without [Serializable] is shared by reference between original and clone in
            // this stub; Unity does not serialize such a field, so there the clone keeps the value
            // from its own initializer instead.
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
