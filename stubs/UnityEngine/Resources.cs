// Stand-in for UnityEngine.Resources: shipped assets are JSON files under rootPath; a missing path gives a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction { }

    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset) { this.asset = asset; }
        public Object asset { get; }
    }

    public static class Resources
    {
        public static string rootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly Dictionary<string, Object> shipped = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>
        /// The asset is loaded at once, so the returned request already holds it, unlike Unity,
        /// where a ResourceRequest completes over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load<T>(path));

        public static Object[] LoadAll(string path) => All(path).ToArray();

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (Object a in All(path))
                if (Fit(a, typeof(T), false) is T t) list.Add(t);
            return list.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // This only drops the cache entry, so a later Load of that path reads the file again
            // into a new object; a prefab is accepted too, unlike Unity, which refuses to unload
            // GameObjects and components.
            foreach (var e in new List<KeyValuePair<string, Object>>(shipped))
                if ((object)e.Value == assetToUnload) shipped.Remove(e.Key);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Both caches are cleared at once whether or not their assets are still referenced, so
            // later loads give new objects even for assets still in use; Unity unloads only
            // unreferenced assets, and the operation it returns completes over later frames.
            shipped.Clear();
            blanks.Clear();
            return new AsyncOperation();
        }

        static Object Load(string path, Type type)
        {
            if (Shipped(path) is Object asset) return Fit(asset, type, true);
            if (type == typeof(Object))
                type = path.StartsWith("Sounds/") ? typeof(AudioClip) : path.StartsWith("Animations/") ? typeof(AnimationClip) : typeof(GameObject);
            bool prefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (!prefab && !Placeholders.IsArt(type)) return null;
            var key = (path, prefab ? typeof(GameObject) : type);
            if (!blanks.TryGetValue(key, out Object blank) || !blank)
                blanks[key] = blank = Blank(LastSegment(path), type);
            return Fit(blank, type, true);
        }

        // An asset as the type asked for: itself, or the component of a prefab (on a placeholder, added when missing).
        static Object Fit(Object asset, Type type, bool add)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (!(asset is GameObject go) || !typeof(Component).IsAssignableFrom(type)) return null;
            return go.FindComponent(type) ?? (add ? Placeholders.Add(go, type) : null);
        }

        // A blank of the type asked for: a placeholder prefab (carrying the component), a ScriptableObject or a blank asset.
        static Object Blank(string name, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                return Placeholders.NewPrefab(name, type == typeof(GameObject) || typeof(Transform).IsAssignableFrom(type) ? null : type);
            return type.IsAbstract || type == typeof(Object) ? null : Placeholders.NewAsset(type, name);
        }

        static string LastSegment(string path) => path.Substring(path.LastIndexOf('/') + 1);

        static List<Object> All(string path)
        {
            var paths = new List<string>();
            string dir = Path.Combine(rootPath, path);
            if (File.Exists(dir + ".json")) paths.Add(path);
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories))
                    paths.Add(Path.GetRelativePath(rootPath, f).Replace('\\', '/')[..^5]);
            paths.Sort(StringComparer.Ordinal);
            var list = new List<Object>();
            foreach (string p in paths)
                if (Shipped(p) is Object a) list.Add(a);
            return list;
        }

        // The shipped asset at path (cached), or null when there is no file.
        static Object Shipped(string path)
        {
            if (shipped.TryGetValue(path, out Object cached) && cached) return cached;
            string file = Path.Combine(rootPath, path + ".json");
            if (!File.Exists(file)) return null;
            var o = JsonNode.Parse(File.ReadAllText(file)).AsObject();
            Type type = FindType((string)o["$type"], typeof(Object))
                ?? throw new UnityException("Unknown asset type '" + o["$type"] + "' in " + file);
            Object asset = Blank(LastSegment(path), type);
            shipped[path] = asset;
            Fill(asset, type, o);
            return asset;
        }

        // A prefab's fields are those of the component it carries; "$components" lists the others it carries, in order;
        // "$children" maps child names to children given the same way; "$size" is a RectTransform's size; "$active": false
        // makes an object inactive. The whole tree is built before any field is read, so that a field may name an object of
        // the prefab by its path ("./Child/Sub").
        static void Fill(Object asset, Type type, JsonObject o)
        {
            var reads = new List<(object, JsonObject)>();
            Build(asset, type, o, reads);
            Transform root = (asset as GameObject)?.transform;
            foreach (var (target, fields) in reads) SerializedJson.ReadFields(fields, target, (n, t) => ReadRef(n, t, root));
        }

        static void Build(Object asset, Type type, JsonObject o, List<(object, JsonObject)> reads)
        {
            object target = asset is GameObject go && type != typeof(GameObject) ? Fit(go, type, false) : asset;
            if (target != null) reads.Add((target, o));
            if (!(asset is GameObject owner)) return;
            if (o["$components"] is JsonArray more)
                foreach (JsonNode n in more)
                    if (FindType((string)n["$type"], typeof(Component)) is Type t) reads.Add((owner.AddComponent(t), n.AsObject()));
            if (o["$size"] is JsonArray size && owner.transform is RectTransform rt) rt.sizeDelta = new Vector2((float)size[0], (float)size[1]);
            if (o["$active"] is JsonNode active) owner.m_Active = (bool)active;
            if (o["$children"] is JsonObject children)
                foreach (var c in children)
                {
                    GameObject child = owner.transform.Find(c.Key).gameObject;
                    Type t = FindType((string)c.Value["$type"], typeof(Component));
                    if (t != null && child.FindComponent(t) == null) child.AddComponent(t);
                    Build(child, t ?? typeof(GameObject), c.Value.AsObject(), reads);
                }
        }

        // An object-reference field: "./path" names an object of the same prefab; another string names a Resources path
        // (else a blank named so); an object is an inline instance.
        static Object ReadRef(JsonNode n, Type type, Transform root)
        {
            if (n == null) return null;
            if (n is JsonObject o)
            {
                Type t = o["$type"] == null ? type : FindType((string)o["$type"], type);
                if (t == null) return null;
                Object inline = Blank((string)o["name"] ?? "", t);
                if (inline != null) Fill(inline, t, o);
                return Fit(inline, type, true);
            }
            string path = (string)n;
            if (root != null && path.StartsWith("./")) return Fit(root.Find(path.Substring(2)).gameObject, type, true);
            if (Shipped(path) is Object asset) return Fit(asset, type, true);
            Object blank = Blank(LastSegment(path), type);
            return blank == null ? null : Fit(blank, type, true);
        }

        static Type FindType(string name, Type baseType)
        {
            if (name == null) return null;
            if (!types.TryGetValue(name, out Type found))
            {
                Type byName = null;
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { all = e.Types; }
                    foreach (Type t in all)
                    {
                        if (t == null || !typeof(Object).IsAssignableFrom(t) && !t.IsDefined(typeof(SerializableAttribute), false)) continue;
                        if (t.FullName == name) found = t;
                        else if (t.Name == name) byName ??= t;
                    }
                }
                types[name] = found ??= byName;
            }
            return found != null && baseType.IsAssignableFrom(found) ? found : null;
        }
    }
}
