// Stand-in for what Unity's Object.Instantiate does: copies a GameObject hierarchy with its
// components and their serialized fields, pointing references inside the original at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly StubAssembly = typeof(Object).Assembly;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException("Instantiate copies GameObjects and Components only");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var created = new List<GameObject>();
            var copy = CloneTree(source, map, pairs, created);
            copy.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyComponent(from, to, map);
            copy.transform.Reparent(parent, false);
            if (!StubRuntime.Building)
                foreach (var go in created)
                    if (!go.destroyed && go.activeInHierarchy)
                        foreach (var c in go.components.ToArray()) StubRuntime.Awake(c);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs, List<GameObject> created)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            dst.tag = src.tag;
            dst.SetActiveNoWake(src.activeSelf);
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            map[src] = dst;
            map[src.transform] = dst.transform;
            created.Add(dst);
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map, pairs, created).transform.Reparent(dst.transform, false);
            return dst;
        }

        /// <summary>Stand-in components copy all their fields (as Unity's native ones do); scripts copy serialized fields.</summary>
        static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                CopyFields(t, from, to, map, t.Assembly == StubAssembly);
            if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
        }

        static void CopyFields(Type t, object from, object to, Dictionary<object, object> map, bool all)
        {
            foreach (var f in t.GetFields(Fields))
            {
                if (Cloner.NotSerialized(f) || f.IsInitOnly || f.IsLiteral) continue;
                if (!all && !(IsSerialized(f) && IsSerializable(f.FieldType))) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        internal static bool NotSerialized(FieldInfo f) => f.IsDefined(typeof(NonSerializedAttribute), false);

        static bool IsSerialized(FieldInfo f) => f.IsPublic || f.IsDefined(typeof(SerializeField), false);

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Assembly == StubAssembly) return true;
            return !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (t.IsValueType && t.Assembly == StubAssembly) return v;
            if (!t.IsValueType && map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var item in (IList)v) nl.Add(CopyValue(item, map));
                return nl;
            }
            if (!IsSerializable(t)) return v;
            object n;
            if (t.IsValueType) n = v; // already a fresh box
            else
            {
                n = t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
            }
            for (var bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                CopyFields(bt, v, n, map, false);
            return n;
        }
    }
}
