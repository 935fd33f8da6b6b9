// Stand-in for Unity's assets and devices (textures, fonts, sound, camera, bundles, text): they hold values and draw or play nothing.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }

    public enum RenderTextureFormat
    {
        Default = 7
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
            : this(width, height)
        {
        }

        /// <summary>
        /// Gives width × height colors with every component zero, whatever the texture holds, while
        /// Unity returns the texture's actual pixels.
        /// </summary>
        public Color[] GetPixels()
        {
            return new Color[width * height];
        }

        /// <summary>
        /// Does nothing here, while Unity copies the region from the active render target into the
        /// texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        /// <summary>
        /// Always encodes rows of zero bytes at the texture's size, unlike Unity, which encodes the
        /// texture's pixels.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++)
                    z.Write(row);
            }
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(b, 8 + data.Length, ~crc);
            s.Write(b);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Font : Object
    {
        public Material material = new Material { mainTexture = new Texture2D(256, 256) };

        public void RequestCharactersInTexture(string characters)
        {
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class AssetBundle : Object
    {
        public Object mainAsset { get; internal set; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f, minDistance = 1f, maxDistance = 500f;
        private double startedAt = double.NaN;
        private float position;

        public void Play()
        {
            startedAt = Host.now - position;
        }

        public bool isPlaying
        {
            get { return clip != null && !double.IsNaN(startedAt) && (loop || Host.now - startedAt < clip.length); }
        }

        public float time
        {
            get { return isPlaying ? (float)((Host.now - startedAt) % Math.Max(clip.length, 1e-6f)) : position; }
            set
            {
                position = value;
                if (isPlaying)
                    startedAt = Host.now - value;
            }
        }
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        public void CopyFrom(Camera other)
        {
            cullingMask = other.cullingMask;
            targetTexture = other.targetTexture;
            transform.localPosition = other.transform.position;
            transform.localRotation = other.transform.localRotation;
        }

        /// <summary>
        /// Draws nothing, where Unity renders the camera's view into its target texture.
        /// </summary>
        public void Render()
        {
        }

        // An orthographic camera of size 1, as NGUI's UI camera is: the screen's height spans two world units.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = Screen.height / 2f;
            return transform.position + new Vector3((p.x - Screen.width / 2f) / unit, (p.y - unit) / unit, p.z);
        }
    }
}
