// Stand-in of the Unity engine: ImageConversion (PNG encode and decode, baseline JPEG encode) for Texture2D.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public static class ImageConversion
	{
		public static byte[] EncodeToJPG(this Texture2D tex, int quality)
		{
			return new JpegWriter(tex, Math.Clamp(quality, 1, 100)).Encode();
		}
	}
}
