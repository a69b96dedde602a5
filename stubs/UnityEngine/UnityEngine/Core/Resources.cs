// Stand-in for the Unity engine (UnityEngine), not the product: Resources, the assets in the Resources folder beside the game assembly.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StbImageSharp;

namespace UnityEngine
{
    /// <summary>
    /// Reads Resources/&lt;path&gt;.json (a ScriptableObject filled like JsonUtility; a field holding an asset holds its
    /// Resources path, or a placeholder name that gives a blank object of the field's type with that name),
    /// Resources/&lt;path&gt;.png (a Texture2D, or a Sprite of the whole texture), and the host's registered prefabs.
    /// An asset path loaded twice gives the same object.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        private static readonly Dictionary<(string, Type), Object> s_placeholders = new Dictionary<(string, Type), Object>();
        private static JsonSerializerSettings s_settings;

        private static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            path = Normalize(path);

            if (Host.TryGetPrefab(path, out var prefab))
            {
                if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
                    return prefab.GetComponent(type);
                return type.IsInstanceOfType(prefab) ? prefab : null;
            }

            var file = Path.Combine(Folder, path);
            bool wantsImage = typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite);
            if (!wantsImage && File.Exists(file + ".json"))
            {
                var asset = LoadJsonAsset(path, file + ".json", type);
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            if (File.Exists(file + ".png"))
            {
                if (type == typeof(Sprite))
                    return LoadSprite(path, file + ".png");
                var texture = LoadTexture(path, file + ".png");
                return type.IsInstanceOfType(texture) ? texture : null;
            }
            return null;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest { _path = path, _type = type };
            return AsyncOperations.Queue(request, () => request._asset = Load(path, type));
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // Unity rejects GameObjects and components here with an error; this stub accepts any
            // object and only drops it, or a sprite made from that texture, from its cache, so a
            // later Load of the same path makes a new object.
            if (ReferenceEquals(assetToUnload, null))
                return;
            foreach (var pair in new List<KeyValuePair<string, Object>>(s_assets))
                if (ReferenceEquals(pair.Value, assetToUnload) || (pair.Value is Sprite sprite && ReferenceEquals(sprite.texture, assetToUnload)))
                    s_assets.Remove(pair.Key);
        }

        /// <summary>Every asset loaded is still referenced by the cache, which is what a reload must give: nothing to unload.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return AsyncOperations.Queue(new AsyncOperation(), null);
        }

        internal static void ClearCache()
        {
            s_assets.Clear();
            s_placeholders.Clear();
        }

        private static string Normalize(string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            // A trailing .json or .png is stripped so the path still finds its file; Unity expects
            // paths without an extension and finds nothing when one is given.
            if (path.EndsWith(".json", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                path = path.Substring(0, path.LastIndexOf('.'));
            return path;
        }

        private static string AssetName(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        // Images

        private static Texture2D LoadTexture(string path, string file)
        {
            if (s_assets.TryGetValue(path + ".png", out var cached) && cached)
                return (Texture2D)cached;
            ImageResult image;
            using (var stream = File.OpenRead(file))
                image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
            int w = image.Width;
            int h = image.Height;
            var pixels = new Color32[w * h];
            // PNG rows start at the top; Unity's row 0 is the bottom one.
            for (int y = 0; y < h; y++)
            {
                int src = (h - 1 - y) * w * 4;
                for (int x = 0; x < w; x++)
                {
                    int i = src + x * 4;
                    pixels[y * w + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            var texture = new Texture2D(w, h);
            texture.SetPixels32(pixels);
            texture.Apply();
            texture.name = AssetName(path);
            s_assets[path + ".png"] = texture;
            return texture;
        }

        private static Sprite LoadSprite(string path, string file)
        {
            if (s_assets.TryGetValue(path + ".sprite", out var cached) && cached)
                return (Sprite)cached;
            var texture = LoadTexture(path, file);
            var sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = texture.name;
            s_assets[path + ".sprite"] = sprite;
            return sprite;
        }

        // Data assets

        private static Object LoadJsonAsset(string path, string file, Type requested)
        {
            if (s_assets.TryGetValue(path + ".json", out var cached) && cached)
                return cached;
            var json = JObject.Parse(File.ReadAllText(file));
            var type = AssetType(json, requested, path);
            if (type == null)
                return null;
            var asset = (ScriptableObject)Engine.CreateInstance(type);
            asset.name = AssetName(path);
            // Cached before it is filled, so assets that name each other resolve to the same objects.
            s_assets[path + ".json"] = asset;
            json.Remove("m_Script");
            JsonConvert.PopulateObject(json.ToString(), asset, Settings);
            FieldRules.FillNulls(asset);
            Lifecycle.AwakeAndEnableAsset(asset);
            return asset;
        }

        /// <summary>
        /// The asset's class: the requested one when it is concrete; otherwise the class named by the "m_Script" key,
        /// as Unity's asset files name their script.
        /// </summary>
        private static Type AssetType(JObject json, Type requested, string path)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(requested) && !requested.IsAbstract && requested != typeof(ScriptableObject))
                return requested;
            var script = json.Value<string>("m_Script");
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = assembly.GetType(script ?? "");
                if (type != null && typeof(ScriptableObject).IsAssignableFrom(type) && requested.IsAssignableFrom(type))
                    return type;
            }
            Debug.LogError("Resources: cannot tell the class of the asset '" + path + "' (give it an \"m_Script\" key).");
            return null;
        }

        private static JsonSerializerSettings Settings
        {
            get
            {
                if (s_settings == null)
                    s_settings = UnityJson.Settings(new AssetReferenceConverter());
                return s_settings;
            }
        }

        /// <summary>An asset field: the Resources path of an asset, or a placeholder name.</summary>
        internal static Object Resolve(string path, Type fieldType)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var asset = Load(path, fieldType);
            if (asset != null)
                return asset;
            return Placeholder(Normalize(path), fieldType);
        }

        /// <summary>A blank object of that type and name (art, sound and animation have no files).</summary>
        private static Object Placeholder(string name, Type type)
        {
            if (s_placeholders.TryGetValue((name, type), out var cached) && cached)
                return cached;
            Object placeholder;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                placeholder = Host.Prefab(() => new GameObject(name));
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                var go = Host.Prefab(() => new GameObject(name));
                placeholder = go.AddComponent(type);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = (ScriptableObject)Engine.CreateInstance(type);
                so.name = name;
                Lifecycle.AwakeAndEnableAsset(so);
                placeholder = so;
            }
            else if (type.IsAbstract)
            {
                return null;
            }
            else
            {
                placeholder = (Object)Engine.CreateInstance(type);
                placeholder.name = name;
            }
            s_placeholders[(name, type)] = placeholder;
            return placeholder;
        }

        private sealed class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                if (reader.TokenType != JsonToken.String)
                {
                    reader.Skip();
                    return null;
                }
                return Resolve((string)reader.Value, objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(value is Object obj && obj ? obj.name : null);
            }
        }
    }
}
