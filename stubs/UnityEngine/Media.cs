// Stand-in for Unity's media and rendering components (not Unity's code): placeholder assets with a
// name, sounds written to the log, Texture2D with real PNG encoding, and the camera's orthographic
// screen-to-world mapping.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Texture2D : Texture
    {
        public readonly int width, height;
        readonly Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

        public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, pixels.Length); }

        /// <summary>An RGBA PNG, rows from the top as the format wants (Unity's rows start at the bottom).</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[y * width + x];
                        zlib.Write(new[] { c.r, c.g, c.b, c.a });
                    }
                }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] buffer, int at, int value)
        {
            for (int i = 0; i < 4; i++) buffer[at + i] = (byte)(value >> (24 - 8 * i));
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] field = new byte[4];
            BigEndian(field, 0, data.Length);
            png.Write(field);
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            png.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(field, 0, (int)~crc);
            png.Write(field);
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip == null) Debug.LogError("PlayOneShot was called with a null AudioClip.");
            else Host.Write("[sound] " + clip.name);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where it stops the clip that is playing.
        /// </summary>
        public void Stop() { }
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public bool loop;
        Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class ParticleSystem : Component
    {
        public bool loop;
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// The count only ever grows here and Play and Stop only set a flag, unlike Unity, where
        /// particles are simulated and die.
        /// </summary>
        public void Emit(int count) { particleCount += count; }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played, for the host to show.</summary>
        public string state { get; private set; }

        public void Play(string stateName) { state = stateName; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Picks the first enabled camera on an active object, unlike Unity, which only considers
        /// cameras tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Engine.All<Camera>().Find(c => c.gameObject.activeInHierarchy && c.enabled); } }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>As an orthographic camera: the screen's height spans twice orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 at = transform.position;
            // Always maps orthographically and ignores the camera's rotation, unlike Unity, which
            // uses the camera's real projection.
            return new Vector3(at.x + (position.x - Screen.width / 2f) * unit, at.y + (position.y - Screen.height / 2f) * unit, at.z + position.z);
        }
    }
}
