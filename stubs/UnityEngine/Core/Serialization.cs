// Stand-in for Unity's serialization of scene and prefab files: filling fields a file would have set, and Instantiate's copy (Unity engine, not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    internal static class Serialization
    {
        const int MaxDepth = 4;
        static readonly Dictionary<Type, FieldInfo[]> copyFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> fillFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> plainFields = new Dictionary<Type, FieldInfo[]>();
        static readonly object Skip = new object();

        static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static bool IsBase(Type t)
        {
            return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        /// <summary>Fields Instantiate copies: serialized ones of the game's classes, all non-readonly ones of the engine's own.</summary>
        static FieldInfo[] CopyFieldsOf(Type type)
        {
            if (copyFields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; !IsBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsEngine(t))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) list.Add(f);
                    }
                    else if (IsSerialized(f) && SerializableType(f.FieldType)) list.Add(f);
                }
            return copyFields[type] = list.ToArray();
        }

        /// <summary>Serialized fields of the game's classes (the scene/prefab file would have set them).</summary>
        static FieldInfo[] FillFieldsOf(Type type)
        {
            if (fillFields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            if (typeof(MonoBehaviour).IsAssignableFrom(type))
                for (var t = type; !IsBase(t); t = t.BaseType)
                {
                    if (IsEngine(t)) continue;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsSerialized(f) && SerializableType(f.FieldType)) list.Add(f);
                }
            return fillFields[type] = list.ToArray();
        }

        static FieldInfo[] PlainFieldsOf(Type type)
        {
            if (plainFields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f) && SerializableType(f.FieldType)) list.Add(f);
            return plainFields[type] = list.ToArray();
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.Name == "UnityEventBase") return true;
            return false;
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && SerializableType(t.GetElementType());
            if (IsList(t)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition) return false;
            if (t.IsValueType) return IsEngine(t) || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) || IsUnityEvent(t);
        }

        static object NewPlain(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // Instantiate's copy
        internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in CopyFieldsOf(src.GetType()))
            {
                var v = CopyValue(f.FieldType, f.GetValue(src), map, 0);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object CopyValue(Type declared, object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            if (value is Delegate) return Skip;
            // A UnityEvent is replaced by an empty one, so the copy loses the persistent listeners
            // that Unity's Instantiate carries over.
            if (IsUnityEvent(t)) return NewPlain(t);
            if (depth > 8) return Skip;
            if (t.IsArray)
            {
                var a = (Array)value;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    var e = CopyValue(t.GetElementType(), a.GetValue(i), map, depth + 1);
                    copy.SetValue(e == Skip ? null : e, i);
                }
                return copy;
            }
            if (IsList(t))
            {
                var l = (IList)value;
                var copy = (IList)Activator.CreateInstance(t);
                var et = t.GetGenericArguments()[0];
                foreach (var item in l)
                {
                    var e = CopyValue(et, item, map, depth + 1);
                    copy.Add(e == Skip ? null : e);
                }
                return copy;
            }
            // Structs are returned as they are, so an object reference held inside a serializable
            // struct still points at the original, whereas Unity's Instantiate remaps such
            // references inside the copied hierarchy to the copies.
            if (t.IsValueType) return value;
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = NewPlain(t);
                foreach (var f in PlainFieldsOf(t))
                {
                    var e = CopyValue(f.FieldType, f.GetValue(value), map, depth + 1);
                    if (e != Skip) f.SetValue(copy, e);
                }
                return copy;
            }
            return Skip;
        }

        // Fill (the scene/prefab file stand-in)
        internal static void Fill(Component c, int depth)
        {
            if (c.filled || c.destroyed) return;
            c.filled = true;
            foreach (var f in FillFieldsOf(c.GetType()))
            {
                var cur = f.GetValue(c);
                if (cur != null) continue;
                var v = FillValue(c, f, depth);
                if (v != null) f.SetValue(c, v);
            }
        }

        /// <summary>
        /// An empty reference field gets a descendant named after the field, a new child with that
        /// name, the single other matching component in scope, or a placeholder asset, whereas
        /// Unity leaves a reference the file did not assign as null. Strings, arrays, lists and
        /// plain serializable classes get empty values, as Unity's serializer gives them.
        /// </summary>
        static object FillValue(Component c, FieldInfo f, int depth)
        {
            var ft = f.FieldType;
            if (ft == typeof(string)) return "";
            if (ft == typeof(GameObject)) return (ChildNamed(c.gameObject, f.Name) ?? NewChild(c.gameObject, f.Name)).gameObject;
            if (typeof(Transform).IsAssignableFrom(ft)) return ChildNamed(c.gameObject, f.Name) ?? NewChild(c.gameObject, f.Name);
            if (typeof(Component).IsAssignableFrom(ft)) return FillComponent(c, f, depth);
            if (typeof(Object).IsAssignableFrom(ft)) return ft.IsAbstract ? null : Assets.Placeholder(ft, f.Name);
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (IsList(ft)) return Activator.CreateInstance(ft);
            if (!ft.IsValueType && !ft.IsAbstract) return NewPlain(ft);
            return null;
        }

        static Component FillComponent(Component c, FieldInfo f, int depth)
        {
            var ft = f.FieldType;
            bool concrete = Engine.IsConcreteComponent(ft);
            var named = ChildNamed(c.gameObject, f.Name);
            if (named != null)
            {
                var have = Engine.FirstOf(named.gameObject, ft);
                if (have != null) return have;
                if (concrete && depth < MaxDepth) return Add(named.gameObject, ft, depth);
            }
            Component only = null;
            int count = 0;
            foreach (var other in InScope(c.gameObject, ft))
            {
                if (other == c) continue;
                only = other;
                if (++count > 1) break;
            }
            if (count == 1) return only;
            if (!concrete || depth >= MaxDepth) return null;
            return Add(NewChild(c.gameObject, f.Name).gameObject, ft, depth);
        }

        static Component Add(GameObject go, Type t, int depth)
        {
            return Engine.AddComponent(go, t, false, depth + 1 <= MaxDepth ? depth + 1 : -1) ?? null;
        }

        static IEnumerable<Component> InScope(GameObject go, Type t)
        {
            if (go.IsTemplate)
            {
                foreach (var c in Engine.InChildren(go.transform.root.gameObject, t, true)) yield return c;
                yield break;
            }
            foreach (var o in Engine.LiveObjects(true))
                foreach (var c in o.components)
                    if (!c.destroyed && t.IsInstanceOfType(c)) yield return c;
        }

        static Transform ChildNamed(GameObject go, string name)
        {
            var queue = new Queue<Transform>(go.transform.children);
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                if (t.destroyed) continue;
                if (t.gameObject.name == name) return t;
                foreach (var ch in t.children) queue.Enqueue(ch);
            }
            return null;
        }

        static Transform NewChild(GameObject go, string name)
        {
            var g = new GameObject(name);
            g.layer = go.layer;
            g.transform.SetParent(go.transform, false);
            return g.transform;
        }

        /// <summary>Fills every not yet filled component of the live scene objects (after a scene build).</summary>
        internal static void FillScene()
        {
            foreach (var go in Engine.LiveObjects(true))
                foreach (var c in go.components.ToArray()) if (!c.filled) Fill(c, 0);
        }

        internal static void FillTree(GameObject root)
        {
            foreach (var c in Engine.InChildren(root, typeof(Component), true)) if (!c.filled) Fill(c, 0);
        }
    }
}
