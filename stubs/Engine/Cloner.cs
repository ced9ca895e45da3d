// Stand-in for the Unity engine: Object.Instantiate's deep copy and the serializer's field rules.
// A copied component is made with its constructor (field initializers run), then its serialized fields are copied:
// Object references into the copied tree point into the copy, others stay; [Serializable] data is deep-copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        // The fields the engine serializes: public or [SerializeField], not static, not [NonSerialized], of a
        // serializable type. Engine types keep their state in fields, all copied unless [NonSerialized].
        public static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                foreach (var t in chain)
                    foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (fi.IsDefined(typeof(NonSerializedAttribute)) || fi.IsInitOnly || fi.IsLiteral) continue;
                        bool engineType = t.Assembly == engine;
                        if (!engineType && !fi.IsPublic && fi.GetCustomAttribute<SerializeField>() == null) continue;
                        if (!engineType && !IsSerializable(fi.FieldType)) continue;
                        if (typeof(Delegate).IsAssignableFrom(fi.FieldType)) continue;
                        list.Add(fi);
                    }
                return fieldCache[type] = list.ToArray();
            }
        }

        public static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsPlainElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsPlainElement(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            if (t.Assembly == engine && t.IsValueType) return true;   // Vector3, Color...
            return t.IsDefined(typeof(SerializableAttribute), false);
        }
        static bool IsPlainElement(Type t) => !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);

        public static bool IsPlainClass(Type t) => t.IsClass && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t)
                                                 && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        public static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // The serializer never leaves nested data null: absent classes, lists, arrays and strings are made empty.
        public static void FillNulls(object obj, int depth = 0)
        {
            if (obj == null || depth > 10 || obj is Object && depth > 0) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft)) continue;
                var v = f.GetValue(obj);
                if (v == null)
                {
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (IsPlainClass(ft) || IsList(ft)) v = Create(ft);
                    else continue;
                    f.SetValue(obj, v);
                }
                if (ft.IsValueType && !ft.IsPrimitive && !ft.IsEnum && ft.Assembly != engine)
                {
                    FillNulls(v, depth + 1);
                    f.SetValue(obj, v);
                }
                else if (v is IList list && !(v is Array a && a.GetType().GetElementType().IsPrimitive))
                {
                    var et = ft.IsArray ? ft.GetElementType() : IsList(ft) ? ft.GetGenericArguments()[0] : null;
                    if (et == null || typeof(Object).IsAssignableFrom(et)) continue;
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null && et == typeof(string)) list[i] = "";
                        else if (list[i] == null && IsPlainClass(et)) list[i] = Create(et);
                        if (list[i] != null && (IsPlainClass(et) || et.IsValueType && !et.IsPrimitive && !et.IsEnum && et.Assembly != engine))
                        {
                            var item = list[i];
                            FillNulls(item, depth + 1);
                            list[i] = item;
                        }
                    }
                }
                else if (IsPlainClass(ft)) FillNulls(v, depth + 1);
            }
        }
        public static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    }

    internal static class Cloner
    {
        public static Object Instantiate(Object original, Vector3? position)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(srcRoot, map);
            foreach (var pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            root.name = srcRoot.name + "(Clone)";
            root.scene = Engine.ActiveScene;              // a new root of the active scene
            Engine.ActiveScene.roots.Add(root);
            root.transform.position = position ?? srcRoot.transform.position;
            Engine.Sync(root);                            // Awake/OnEnable now if active
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, null) { tag = src.tag };
            dst.active = src.active;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(nc);
                map[c] = nc;
            }
            foreach (var ch in src.transform.children)
            {
                var nch = CopyTree(ch.go, map);
                nch.transform.parentTr = dst.transform;
                dst.transform.children.Add(nch.transform);
            }
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialization.Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
        }

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            // In this stub a null value stays null in the clone. Unity's serializer instead gives
            // the clone an empty instance for a null [Serializable] class, list or array field.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // The copy is built from the value's runtime type, and declared goes unused. Unity
            // copies a plain class field without [SerializeReference] as its declared type, so a
            // derived instance held there comes back as the base type.
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth > 10) return null;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return na;
            }
            if (Serialization.IsList(t))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) nl.Add(CopyValue(item, t.GetGenericArguments()[0], map, depth + 1));
                return nl;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            // Unity keeps the listeners set in the inspector when it clones. Here the clone gets a
            // new empty event, so those listeners are dropped as well.
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return Activator.CreateInstance(t); // runtime listeners are not copied
            if (!Serialization.IsSerializable(t) && t.Assembly != typeof(Object).Assembly) return null;
            var copy = Serialization.Create(t);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
