// Part of the stand-in for UnityEngine.Object.Instantiate (Unity engine is not available here): clones a
// GameObject hierarchy with its components the way Unity's serialization-based copy does. Game types: public and
// [SerializeField] fields of serializable types (primitives, enums, strings, Unity objects, Unity structs,
// [Serializable] classes/structs, arrays and List<T> of those), plain objects/lists/arrays copied deeply.
// Stand-in (this assembly's) types: every field but delegates. References to objects inside the cloned
// hierarchy point at the clones; other references are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050
namespace UnityEngine
{
    internal static class ObjectCloner
    {
        static readonly Assembly s_StubAssembly = typeof(Object).Assembly;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;

        struct FieldPlan { public FieldInfo Field; public bool Stub; }
        static readonly Dictionary<Type, FieldPlan[]> s_Plans = new Dictionary<Type, FieldPlan[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool hasPos, Vector3 pos, Quaternion rot)
        {
            if (original is null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if (parent is object && parent.m_Destroyed) parent = null;
            if (!(original is GameObject) && !(original is Component)) return CloneAsset(original);

            GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var dst = CloneStructure(srcGo, map, true);
            dst.name = srcGo.name + "(Clone)";
            foreach (var kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map, 0);

            var t = dst.m_Transform;
            var st = srcGo.m_Transform;
            if (parent is object) { t.m_Parent = parent; parent.m_Children.Add(t); }
            if (hasPos) { t.position = pos; t.rotation = rot; }
            else if (parent is null) { t.m_LocalPosition = st.position; t.m_LocalRotation = st.rotation; }
            else if (worldSpace) { t.position = st.position; t.rotation = st.rotation; }

            dst.m_Constructing = false;
            Engine.RefreshTree(dst);
            return original is GameObject ? dst : (Object)map[original];
        }

        static GameObject CloneStructure(GameObject src, Dictionary<object, object> map, bool root)
        {
            var dst = new GameObject(src.name, root);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            // Both sides are typed RectTransform: in this stub every GameObject's transform is a
            // RectTransform, whereas in Unity most GameObjects carry a plain Transform. Because of
            // this, the anchor, pivot and size fields are copied for every object.
            RectTransform s = src.m_Transform, d = dst.m_Transform;
            map[s] = d;
            d.m_LocalPosition = s.m_LocalPosition;
            d.m_LocalRotation = s.m_LocalRotation;
            d.m_LocalScale = s.m_LocalScale;
            d.m_SizeDelta = s.m_SizeDelta;
            d.m_AnchorMin = s.m_AnchorMin;
            d.m_AnchorMax = s.m_AnchorMax;
            d.m_Pivot = s.m_Pivot;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = dst;
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                dst.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in src.m_Transform.m_Children)
            {
                if (ch.m_Destroyed) continue;
                var dc = CloneStructure(ch.m_GameObject, map, false);
                dc.m_Transform.m_Parent = d;
                d.m_Children.Add(dc.m_Transform);
            }
            return dst;
        }

        static Object CloneAsset(Object original)
        {
            var t = original.GetType();
            var n = (Object)CreatePlain(t);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = n };
            CopyFields(original, n, t, map, 0);
            n.name = original.name + "(Clone)";
            if (n is ScriptableObject so) so.EngineCreated();
            return n;
        }

        static bool IsStopType(Type c) => c == typeof(Object) || c == typeof(Component) || c == typeof(Behaviour)
            || c == typeof(MonoBehaviour) || c == typeof(ScriptableObject) || c == typeof(object) || c == typeof(ValueType);

        static FieldPlan[] Plan(Type type)
        {
            if (s_Plans.TryGetValue(type, out var p)) return p;
            var list = new List<FieldPlan>();
            for (var c = type; c != null && !IsStopType(c); c = c.BaseType)
            {
                bool stub = c.Assembly == s_StubAssembly;
                foreach (var f in c.GetFields(Declared))
                {
                    if (f.IsLiteral || f.IsStatic || HasDelegate(f.FieldType)) continue;
                    if (!stub)
                    {
                        if (f.IsInitOnly || f.IsNotSerialized) continue;
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (!GameSerializable(f.FieldType, true)) continue;
                    }
                    list.Add(new FieldPlan { Field = f, Stub = stub });
                }
            }
            p = list.ToArray();
            s_Plans[type] = p;
            return p;
        }

        static bool HasDelegate(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return true;
            if (t.IsArray) return HasDelegate(t.GetElementType());
            if (t.IsGenericType) foreach (var a in t.GetGenericArguments()) if (HasDelegate(a)) return true;
            return false;
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>Would Unity serialize a field of this type?</summary>
        internal static bool GameSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && GameSerializable(t.GetElementType(), false);
            if (IsList(t)) return allowCollection && GameSerializable(t.GetGenericArguments()[0], false);
            if (t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition || t.IsPointer) return false;
            if (t.Assembly == s_StubAssembly) return true;
            string ns = t.Namespace ?? "";
            if (ns.StartsWith("System") || ns.StartsWith("Newtonsoft") || ns.StartsWith("Microsoft")) return false;
            return t.IsSerializable;
        }

        static object CreatePlain(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (var fp in Plan(type))
            {
                object v = fp.Field.GetValue(src);
                object nv = CopyValue(v, fp.Field.FieldType, map, fp.Stub, depth);
                fp.Field.SetValue(dst, nv);
            }
        }

        static object CopyValue(object v, Type declared, Dictionary<object, object> map, bool stub, int depth)
        {
            if (v == null)
            {
                if (stub) return null;
                // Unity's serialized fields are never null after a copy: empty strings, arrays and lists, new plain objects
                if (declared == typeof(string)) return "";
                if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
                if (IsList(declared)) return Activator.CreateInstance(declared);
                if (declared.IsClass && !typeof(Object).IsAssignableFrom(declared) && !declared.IsAbstract && depth < MaxDepth
                    && GameSerializable(declared, false))
                    return CreatePlain(declared);
                return null;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            if (v is Delegate) return null;
            if (t.IsArray)
            {
                var a = (Array)v;
                if (t.GetArrayRank() != 1) return stub ? a.Clone() : v;
                var et = t.GetElementType();
                var na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), et, map, stub, depth + 1), i);
                return na;
            }
            if (IsList(t))
            {
                var et = t.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, et, map, stub, depth + 1));
                return nl;
            }
            if (stub && v is IDictionary dict && t.IsGenericType)
            {
                var args = t.GetGenericArguments();
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict)
                    nd[CopyValue(e.Key, args[0], map, true, depth + 1)] = CopyValue(e.Value, args[1], map, true, depth + 1);
                return nd;
            }
            if (depth >= MaxDepth) return stub ? v : null;
            if (t.IsValueType)
            {
                if (t.Assembly == s_StubAssembly || (t.Namespace ?? "").StartsWith("System")) return v;
                object box = CreatePlain(t);
                CopyFields(v, box, t, map, depth + 1);
                return box;
            }
            string ns = t.Namespace ?? "";
            if (ns.StartsWith("System") || ns.StartsWith("Newtonsoft")) return v;   // other collections: shared
            if (!stub && !GameSerializable(t, false)) return v;
            var n = CreatePlain(t);
            CopyFields(v, n, t, map, depth + 1);
            return n;
        }
    }
}
