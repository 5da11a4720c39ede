// Stand-in for UnityEngine's asset types (Sprite, textures, AudioClip, AnimationClip, Material, Shader); nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Sprite : Object
    {
        /// <summary>
        /// There is no setter, so every sprite reports a zero Rect here; Unity gives the sprite's
        /// area in its texture.
        /// </summary>
        public Rect rect { get; }
    }

    public class AudioClip : Object { }

    public class AnimationClip : Object { }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { }

        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture
    {
        readonly int width, height;
        readonly byte[] pixels; // RGB, bottom row first, as Unity stores them

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        // Copies from the active render target; nothing is rendered here, so the region reads blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = Math.Max(destY, 0); y < Math.Min(destY + (int)source.height, height); y++)
            {
                int x0 = Math.Max(destX, 0), x1 = Math.Min(destX + (int)source.width, width);
                if (x1 > x0) Array.Clear(pixels, (y * width + x0) * 3, (x1 - x0) * 3);
            }
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    z.Write(pixels, y * width * 3, width * 3);
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[data.Length + 12];
            BigEndian(b, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            BigEndian(b, b.Length - 4, (int)~crc);
            s.Write(b);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        // Replaced on every change, never changed in place, so a copy made by Instantiate keeps its own values.
        Dictionary<string, object> props = new Dictionary<string, object>();

        public Color color
        {
            get => props.TryGetValue("_Color", out object c) ? (Color)c : Color.white;
            set => Set("_Color", value);
        }

        public void SetFloat(string name, float value) => Set(name, value);
        public float GetFloat(string name) => props.TryGetValue(name, out object v) ? (float)v : 0f;

        void Set(string name, object value) => props = new Dictionary<string, object>(props) { [name] = value };
    }

    public sealed class MaterialPropertyBlock
    {
        internal Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public void SetColor(int nameID, Color value) => colors[nameID] = value;
    }
}
