// Stand-in for the Unity engine (UnityEngine): assets and the device. Resources.Load reads text
// assets from Resources/ beside the program; art and audio are blank placeholders.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        /// <summary>
        /// A leading UTF-8 byte order mark is dropped from the text here. Reading the raw file
        /// bytes would otherwise keep it at the front of the string.
        /// </summary>
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture != null ? texture.name : "" };
        }
        /// <summary>
        /// The rect, pivot and pixelsPerUnit are ignored, and the sprite only takes the texture's
        /// name. Unity builds the sprite from them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }

    public class AudioClip : Object { }
    public class Font : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, whereas Unity's Shader.Find returns null for a shader it
        /// does not know.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }
    public class Material : Object
    {
        public Texture mainTexture;
        public HideFlags hideFlags;
        /// <summary>
        /// The shader argument is ignored, and SetFloat below stores nothing, unlike Unity, where a
        /// material keeps its shader and property values.
        /// </summary>
        public Material(Shader shader) { }
        public void SetFloat(int id, float value) { }
    }

    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file);
        }

        /// <summary>
        /// Unity's untyped Load returns an asset of any type at the path. This stub only looks for
        /// a text file.
        /// </summary>
        public static Object Load(string path) { return Load(path, typeof(TextAsset)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string name = path.Split('/').Last();
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = FindFile(path);
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            // Sprites, textures, audio clips, fonts and materials are made up from the path's last
            // segment whether or not any file exists. Unity returns null when no asset is found at
            // the path.
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(100, 100) { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(Font)) return new Font { name = name };
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            return null;
        }
        /// <summary>
        /// The returned operation is already complete, and nothing is unloaded.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }

    public enum RuntimePlatform { Android = 11, WebGLPlayer = 17 }

    public static class Application
    {
        /// <summary>
        /// The platform is always Android. The Screen and SystemInfo values below are also fixed
        /// and do not come from a real device.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string dataPath { get { return Path.Combine(EngineLoop.DataFolder, "Data"); } }
        /// <summary>False while the start has cut the device's internet (`net off`).</summary>
        public static bool online = true;
        public static void Quit() { Debug.Log("Application.Quit"); EngineLoop.quitRequested = true; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        /// <summary>
        /// The safe area is always the whole 1080 by 1920 screen, with no insets.
        /// </summary>
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in Phone"; } }
        public static string operatingSystem { get { return "Android OS 10 / API-29"; } }
    }

    /// <summary>The device's id, created once and kept in PLAYER_DATA.</summary>
    public static class AndroidDevice
    {
        public static string Id
        {
            get
            {
                string file = Path.Combine(EngineLoop.DataFolder, "device-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
                return File.ReadAllText(file).Trim();
            }
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank PNG of the screen's size: nothing is rendered.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(filename, Png.Blank(Screen.width * Math.Max(1, superSize), Screen.height * Math.Max(1, superSize)));
        }
    }

    static class Png
    {
        /// <summary>A valid all-transparent PNG of the given size.</summary>
        internal static byte[] Blank(int width, int height)
        {
            var raw = new MemoryStream();
            byte[] row = new byte[1 + width * 4];
            for (int y = 0; y < height; y++) raw.Write(row, 0, row.Length);
            var z = new MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            WriteInt(ihdr, width); WriteInt(ihdr, height);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void WriteInt(Stream s, int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            byte[] head = Encoding.ASCII.GetBytes(type);
            s.Write(head, 0, 4); s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(s, (int)~crc);
        }
    }
}
