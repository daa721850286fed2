// Stand-in of the Unity engine: ImageConversion (JPEG encode through the JpegLibrary package) for Texture2D.
using System;
using System.Buffers;
using JpegLibrary;

namespace UnityEngine
{
	public static class ImageConversion
	{
		public static byte[] EncodeToJPG(this Texture2D tex, int quality)
		{
			quality = Math.Clamp(quality, 1, 100);
			JpegEncoder encoder = new JpegEncoder();
			encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(JpegStandardQuantizationTable.GetLuminanceTable(JpegElementPrecision.Precision8Bit, 0), quality));
			encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(JpegStandardQuantizationTable.GetChrominanceTable(JpegElementPrecision.Precision8Bit, 1), quality));
			encoder.SetHuffmanTable(true, 0, JpegStandardHuffmanEncodingTable.GetLuminanceDCTable());
			encoder.SetHuffmanTable(false, 0, JpegStandardHuffmanEncodingTable.GetLuminanceACTable());
			encoder.SetHuffmanTable(true, 1, JpegStandardHuffmanEncodingTable.GetChrominanceDCTable());
			encoder.SetHuffmanTable(false, 1, JpegStandardHuffmanEncodingTable.GetChrominanceACTable());
			encoder.AddComponent(1, 0, 0, 0, 1, 1);
			encoder.AddComponent(2, 1, 1, 1, 1, 1);
			encoder.AddComponent(3, 1, 1, 1, 1, 1);
			encoder.SetInputReader(new TextureReader(tex));
			ArrayBufferWriter<byte> output = new ArrayBufferWriter<byte>();
			encoder.SetOutput(output);
			encoder.Encode();
			return output.WrittenSpan.ToArray();
		}

		/// <summary>Hands the texture's pixels (bottom row first, as Unity keeps them) to the encoder as top-down YCbCr blocks.</summary>
		sealed class TextureReader : JpegBlockInputReader
		{
			readonly int m_Width;
			readonly int m_Height;
			readonly byte[] m_YCbCr;

			public TextureReader(Texture2D tex)
			{
				m_Width = tex.width;
				m_Height = tex.height;
				Color32[] pixels = tex.GetPixels32();
				m_YCbCr = new byte[m_Width * m_Height * 3];
				for (int row = 0; row < m_Height; row++)
				{
					for (int x = 0; x < m_Width; x++)
					{
						Color32 c = pixels[(m_Height - 1 - row) * m_Width + x];
						int i = (row * m_Width + x) * 3;
						m_YCbCr[i] = ToByte(0.299f * c.r + 0.587f * c.g + 0.114f * c.b);
						m_YCbCr[i + 1] = ToByte(128f - 0.168736f * c.r - 0.331264f * c.g + 0.5f * c.b);
						m_YCbCr[i + 2] = ToByte(128f + 0.5f * c.r - 0.418688f * c.g - 0.081312f * c.b);
					}
				}
			}

			static byte ToByte(float v)
			{
				return (byte)Math.Clamp((int)MathF.Round(v), 0, 255);
			}

			public override int Width { get { return m_Width; } }
			public override int Height { get { return m_Height; } }

			public override void ReadBlock(ref short blockRef, int componentIndex, int x, int y)
			{
				Span<short> block = System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref blockRef, 64);
				for (int j = 0; j < 8; j++)
				{
					int row = Math.Min(y + j, m_Height - 1);
					for (int i = 0; i < 8; i++)
					{
						int col = Math.Min(x + i, m_Width - 1);
						block[j * 8 + i] = m_YCbCr[(row * m_Width + col) * 3 + componentIndex];
					}
				}
			}
		}
	}
}
