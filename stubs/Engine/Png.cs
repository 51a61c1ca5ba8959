// Stand-in for part of the Unity engine: a minimal PNG encoder/decoder for Texture2D.EncodeToPNG/LoadImage (8-bit, non-interlaced).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static readonly uint[] crcTable = MakeCrcTable();

        static uint[] MakeCrcTable()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        static uint Crc(byte[] data, int start, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++) c = crcTable[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }

        static void WriteUInt(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static uint ReadUInt(byte[] b, int o) => (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]);
        static byte ToByte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255f);

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 0);
            Array.Copy(data, 0, buf, 4, data.Length);
            WriteUInt(s, (uint)data.Length);
            s.Write(buf, 0, buf.Length);
            WriteUInt(s, Crc(buf, 0, buf.Length));
        }

        // pixels: rows from the bottom (Unity's order); PNG stores the top row first.
        public static byte[] Encode(int w, int h, Color[] pixels, bool alpha)
        {
            int ch = alpha ? 4 : 3;
            var raw = new byte[h * (1 + w * ch)];
            int o = 0;
            for (int row = 0; row < h; row++)
            {
                raw[o++] = 0; // filter: none
                int y = h - 1 - row;
                for (int x = 0; x < w; x++)
                {
                    Color c = pixels[y * w + x];
                    raw[o++] = ToByte(c.r); raw[o++] = ToByte(c.g); raw[o++] = ToByte(c.b);
                    if (alpha) raw[o++] = ToByte(c.a);
                }
            }
            var ms = new MemoryStream();
            ms.Write(Signature, 0, Signature.Length);
            var ihdr = new MemoryStream();
            WriteUInt(ihdr, (uint)w); WriteUInt(ihdr, (uint)h);
            ihdr.WriteByte(8); ihdr.WriteByte((byte)(alpha ? 6 : 2)); ihdr.WriteByte(0); ihdr.WriteByte(0); ihdr.WriteByte(0);
            WriteChunk(ms, "IHDR", ihdr.ToArray());
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            WriteChunk(ms, "IDAT", z.ToArray());
            WriteChunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        public static bool Decode(byte[] data, out int w, out int h, out Color[] pixels, out bool alpha)
        {
            w = h = 0; pixels = null; alpha = false;
            try
            {
                if (data == null || data.Length < Signature.Length) return false;
                for (int i = 0; i < Signature.Length; i++) if (data[i] != Signature[i]) return false;
                int depth = 0, type = 0, interlace = 0;
                byte[] palette = null, trns = null;
                var idat = new MemoryStream();
                int p = Signature.Length;
                while (p + 8 <= data.Length)
                {
                    int len = (int)ReadUInt(data, p);
                    string ct = Encoding.ASCII.GetString(data, p + 4, 4);
                    int d = p + 8;
                    if (d + len + 4 > data.Length) return false;
                    if (Crc(data, p + 4, len + 4) != ReadUInt(data, d + len)) return false;
                    switch (ct)
                    {
                        case "IHDR": w = (int)ReadUInt(data, d); h = (int)ReadUInt(data, d + 4); depth = data[d + 8]; type = data[d + 9]; interlace = data[d + 12]; break;
                        case "PLTE": palette = new byte[len]; Array.Copy(data, d, palette, 0, len); break;
                        case "tRNS": trns = new byte[len]; Array.Copy(data, d, trns, 0, len); break;
                        case "IDAT": idat.Write(data, d, len); break;
                    }
                    p = d + len + 4;
                    if (ct == "IEND") break;
                }
                // Interlaced images and bit depths below 8 give false here, unlike Unity's
                // LoadImage, which reads any valid PNG.
                if (w <= 0 || h <= 0 || interlace != 0 || (depth != 8 && depth != 16) || (type == 3 && depth != 8)) return false;
                int ch = type switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => -1 };
                if (ch < 0 || (type == 3 && palette == null)) return false;
                int bps = depth / 8, bpp = ch * bps, stride = w * bpp;
                var raw = new MemoryStream();
                idat.Position = 0;
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
                byte[] src = raw.ToArray();
                if (src.Length < h * (stride + 1)) return false;
                var cur = new byte[stride]; var prev = new byte[stride];
                pixels = new Color[w * h];
                alpha = type == 4 || type == 6 || trns != null;
                for (int row = 0; row < h; row++)
                {
                    int f = src[row * (stride + 1)];
                    Array.Copy(src, row * (stride + 1) + 1, cur, 0, stride);
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                        int add = f switch { 0 => 0, 1 => a, 2 => b, 3 => (a + b) / 2, 4 => Paeth(a, b, c), _ => throw new InvalidDataException() };
                        cur[i] = (byte)(cur[i] + add);
                    }
                    int y = h - 1 - row;
                    for (int x = 0; x < w; x++)
                    {
                        int o = x * bpp;
                        float S(int k) => cur[o + k * bps] / 255f;
                        Color col;
                        switch (type)
                        {
                            case 0: col = new Color(S(0), S(0), S(0), trns != null && trns.Length >= 2 && cur[o] == trns[trns.Length - 1] ? 0f : 1f); break;
                            case 2: col = new Color(S(0), S(1), S(2), 1f); break;
                            case 3:
                                int idx = cur[o];
                                col = new Color(palette[idx * 3] / 255f, palette[idx * 3 + 1] / 255f, palette[idx * 3 + 2] / 255f,
                                                trns != null && idx < trns.Length ? trns[idx] / 255f : 1f);
                                break;
                            case 4: col = new Color(S(0), S(0), S(0), S(1)); break;
                            default: col = new Color(S(0), S(1), S(2), S(3)); break;
                        }
                        pixels[y * w + x] = col;
                    }
                    var t = prev; prev = cur; cur = t;
                }
                return true;
            }
            catch (Exception) { w = h = 0; pixels = null; alpha = false; return false; }
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
    }
}
