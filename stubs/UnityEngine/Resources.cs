// Stand-in for UnityEngine.Resources (Unity engine is not available here): GameObject prefabs registered by the scene
// code (Resources.Register, not a Unity API), ScriptableObjects from <Root>/<path>.json, TextAssets from
// <Root>/<path>.txt, and blank named placeholders for art (Sprite, AudioClip, Material, Texture, GameObject...).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Stand-in setting: folder holding the JSON/text assets. Default: "Resources" next to the program
        /// (or, if not there, the first src/Assets/Resources found next to it or up from it or the working folder).</summary>
        public static string Root = DefaultRoot();

        static string DefaultRoot()
        {
            string primary = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (Directory.Exists(primary)) return primary;
            foreach (var start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
            {
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    var c = Path.Combine(d.FullName, "src", "Assets", "Resources");
                    if (Directory.Exists(c)) return c;
                }
            }
            return primary;
        }

        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        /// <summary>Stand-in hook: registers `prefab` (made a template, see Engine.MakePrefab) under `path`.</summary>
        public static void Register(string path, GameObject prefab)
        {
            Engine.MakePrefab(prefab);
            s_Prefabs[Norm(path)] = prefab;
        }

        internal static void ResetState()
        {
            s_Prefabs.Clear();
            s_Cache.Clear();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            path = Norm(path);
            if (type == null) type = typeof(Object);

            if (s_Prefabs.TryGetValue(path, out var prefab) && prefab)
            {
                if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
                if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            }
            if (s_Cache.TryGetValue((path, type), out var cached) && cached) return cached;

            Object result = null;
            string file = Path.Combine(Root, path);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (File.Exists(file + ".json"))
                {
                    var so = ScriptableObject.CreateInstance(type);
                    try { JsonConvert.PopulateObject(File.ReadAllText(file + ".json"), so, UnityJson.Settings); }
                    catch (Exception e) { Debug.LogError($"Resources.Load: bad JSON in {path}.json: {e.Message}"); }
                    so.name = LastPart(path);
                    result = so;
                }
            }
            else if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (var ext in new[] { ".txt", ".json", ".bytes", ".csv", "" })
                {
                    if (ext == "" && !Path.HasExtension(file)) continue;
                    if (File.Exists(file + ext)) { result = new TextAsset(File.ReadAllText(file + ext)) { name = LastPart(path) }; break; }
                }
                if (result is null && type == typeof(Object)) result = Placeholder(path, type);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                result = null;   // no prefab registered with that component
            }
            else
            {
                // Unity returns null for an asset that is not there. Here this branch, and an
                // Object load with no matching file, instead yield a blank placeholder named after
                // the last path part, so "ui/icon" gives an object named "icon".
                result = Placeholder(path, type);
            }
            if (result is null)
            {
                Debug.LogWarning($"Resources.Load: nothing at '{path}' for {type.Name}");
                return null;
            }
            s_Cache[(path, type)] = result;
            return result;
        }

        static string LastPart(string path) { int i = path.LastIndexOf('/'); return i >= 0 ? path.Substring(i + 1) : path; }

        static Object Placeholder(string path, Type type)
        {
            string n = LastPart(path);
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                var go = new GameObject(n);
                Engine.MakePrefab(go);
                return go;
            }
            if (type == typeof(Sprite)) return new Sprite { name = n, texture = new Texture2D { name = n } };
            if (type.IsAbstract) return null;
            try
            {
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = n;
                return o;
            }
            catch { return null; }
        }
    }
}
