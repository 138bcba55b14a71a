// Stand-in for Unity's engine (UnityEngine): time, logging, application, screen, input, prefs,
// resources, cameras, textures, audio, 2D physics components and particles. Nothing is drawn,
// played or simulated: each type holds its values, as DESIGN.md in the steering notes describes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
    }

    public static class Debug
    {
        static void Write(string level, object message)
        {
            // Unity shows the level as the entry's type; here it becomes a Warning: or Error:
            // prefix on the text, and a null message prints Null as in Unity.
            string line = level + (message == null ? "Null" : message.ToString());
            StandIn.Host.Logs.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
    }

    public static class Application
    {
        /// <summary>
        /// Always false, as in a built player; Unity returns true inside the Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static string persistentDataPath
        {
            get
            {
                // Unity picks a fixed per-platform folder; here the path comes from the
                // environment variable or a folder under the temp path, and it is created on each
                // read.
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only records the link; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { StandIn.Host.OpenedUrls.Add(url); }

        /// <summary>
        /// Only raises a flag for the host; Unity shuts the player down.
        /// </summary>
        public static void Quit() { StandIn.Host.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width { get { return StandIn.Host.screenWidth; } }
        public static int height { get { return StandIn.Host.screenHeight; } }
    }

    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

    public struct Touch
    {
        internal TouchPhase m_phase;
        internal Vector2 m_position;

        public TouchPhase phase { get { return m_phase; } }
        public Vector2 position { get { return m_position; } }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static readonly List<Touch> pendingTouches = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        internal static void BeginFrame()
        {
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
            touches.AddRange(pendingTouches);
            pendingTouches.Clear();
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            touches.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        /// <summary>
        /// Reads an in-memory table that is never saved; Unity reads values kept on disk between
        /// runs.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            return strings.TryGetValue(key, out string value) ? value : defaultValue;
        }
    }

    /// <summary>A text file from the Resources folder.</summary>
    public sealed class TextAsset : Object
    {
        internal string m_text;
        public string text { get { return m_text; } }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            if (Engine.resources.TryGetValue(path, out Object registered)) return registered;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if (file == null) return null;
            // Every file found becomes a TextAsset, so Load<T> with any other type gives null;
            // Unity loads each asset as its own type.
            return new TextAsset { name = Path.GetFileName(path), m_text = File.ReadAllText(file) };
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.FindAll<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class Shader : Object
    {
        readonly bool m_supported;

        /// <summary>Unity loads shaders from assets; here the host makes one, supported or not.</summary>
        public Shader(bool supported = true) { m_supported = supported; }

        public bool isSupported { get { return m_supported; } }
    }

    public sealed class Material : Object
    {
        internal readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        /// <summary>
        /// The shader is ignored; Unity keeps it as the material's shader.
        /// </summary>
        public Material(Shader shader) { }

        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGB24 = 3 }

    public enum RenderTextureFormat { }

    public sealed class RenderTexture : Texture
    {
        internal RenderTexture() { }

        public RenderTextureFormat format { get; set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture { width = width, height = height, format = format };
        }

        public static void ReleaseTemporary(RenderTexture temp) { temp.destroyed = true; }
    }

    public sealed class Texture2D : Texture
    {
        byte[] m_png;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Keeps the PNG bytes and reads the size from the PNG header.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            // Only PNG is accepted here, and only its size is read; Unity also decodes JPG and the
            // pixels.
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(signature)) return false;
            m_png = data;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        static int BigEndian(byte[] data, int at)
        {
            return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
        }

        /// <summary>The loaded PNG, or a blank (black) PNG of this size.</summary>
        public byte[] EncodeToPNG()
        {
            if (m_png != null) return m_png;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            Put(header, 0, width);
            Put(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) zlib.Write(row);
            }
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Put(byte[] buffer, int at, int value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] length = new byte[4];
            Put(length, 0, data.Length);
            png.Write(length);
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            byte[] sum = new byte[4];
            Put(sum, 0, (int)~crc);
            png.Write(sum);
        }
    }

    public sealed class Sprite : Object
    {
        Texture2D m_texture;

        public Texture2D texture { get { return m_texture; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Rect and pivot are ignored; Unity keeps both on the sprite.
            return new Sprite { m_texture = texture };
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            string vectors = string.Join(" ", mat.vectors.Select(v => v.Key + "=(" + v.Value.x + "," + v.Value.y + "," + v.Value.z + "," + v.Value.w + ")"));
            StandIn.Host.Blits.Add(string.Format("{0}x{1} {2}", source.width, source.height, vectors));
        }

        public static void Blit(Texture source, RenderTexture dest)
        {
            StandIn.Host.Blits.Add(string.Format("{0}x{1} copy", source.width, source.height));
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>Unity loads clips from assets; here the host makes them.</summary>
        public AudioClip(string name) { this.name = name; }
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_playing;
        bool m_paused;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public float panStereo { get; set; }
        public bool isPlaying { get { return m_playing; } }

        /// <summary>
        /// Nothing plays, so isPlaying stays true until Stop or Pause, even with no clip or after a
        /// non-looping clip would have ended; in Unity it turns false then.
        /// </summary>
        public void Play() { m_playing = true; m_paused = false; }
        public void Pause() { m_paused |= m_playing; m_playing = false; }
        /// <summary>Goes on only where Pause stopped it.</summary>
        public void UnPause() { m_playing |= m_paused; m_paused = false; }
        public void Stop() { m_playing = false; m_paused = false; }
    }

    public enum RigidbodyType2D { Dynamic = 0, Static = 2 }

    public sealed class Rigidbody2D : Component
    {
        public bool simulated { get; set; } = true;
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; }
        public Vector2 velocity { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public sealed class CircleCollider2D : Collider2D { }

    public sealed class BoxCollider2D : Collider2D { }

    public sealed class PhysicsMaterial2D : Object { }

    /// <summary>What Unity's physics hands to OnCollisionEnter2D: here the host makes it for the object hit.</summary>
    public sealed class Collision2D
    {
        readonly Transform m_transform;

        public Collision2D(GameObject other) { m_transform = other.transform; }

        public Transform transform { get { return m_transform; } }
    }

    /// <summary>Particles are drawn, so nothing happens here.</summary>
    public sealed class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }
}
