// Stand-in for the Unity engine: Texture and Texture2D. No pixels are decoded: a loaded image keeps its bytes
// and, when they are a PNG, its size from the PNG header.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5,
    }

    public class Texture : Object
    {
        public Texture()
        {
        }

        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private static readonly byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        private byte[] png;

        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipChain arguments are ignored in this stub, which keeps only the size
        /// and no pixels; Unity allocates pixel storage in that format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Takes the image bytes; a PNG sets the size from its header. False for no data.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
                return false;
            // Here any non-empty data returns true, even bytes that are no image, and data that is
            // not a PNG leaves the size as it was; Unity decodes PNG or JPG data and returns false
            // when it cannot load the data.
            if (IsPng(data) && data.Length >= 24)
            {
                width = ReadInt32BE(data, 16);
                height = ReadInt32BE(data, 20);
                png = data;
            }
            else
            {
                png = null;
            }
            return true;
        }

        /// <summary>The PNG that was loaded, or a blank (transparent) PNG of the texture's size.</summary>
        public byte[] EncodeToPNG()
        {
            // This stub gives back a copy of the loaded file, or a fully transparent image,
            // whatever pixels were set; Unity encodes the texture's current pixels.
            if (png != null)
                return (byte[])png.Clone();
            return BlankPng(Math.Max(1, width), Math.Max(1, height));
        }

        private static bool IsPng(byte[] data)
        {
            if (data.Length < PngSignature.Length)
                return false;
            for (int i = 0; i < PngSignature.Length; i++)
            {
                if (data[i] != PngSignature[i])
                    return false;
            }
            return true;
        }

        private static int ReadInt32BE(byte[] b, int at)
        {
            return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        }

        private static byte[] BlankPng(int w, int h)
        {
            var ms = new MemoryStream();
            ms.Write(PngSignature, 0, PngSignature.Length);

            var ihdr = new byte[13];
            WriteInt32BE(ihdr, 0, w);
            WriteInt32BE(ihdr, 4, h);
            ihdr[8] = 8;  // bit depth
            ihdr[9] = 6;  // colour type RGBA
            WriteChunk(ms, "IHDR", ihdr);

            var raw = new byte[(long)h * (1 + w * 4)];  // each row: filter byte 0, then zero pixels
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
                z.Write(raw, 0, raw.Length);
            WriteChunk(ms, "IDAT", packed.ToArray());
            WriteChunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            WriteInt32BE(len, 0, data.Length);
            s.Write(len, 0, 4);
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
                body[i] = (byte)type[i];
            Buffer.BlockCopy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            var crc = new byte[4];
            WriteInt32BE(crc, 0, (int)Crc32(body));
            s.Write(crc, 0, 4);
        }

        private static void WriteInt32BE(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }
}
