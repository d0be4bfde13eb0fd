// Stand-in for Unity's serializer: it fills the null serialized fields of scene and prefab objects
// as the loader would from the scene file (a child object named after the field, a new instance of
// a [Serializable] class, the ScriptableObject asset from Resources, an empty array or list), and it
// copies serialized fields when Instantiate clones an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// Nested [Serializable] classes and filler components stop at three levels here, while
        /// Unity's serialization depth limit is ten.
        /// </summary>
        const int MaxDepth = 3;
        static readonly Assembly stubs = typeof(Object).Assembly;

        internal static bool IsStandIn(Type t) => t.Assembly == stubs;

        /// <summary>
        /// Only the field's modifiers, attributes and delegate type are checked, so fields of types
        /// Unity will not serialize, such as a Dictionary, still count as serialized here.
        /// </summary>
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.IsDefined(typeof(SerializeReference), true)) &&
            !typeof(Delegate).IsAssignableFrom(f.FieldType);

        // The game's serialized fields of a type and its bases, down to the stand-in's classes.
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && !IsStandIn(t) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        // Unity serializes the game's own [Serializable] classes; not the framework's collections.
        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsSerializable && !(t.Namespace ?? "").StartsWith("System") && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) &&
            t != typeof(string) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        // ---- filling null fields ----

        internal static void FillScene(List<GameObject> made)
        {
            var built = made.ToList();
            foreach (var g in built)
                foreach (var c in g.components.ToArray())
                    if (!IsStandIn(c.GetType())) Fill(c, c.GetType(), g, built, 0);
        }

        static void Fill(object target, Type type, GameObject owner, List<GameObject> built, int depth)
        {
            foreach (var f in Fields(type))
            {
                var value = f.GetValue(target);
                if (value is Object o ? !Object.IsNull(o) : value != null) continue;
                // No scene sets a reference hidden from the inspector: the game's code finds it.
                if (f.IsDefined(typeof(HideInInspector), true) && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))) continue;
                var made = Make(f.FieldType, f.Name, owner, built, depth);
                if (made != null) f.SetValue(target, made);
            }
        }

        static object Make(Type ft, string name, GameObject owner, List<GameObject> built, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) return Activator.CreateInstance(ft);
            if (ft == typeof(GameObject)) return Child(owner, name);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract || ft.IsGenericTypeDefinition) return null;
                if (!IsStandIn(ft))
                {
                    // A component reference is given the first matching component on any loaded
                    // object not itself made by this filler, whereas a Unity scene file names the
                    // exact object it points to.
                    var existing = built.Where(g => !g.destroyed && !g.filled).SelectMany(g => g.components).FirstOrDefault(c => ft.IsInstanceOfType(c));
                    if (existing != null) return existing;
                }
                if (depth >= MaxDepth) return null;
                var child = Child(owner, name);
                var comp = child.AddComponent(ft);
                if (!IsStandIn(ft)) Fill(comp, ft, child, built, depth + 1);
                return comp;
            }
            // A ScriptableObject reference gets whatever Resources.Asset returns for the field's
            // type, not an asset chosen by a scene file.
            if (typeof(ScriptableObject).IsAssignableFrom(ft)) return ft.IsAbstract ? null : Resources.Asset(ft);
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract) return null;
                // Any other concrete asset type gets a new empty instance named after the field,
                // not an asset loaded from disk.
                var asset = (Object)Activator.CreateInstance(ft, true);
                asset.name = name;
                return asset;
            }
            if (IsSerializableClass(ft) && depth < MaxDepth)
            {
                var inst = Activator.CreateInstance(ft, true);
                GameObject holder = null;
                foreach (var f in Fields(ft))
                {
                    var v = f.GetValue(inst);
                    if (v is Object o ? !Object.IsNull(o) : v != null) continue;
                    bool needsObject = f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType);
                    if (needsObject && holder == null) holder = Child(owner, name);
                    var made = Make(f.FieldType, f.Name, holder ?? owner, built, depth + 1);
                    if (made != null) f.SetValue(inst, made);
                }
                return inst;
            }
            return null;
        }

        static GameObject Child(GameObject owner, string name)
        {
            var g = new GameObject(name) { filled = true };
            if (owner.transform is RectTransform) g.AddComponent<RectTransform>();
            g.transform.parentT = owner.transform;
            owner.transform.children.Add(g.transform);
            return g;
        }

        // ---- cloning ----

        internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var copy = Shell(src, null, map);
            foreach (var kv in map.ToList())
                if (kv.Key is Component from) CopyFields(from, kv.Value, from.GetType(), map);
            return copy;
        }

        static GameObject Shell(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name) { cloning = true, filled = src.filled };
            dst.tag = src.tag;
            dst.layer = src.layer;
            if (!src.activeSelf) dst.SetActiveQuiet(false);
            if (src.transform is RectTransform) dst.AddComponent<RectTransform>();
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null)
            {
                dst.transform.parentT = parent;
                parent.children.Add(dst.transform);
            }
            foreach (var c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = dst;
                if (c is Behaviour b) ((Behaviour)nc).isEnabled = b.isEnabled;
                dst.components.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in src.transform.children.ToArray())
                if (!ch.destroyed) Shell(ch.gameObject, dst.transform, map);
            return dst;
        }

        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsNotSerialized) continue;
                    if (IsStandIn(t) ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : IsSerialized(f)) yield return f;
                }
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            foreach (var f in CopiedFields(type))
            {
                if (f.IsInitOnly)
                {
                    // A readonly list of a stand-in keeps its own instance; its items are copied in.
                    if (f.GetValue(from) is IList src && f.GetValue(to) is IList dst && !f.FieldType.IsArray)
                    {
                        dst.Clear();
                        foreach (var x in src) dst.Add(CopyValue(x, map, false));
                    }
                    continue;
                }
                var old = f.GetValue(from);
                var copy = CopyValue(old, map, false);
                // A stand-in's own helper objects that Unity would not serialize keep the new instance's.
                if (copy != null || old == null || old is Object) f.SetValue(to, copy);
            }
        }

        internal static object CopyValue(object v, Dictionary<object, object> map, bool top)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            var t = v.GetType();
            if (v is Object && !top) return v;
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (t.IsValueType)
            {
                // The game's [Serializable] structs are copied field by field, so their references point into the copy.
                if (IsStandIn(t) || !t.IsSerializable || (t.Namespace ?? "").StartsWith("System")) return v;
                var s = Activator.CreateInstance(t);
                CopyFields(v, s, t, map);
                return s;
            }
            if (v is UnityEventBase ev) return ev.CloneFor(map);
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, false), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) nl.Add(CopyValue(x, map, false));
                return nl;
            }
            if (top || IsSerializableClass(t))
            {
                var n = Activator.CreateInstance(t, true);
                map[v] = n;
                CopyFields(v, n, t, map);
                return n;
            }
            return null;
        }

        internal static ScriptableObject CloneAsset(ScriptableObject so) => (ScriptableObject)CopyValue(so, new Dictionary<object, object>(), true);
    }
}
