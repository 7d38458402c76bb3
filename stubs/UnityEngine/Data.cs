// Stands in for Unity's data services: Resources, PlayerPrefs, JsonUtility, WWW and Texture2D.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>What the host registered under a path; else a blank placeholder of the asked type.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        public static Object Load(string path)
        {
            return Engine.resources.TryGetValue(path, out var asset) ? asset as Object : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (Engine.resources.TryGetValue(path, out var asset) && asset is T found) return found;
            // Unity returns null for a path with no asset of that type; here one placeholder per
            // type and path is made once and then reused.
            return Placeholder<T>(path);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (Engine.resources.TryGetValue(path, out var asset) && asset is T[] found) return found;
            // Unity returns an empty array when nothing is found, but this gives a one-element
            // array.
            return new[] { Placeholder<T>(path) };
        }

        static T Placeholder<T>(string path) where T : Object
        {
            if (!placeholders.TryGetValue((typeof(T), path), out var placeholder))
            {
                placeholder = (Object)Activator.CreateInstance(typeof(T), true);
                placeholder.name = path;
                placeholders[(typeof(T), path)] = placeholder;
            }
            return (T)placeholder;
        }
    }

    /// <summary>Kept in memory; written to a file under persistentDataPath on Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    using (var doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                    {
                        foreach (var p in doc.RootElement.EnumerateObject())
                        {
                            data[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
                        }
                    }
                }
                return data;
            }
        }

        internal static void Reset() { data = null; }

        public static bool HasKey(string key) { return Data.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { Data[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) { Data[key] = value; }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    /// <summary>Public fields of [Serializable] classes, handed on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }

        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility skips, and it
        /// leaves out private [SerializeField] fields, which Unity includes.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }

    /// <summary>http and https through HttpClient (honouring http_proxy), file:// from disk.</summary>
    public class WWW : IDisposable
    {
        readonly Task fetch;
        string body = string.Empty;

        public WWW(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    body = File.ReadAllText(new Uri(url).LocalPath);
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                fetch = Task.CompletedTask;
            }
            else
            {
                fetch = Fetch(url);
            }
        }

        async Task Fetch(string address)
        {
            try
            {
                var proxy = Environment.GetEnvironmentVariable("http_proxy");
                var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
                if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
                // Requests fail after ten seconds with the timeout's message in error, whereas
                // Unity's WWW sets no timeout of its own.
                using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
                using (var response = await client.GetAsync(address).ConfigureAwait(false))
                {
                    body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone { get { return fetch.IsCompleted; } }
        public string error { get; private set; }
        public string text { get { return isDone ? body : string.Empty; } }

        public void Dispose() { }
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Object
    {
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>The screen is blank: nothing is drawn, so the pixels read are black. As in Unity,
        /// reading the screen before the frame is drawn is an error.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            if (!Engine.drawn) Engine.Error("ReadPixels read the screen outside the drawn frame");
            // The source rectangle and destination offset are ignored and the whole texture is
            // cleared, whereas Unity copies only that rectangle to the offset.
            Array.Clear(pixels, 0, pixels.Length);
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                raw.Write(pixels, y * width * 3, width * 3);
            }
            var deflated = new MemoryStream();
            using (var z = new ZLibStream(deflated, CompressionLevel.Optimal, true)) z.Write(raw.ToArray());

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            WriteBigEndian(header, width);
            WriteBigEndian(header, height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 });
            WriteChunk(png, "IHDR", header.ToArray());
            WriteChunk(png, "IDAT", deflated.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBigEndian(Stream s, int value)
        {
            s.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            WriteBigEndian(s, data.Length);
            var typed = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
            data.CopyTo(typed, 4);
            s.Write(typed);
            uint crc = 0xFFFFFFFF;
            foreach (var b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteBigEndian(s, (int)~crc);
        }
    }
}
