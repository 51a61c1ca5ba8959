// Stand-in for part of the Unity engine: Object.Instantiate (hierarchy copy with reference remapping).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?._gameObject;
            if (src == null)
            {
                var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                copy.NewId();
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            GameObject root = CloneTree(src, null, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            root.name = src.name + "(Clone)";
            Transform rt = root._transform, st = src._transform;
            rt.position = position ?? st.position;
            rt.rotation = rotation ?? st.rotation;
            rt.localScale = st.localScale;
            Engine.AwakenTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            go._activeSelf = src._activeSelf;
            map[src] = go;
            foreach (var sc in src.components)
            {
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c._gameObject = go;
                if (c is Transform t)
                {
                    var s = (Transform)sc;
                    go._transform = t;
                    go.components.Insert(0, t);
                    t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
                    if (parent != null) { t._parent = parent._transform; parent._transform._children.Add(t); }
                }
                else go.components.Add(c);
                Engine.Register(c);
                map[sc] = c;
            }
            foreach (var ch in src._transform._children) CloneTree(ch._gameObject, go, map);
            return go;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(MonoBehaviour), typeof(Transform) };
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (engineBases.Contains(t)) continue;
                // Unity's Instantiate copies only serialized fields (public or [SerializeField],
                // of serializable types); this stub copies every instance field, private ones
                // included, except those marked [NoClone], and skips fields declared on the engine
                // base classes.
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NoCloneAttribute), false)) list.Add(f);
            }
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        // References into the copied hierarchy point at the copies; arrays, lists and [Serializable] plain classes are copied.
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is Type || v is MemberInfo) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                map[v] = copy;
                if (a.Rank == 1 && !t.GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var copy = (IList)Activator.CreateInstance(t, src.Count);
                map[v] = copy;
                foreach (var item in src) copy.Add(Remap(item, map));
                return copy;
            }
#pragma warning disable SYSLIB0050
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly)
#pragma warning restore SYSLIB0050
            {
                var copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                foreach (var f in Fields(t)) f.SetValue(copy, Remap(f.GetValue(v), map));
                return copy;
            }
            // Any other reference, such as a Dictionary, ends up shared between original and copy
            // here. Unity does not serialize such fields, so a Unity copy keeps whatever its own
            // field initializers create.
            return v;
        }
    }
}
