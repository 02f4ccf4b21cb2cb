// Stand-in for Unity's WWW/WWWForm (real HTTP GET/POST and file:// reads), AssetBundle (art is missing: a blank
// bundle whose assets are blank objects of the asked type) and AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<KeyValuePair<byte[], string>> task;
        AssetBundle bundle;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) task = Task.FromResult(ReadFile(url.Substring(7)));
            else task = Fetch(url, postData, headers);
        }

        // Art files are missing: a bundle path with no file reads as an empty, blank bundle.
        static KeyValuePair<byte[], string> ReadFile(string path)
        {
            if (File.Exists(path)) return new KeyValuePair<byte[], string>(File.ReadAllBytes(path), null);
            if (path.IndexOf("assetbundle", StringComparison.OrdinalIgnoreCase) >= 0 || path.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase))
                return new KeyValuePair<byte[], string>(new byte[0], null);
            return new KeyValuePair<byte[], string>(new byte[0], "Couldn't open file " + path);
        }

        static async Task<KeyValuePair<byte[], string>> Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (var h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                        { req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                using (HttpResponseMessage res = await http.SendAsync(req).ConfigureAwait(false))
                {
                    byte[] body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    return new KeyValuePair<byte[], string>(body, res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase);
                }
            }
            catch (Exception e) { return new KeyValuePair<byte[], string>(new byte[0], e.InnerException?.Message ?? e.Message); }
        }

        internal void Complete() { try { task.Wait(); } catch { } }
        /// <summary>
        /// Reading error, bytes, text or size blocks here until the request ends, while Unity does
        /// not wait and gives no data before isDone.
        /// </summary>
        KeyValuePair<byte[], string> Result { get { Complete(); return task.Result; } }

        public string url { get; }
        public bool isDone => task.IsCompleted;
        public string error => Result.Value;
        public byte[] bytes => Result.Key;
        public int size => bytes.Length;
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public AssetBundle assetBundle => error != null ? null : bundle ?? (bundle = new AssetBundle { name = Path.GetFileName(url) });
        /// <summary>
        /// Does nothing here, so a running request is not cancelled, while Unity's Dispose aborts
        /// the download.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields) sb.Append(sb.Length > 0 ? "&" : "").Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundle : Object
    {
        public Object Load(string name) => Load(name, typeof(Object));
        public Object Load(string name, Type type)
        {
            if (type != typeof(GameObject) && type != typeof(Object)) return Resources.Placeholder(type, name);
            bool prev = EngineHost.buildingAsset;
            EngineHost.buildingAsset = true;
            // A blank model: a mesh to measure and a sound source, as models and sound sets carry.
            try { return new GameObject(name, typeof(SkinnedMeshRenderer), typeof(AudioSource)); }
            finally { EngineHost.buildingAsset = prev; }
        }
        /// <summary>
        /// Finishes at once, with isDone already true, while Unity finishes the load over later
        /// frames.
        /// </summary>
        public AssetBundleRequest LoadAsync(string name, Type type) => new AssetBundleRequest { asset = Load(name, type), isDone = true };
        /// <summary>
        /// The argument is ignored: only the bundle is marked destroyed and objects loaded from it
        /// stay, while Unity destroys them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => DoDestroy();
    }
}
