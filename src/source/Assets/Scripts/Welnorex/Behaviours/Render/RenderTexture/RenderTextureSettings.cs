/*
 * Serializable description of a render texture that can build and free it. Create releases any
 * previous texture first, so calling it twice leaves one live texture. renderTexture is null until
 * Create and again after Release.
 */
using UnityEngine;

[System.Serializable]
public class RenderTextureSettings
{
	public enum Msaa
	{
		None = 0,
		X2,
		X4,
		X8,
	}

	public enum Depth
	{
		Z16,
		Z24,
	}

	[Tooltip("Note : NX doesn't support some texture format")]
	public RenderTextureFormat format = RenderTextureFormat.ARGB32;
	public int width = 960;
	public int height = 540;
	public Depth depth = Depth.Z24;
	public Msaa msaa = Msaa.None;

	public RenderTextureSettings(int width, int height, Depth depth = Depth.Z24, RenderTextureFormat format = RenderTextureFormat.ARGB32, Msaa msaa = Msaa.None)
	{
		this.width = width;
		this.height = height;
		this.depth = depth;
		this.format = format;
		this.msaa = msaa;
	}

	RenderTexture _renderTexture;

	public RenderTexture renderTexture
	{
		get
		{
			return _renderTexture;
		}
	}

	public void Create()
	{
		Release();

		_renderTexture = new RenderTexture(width, height, DepthToInt(depth), format);
		// The anti-aliasing sample count is set before the texture's Create, because it cannot
		// change once the texture is created.
		_renderTexture.antiAliasing = MsaaToInt(msaa);
		_renderTexture.Create();
	}

	public void Release()
	{
		if (_renderTexture != null)
		{
			_renderTexture.Release();
			_renderTexture = null;
		}
	}

	static int DepthToInt(Depth depth)
	{
		// Maps depth to bits: Z16 gives 16 and Z24 gives 24. The default of 24 covers any unlisted
		// value.
		int value = 24;

		switch (depth)
		{
			case Depth.Z16:
			value = 16;
			break;

			case Depth.Z24:
			value = 24;
			break;
		}
		return value;
	}

	static int MsaaToInt(Msaa msaa)
	{
		int value = 1;

		switch (msaa)
		{
			case Msaa.None:
			value = 1;
			break;

			case Msaa.X2:
			value = 2;
			break;

			case Msaa.X4:
			value = 4;
			break;

			case Msaa.X8:
			value = 8;
			break;
		}

		return value;
	}
}
