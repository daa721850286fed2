// Stand-in of the Unity engine: ImageConversion (PNG encode and decode, baseline JPEG encode) for Texture2D.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public static class ImageConversion
	{
		public static byte[] EncodeToPNG(this Texture2D tex)
		{
			int w = tex.width, h = tex.height;
			Color32[] pixels = tex.GetPixels32();
			byte[] raw = new byte[(w * 4 + 1) * h];
			int k = 0;
			for (int y = h - 1; y >= 0; y--)
			{
				raw[k++] = 0;
				for (int x = 0; x < w; x++)
				{
					Color32 c = pixels[y * w + x];
					raw[k++] = c.r;
					raw[k++] = c.g;
					raw[k++] = c.b;
					raw[k++] = c.a;
				}
			}
			MemoryStream output = new MemoryStream();
			output.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteBE(header, 0, w);
			WriteBE(header, 4, h);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(output, "IHDR", header);
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
				zs.Write(raw, 0, raw.Length);
			WriteChunk(output, "IDAT", z.ToArray());
			WriteChunk(output, "IEND", new byte[0]);
			return output.ToArray();
		}

		public static bool LoadImage(this Texture2D tex, byte[] data)
		{
			return LoadImage(tex, data, false);
		}

		public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
		{
			if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80)
				return false;
			int pos = 8, w = 0, h = 0, colorType = 0, depth = 0;
			MemoryStream idat = new MemoryStream();
			while (pos + 8 <= data.Length)
			{
				int len = ReadBE(data, pos);
				string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
				if (type == "IHDR")
				{
					w = ReadBE(data, pos + 8);
					h = ReadBE(data, pos + 12);
					depth = data[pos + 16];
					colorType = data[pos + 17];
				}
				else if (type == "IDAT")
					idat.Write(data, pos + 8, len);
				else if (type == "IEND")
					break;
				pos += 12 + len;
			}
			int channels = colorType == 6 ? 4 : colorType == 2 ? 3 : colorType == 4 ? 2 : colorType == 0 ? 1 : 0;
			if (w <= 0 || h <= 0 || depth != 8 || channels == 0)
				return false;
			idat.Position = 0;
			MemoryStream inflated = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress))
				zs.CopyTo(inflated);
			byte[] raw = inflated.ToArray();
			int stride = w * channels;
			byte[] prev = new byte[stride];
			byte[] line = new byte[stride];
			Color32[] pixels = new Color32[w * h];
			int p = 0;
			for (int row = 0; row < h; row++)
			{
				int filter = raw[p++];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? line[i - channels] : 0;
					int b = prev[i];
					int c = i >= channels ? prev[i - channels] : 0;
					int x = raw[p++];
					switch (filter)
					{
						case 1: x += a; break;
						case 2: x += b; break;
						case 3: x += (a + b) / 2; break;
						case 4:
							int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
							x += pa <= pb && pa <= pc ? a : (pb <= pc ? b : c);
							break;
					}
					line[i] = (byte)x;
				}
				int y = h - 1 - row;
				for (int col = 0; col < w; col++)
				{
					int o = col * channels;
					byte r = line[o];
					byte g = channels >= 3 ? line[o + 1] : r;
					byte bl = channels >= 3 ? line[o + 2] : r;
					byte al = channels == 4 ? line[o + 3] : channels == 2 ? line[o + 1] : (byte)255;
					pixels[y * w + col] = new Color32(r, g, bl, al);
				}
				byte[] t = prev;
				prev = line;
				line = t;
			}
			tex.Resize(w, h);
			tex.SetPixels32(pixels);
			return true;
		}

		static void WriteBE(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static int ReadBE(byte[] buffer, int offset)
		{
			return buffer[offset] << 24 | buffer[offset + 1] << 16 | buffer[offset + 2] << 8 | buffer[offset + 3];
		}

		static uint[] s_Crc;

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			if (s_Crc == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				s_Crc = table;
			}
			byte[] len = new byte[4];
			WriteBE(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(typeBytes, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in typeBytes)
				crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
			foreach (byte b in data)
				crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
			byte[] crcBytes = new byte[4];
			WriteBE(crcBytes, 0, (int)(crc ^ 0xFFFFFFFFu));
			s.Write(crcBytes, 0, 4);
		}

		public static byte[] EncodeToJPG(this Texture2D tex)
		{
			return EncodeToJPG(tex, 75);
		}

		public static byte[] EncodeToJPG(this Texture2D tex, int quality)
		{
			return new JpegWriter(tex, Math.Clamp(quality, 1, 100)).Encode();
		}
	}
}
