// Stand-in of the Unity engine: Screen and Resolution; a 1920x1080 display whose mode the game may change.
using System;

namespace UnityEngine
{
	public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString()
		{
			return width + " x " + height + " @ " + refreshRate + "Hz";
		}
	}

	public static class Screen
	{
		static int s_Width;
		static int s_Height;
		static FullScreenMode s_Mode;
		static int s_RefreshRate;

		static Screen()
		{
			Reset();
		}

		internal static void Reset()
		{
			s_Width = 1920;
			s_Height = 1080;
			s_RefreshRate = 60;
			s_Mode = FullScreenMode.FullScreenWindow;
			orientation = ScreenOrientation.LandscapeLeft;
			sleepTimeout = -2;
			brightness = 1f;
			autorotateToLandscapeLeft = true;
			autorotateToLandscapeRight = true;
			autorotateToPortrait = false;
			autorotateToPortraitUpsideDown = false;
		}

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static ScreenOrientation orientation { get; set; }
		public static int sleepTimeout { get; set; }
		public static float brightness { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }

		public static bool fullScreen
		{
			get { return s_Mode != FullScreenMode.Windowed; }
			set
			{
				if (value == fullScreen)
					return;
				s_Mode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
			}
		}

		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = fullScreen ? s_Width : 1920;
				r.height = fullScreen ? s_Height : 1080;
				r.refreshRate = s_RefreshRate;
				return r;
			}
		}

		public static Resolution[] resolutions
		{
			get
			{
				int[,] sizes = { { 1280, 720 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };
				Resolution[] result = new Resolution[sizes.GetLength(0)];
				for (int i = 0; i < result.Length; i++)
				{
					result[i].width = sizes[i, 0];
					result[i].height = sizes[i, 1];
					result[i].refreshRate = 60;
				}
				return result;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed, 0);
		}

		public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate)
		{
			if (width <= 0 || height <= 0)
				return;
			s_Width = width;
			s_Height = height;
			s_Mode = fullscreenMode;
			if (preferredRefreshRate > 0)
				s_RefreshRate = preferredRefreshRate;
		}
	}
}
