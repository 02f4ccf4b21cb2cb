// Stand-in for UnityEngine.Resources and the asset classes. Text files load as TextAsset, prefab descriptors
// ("path.prefab") as prefab GameObjects, a ScriptableObject asset ("path.asset") from its serialized fields in JSON
// (as JsonUtility writes them); art is missing, so an art path gives a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (cache.TryGetValue(key, out Object o) && o) return o;
            string file = Path.Combine(EngineHost.ResourcesPath, path);
            bool wantsObject = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsObject && File.Exists(file + ".prefab"))
            {
                string pkey = path + "|prefab";
                var go = cache.TryGetValue(pkey, out Object p) && p ? (GameObject)p : Cloner.LoadPrefab(path, file + ".prefab", cache, pkey);
                o = type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file + ".asset"))
                o = (Object)System.Text.Json.JsonSerializer.Deserialize(File.ReadAllText(file + ".asset"), type, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
            else if ((type == typeof(Object) || type == typeof(TextAsset)) && (File.Exists(file + ".txt") || File.Exists(file + ".bytes")))
                o = new TextAsset(File.ReadAllBytes(File.Exists(file + ".txt") ? file + ".txt" : file + ".bytes")) { name = Path.GetFileName(path) };
            else o = Placeholder(type, Path.GetFileName(path));
            return cache[key] = o;
        }

        // A blank asset of an art type (textures, sounds, materials); none for text, prefabs or unknown types.
        internal static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Object) || type == typeof(TextAsset)
                || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>
        /// This stub does nothing, and the entry stays in the cache, while Unity frees the asset's
        /// loaded data.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        internal static void Clear() => cache.Clear();
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public byte[] bytes => data;
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Takes the size from a PNG header; other data is not an image.
        public bool LoadImage(byte[] data)
        {
            // Unity also decodes the pixels and accepts JPG data; this stub keeps no pixels and
            // gives false for JPG.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
        public void Apply() { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Any name gives a shader here, created once per name and kept; Unity gives null for a
            // shader it cannot find.
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Material() { shader = Shader.Find("Diffuse"); }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
