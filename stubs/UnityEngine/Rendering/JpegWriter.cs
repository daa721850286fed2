// Stand-in of the Unity engine: the baseline JPEG encoder behind ImageConversion.EncodeToJPG (YCbCr, no subsampling, standard tables).
using System;
using System.IO;

namespace UnityEngine
{
	internal sealed class JpegWriter
	{
		static readonly byte[] s_LumQuant = { 16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62, 18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99 };
		static readonly byte[] s_ChromQuant = { 17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99, 24, 26, 56, 99, 99, 99, 99, 99, 47, 66, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99 };
		static readonly byte[] s_DcLumBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
		static readonly byte[] s_DcChromBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
		static readonly byte[] s_DcValues = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
		static readonly byte[] s_AcLumBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
		static readonly byte[] s_AcLumValues = {
			0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07, 0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08,
			0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0, 0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
			0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59,
			0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
			0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6,
			0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
			0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa };
		static readonly byte[] s_AcChromBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
		static readonly byte[] s_AcChromValues = {
			0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71, 0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91,
			0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0, 0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
			0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58,
			0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
			0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4,
			0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
			0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa };

		static readonly int[] s_ZigZag = BuildZigZag();

		readonly Texture2D m_Texture;
		readonly int[] m_LumQ = new int[64];
		readonly int[] m_ChromQ = new int[64];
		readonly MemoryStream m_Out = new MemoryStream();
		int m_BitBuffer;
		int m_BitCount;

		public JpegWriter(Texture2D texture, int quality)
		{
			m_Texture = texture;
			int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
			for (int i = 0; i < 64; i++)
			{
				m_LumQ[i] = Math.Clamp((s_LumQuant[i] * scale + 50) / 100, 1, 255);
				m_ChromQ[i] = Math.Clamp((s_ChromQuant[i] * scale + 50) / 100, 1, 255);
			}
		}

		static int[] BuildZigZag()
		{
			int[] order = new int[64];
			int i = 0;
			for (int s = 0; s < 15; s++)
			{
				if (s % 2 == 0)
				{
					for (int y = Math.Min(s, 7); y >= Math.Max(0, s - 7); y--)
						order[i++] = y * 8 + (s - y);
				}
				else
				{
					for (int y = Math.Max(0, s - 7); y <= Math.Min(s, 7); y++)
						order[i++] = y * 8 + (s - y);
				}
			}
			return order;
		}

		static void BuildCodes(byte[] bits, byte[] values, int[] codes, int[] sizes)
		{
			int code = 0, k = 0;
			for (int len = 1; len <= 16; len++)
			{
				for (int i = 0; i < bits[len - 1]; i++)
				{
					codes[values[k]] = code;
					sizes[values[k]] = len;
					code++;
					k++;
				}
				code <<= 1;
			}
		}

		void Marker(int marker)
		{
			m_Out.WriteByte(0xFF);
			m_Out.WriteByte((byte)marker);
		}

		void Word(int value)
		{
			m_Out.WriteByte((byte)(value >> 8));
			m_Out.WriteByte((byte)value);
		}

		void Bits(int code, int size)
		{
			for (int i = size - 1; i >= 0; i--)
			{
				m_BitBuffer = (m_BitBuffer << 1) | ((code >> i) & 1);
				m_BitCount++;
				if (m_BitCount == 8)
				{
					m_Out.WriteByte((byte)m_BitBuffer);
					if (m_BitBuffer == 0xFF)
						m_Out.WriteByte(0);
					m_BitBuffer = 0;
					m_BitCount = 0;
				}
			}
		}

		void WriteHuffmanTable(int id, byte[] bits, byte[] values)
		{
			m_Out.WriteByte((byte)id);
			m_Out.Write(bits, 0, 16);
			m_Out.Write(values, 0, values.Length);
		}

		public byte[] Encode()
		{
			int w = m_Texture.width, h = m_Texture.height;
			Marker(0xD8);
			Marker(0xE0);
			Word(16);
			m_Out.Write(new byte[] { (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 }, 0, 14);
			Marker(0xDB);
			Word(2 + 65 * 2);
			m_Out.WriteByte(0);
			for (int i = 0; i < 64; i++)
				m_Out.WriteByte((byte)m_LumQ[s_ZigZag[i]]);
			m_Out.WriteByte(1);
			for (int i = 0; i < 64; i++)
				m_Out.WriteByte((byte)m_ChromQ[s_ZigZag[i]]);
			Marker(0xC0);
			Word(17);
			m_Out.WriteByte(8);
			Word(h);
			Word(w);
			m_Out.WriteByte(3);
			m_Out.Write(new byte[] { 1, 0x11, 0, 2, 0x11, 1, 3, 0x11, 1 }, 0, 9);
			Marker(0xC4);
			Word(2 + 4 * 17 + 12 + 12 + s_AcLumValues.Length + s_AcChromValues.Length);
			WriteHuffmanTable(0x00, s_DcLumBits, s_DcValues);
			WriteHuffmanTable(0x10, s_AcLumBits, s_AcLumValues);
			WriteHuffmanTable(0x01, s_DcChromBits, s_DcValues);
			WriteHuffmanTable(0x11, s_AcChromBits, s_AcChromValues);
			Marker(0xDA);
			Word(12);
			m_Out.WriteByte(3);
			m_Out.Write(new byte[] { 1, 0x00, 2, 0x11, 3, 0x11, 0, 63, 0 }, 0, 9);

			int[] dcLumCodes = new int[256], dcLumSizes = new int[256], acLumCodes = new int[256], acLumSizes = new int[256];
			int[] dcChromCodes = new int[256], dcChromSizes = new int[256], acChromCodes = new int[256], acChromSizes = new int[256];
			BuildCodes(s_DcLumBits, s_DcValues, dcLumCodes, dcLumSizes);
			BuildCodes(s_AcLumBits, s_AcLumValues, acLumCodes, acLumSizes);
			BuildCodes(s_DcChromBits, s_DcValues, dcChromCodes, dcChromSizes);
			BuildCodes(s_AcChromBits, s_AcChromValues, acChromCodes, acChromSizes);

			Color32[] pixels = m_Texture.GetPixels32();
			float[] y = new float[64], cb = new float[64], cr = new float[64];
			int prevY = 0, prevCb = 0, prevCr = 0;
			for (int by = 0; by < h; by += 8)
			{
				for (int bx = 0; bx < w; bx += 8)
				{
					for (int j = 0; j < 8; j++)
					{
						int row = Math.Min(by + j, h - 1);
						int srcRow = h - 1 - row;
						for (int i = 0; i < 8; i++)
						{
							int col = Math.Min(bx + i, w - 1);
							Color32 c = pixels.Length == 0 ? new Color32(0, 0, 0, 255) : pixels[srcRow * w + col];
							int k = j * 8 + i;
							y[k] = 0.299f * c.r + 0.587f * c.g + 0.114f * c.b - 128f;
							cb[k] = -0.168736f * c.r - 0.331264f * c.g + 0.5f * c.b;
							cr[k] = 0.5f * c.r - 0.418688f * c.g - 0.081312f * c.b;
						}
					}
					prevY = Block(y, m_LumQ, prevY, dcLumCodes, dcLumSizes, acLumCodes, acLumSizes);
					prevCb = Block(cb, m_ChromQ, prevCb, dcChromCodes, dcChromSizes, acChromCodes, acChromSizes);
					prevCr = Block(cr, m_ChromQ, prevCr, dcChromCodes, dcChromSizes, acChromCodes, acChromSizes);
				}
			}
			if (m_BitCount > 0)
				Bits((1 << (8 - m_BitCount)) - 1, 8 - m_BitCount);
			Marker(0xD9);
			return m_Out.ToArray();
		}

		static readonly float[] s_Cos = BuildCos();

		static float[] BuildCos()
		{
			float[] t = new float[64];
			for (int x = 0; x < 8; x++)
				for (int u = 0; u < 8; u++)
					t[x * 8 + u] = (float)Math.Cos((2 * x + 1) * u * Math.PI / 16.0);
			return t;
		}

		int Block(float[] data, int[] quant, int prevDc, int[] dcCodes, int[] dcSizes, int[] acCodes, int[] acSizes)
		{
			float[] tmp = new float[64];
			for (int yy = 0; yy < 8; yy++)
				for (int u = 0; u < 8; u++)
				{
					float sum = 0f;
					for (int x = 0; x < 8; x++)
						sum += data[yy * 8 + x] * s_Cos[x * 8 + u];
					tmp[yy * 8 + u] = sum * (u == 0 ? 0.70710678f : 1f) * 0.5f;
				}
			int[] coef = new int[64];
			for (int u = 0; u < 8; u++)
				for (int v = 0; v < 8; v++)
				{
					float sum = 0f;
					for (int yy = 0; yy < 8; yy++)
						sum += tmp[yy * 8 + u] * s_Cos[yy * 8 + v];
					sum *= (v == 0 ? 0.70710678f : 1f) * 0.5f;
					coef[v * 8 + u] = (int)Math.Round(sum / quant[v * 8 + u]);
				}
			int dc = coef[0];
			int diff = dc - prevDc;
			int size = BitSize(diff);
			Bits(dcCodes[size], dcSizes[size]);
			if (size > 0)
				Bits(diff < 0 ? diff + (1 << size) - 1 : diff, size);
			int run = 0;
			for (int i = 1; i < 64; i++)
			{
				int value = coef[s_ZigZag[i]];
				if (value == 0)
				{
					run++;
					continue;
				}
				while (run > 15)
				{
					Bits(acCodes[0xF0], acSizes[0xF0]);
					run -= 16;
				}
				int s = BitSize(value);
				int symbol = (run << 4) | s;
				Bits(acCodes[symbol], acSizes[symbol]);
				Bits(value < 0 ? value + (1 << s) - 1 : value, s);
				run = 0;
			}
			if (run > 0)
				Bits(acCodes[0x00], acSizes[0x00]);
			return dc;
		}

		static int BitSize(int value)
		{
			value = Math.Abs(value);
			int n = 0;
			while (value > 0)
			{
				n++;
				value >>= 1;
			}
			return n;
		}
	}
}
