// Stand-in for UnityEngine.Resources and ScriptableObject: a prefab path builds the host's
// registered prefab; a data asset (a ScriptableObject type) is read from src/Resources/<Type>.json,
// copied beside the game's binaries, once per run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(Type, string), ScriptableObject> assets = new Dictionary<(Type, string), ScriptableObject>();

        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Engine.LoadPrefab(path);

        public static T Load<T>(string path) where T : Object
        {
            // A ScriptableObject type always yields an instance, left empty when there is no JSON
            // file; Unity returns null for a path with no asset.
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T))) return (T)(Object)Asset(typeof(T), path);
            var prefab = Engine.LoadPrefab(path);
            if (prefab == null) return null;
            if (prefab is T t) return t;
            return prefab.GetComponent<T>();
        }

        public static Object Load(string path, Type type) =>
            typeof(ScriptableObject).IsAssignableFrom(type) ? Asset(type, path) : (Object)Engine.LoadPrefab(path);

        public static T[] LoadAll<T>(string path) where T : Object =>
            Engine.LoadPrefabs(path).Select(p => p is T t ? t : p.GetComponent<T>()).Where(x => x != null).ToArray();

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.AllObjects(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.AllObjects(type).ToArray();

        /// <summary>
        /// Does nothing here; Unity frees unreferenced assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            // Builds a new empty object named by the path; Unity returns an existing built-in
            // asset.
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }

        internal static IEnumerable<Object> LoadedAssets() => assets.Values;

        internal static void ClearAssets() => assets.Clear();

        /// <summary>The asset at a path (by default the type's name), from its JSON file when there is one; loaded once.</summary>
        internal static ScriptableObject Asset(Type type, string path = null)
        {
            path = path ?? type.Name;
            if (assets.TryGetValue((type, path), out var a) && !a.destroyed) return a;
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = Path.GetFileName(path);
            var file = Path.Combine(Folder, path + ".json");
            if (File.Exists(file)) JsonConvert.PopulateObject(File.ReadAllText(file), so, Settings);
            assets[(type, path)] = so;
            return so;
        }

        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        // Unity's rule: public fields and [SerializeField] private ones; no properties; no engine objects,
        // but a GameObject field may name a host prefab by its path, as an asset refers to a prefab.
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t) =>
                Serializer.Fields(t).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(GameObject)).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                if (p.PropertyType == typeof(GameObject)) p.Converter = new PrefabPath();
                return p;
            }
        }

        class PrefabPath : JsonConverter
        {
            public override bool CanConvert(Type t) => t == typeof(GameObject);
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s) => r.Value is string path ? Engine.LoadPrefab(path) : null;
            public override void WriteJson(JsonWriter w, object value, JsonSerializer s) => w.WriteNull();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }
}
