// Stand-in of the Unity engine: Time, the clocks that the player loop advances.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_DeltaTime;
		internal static bool s_InFixedStep;

		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float fixedUnscaledTime { get; internal set; }
		public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static float levelLoadTime;
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float smoothDeltaTime { get { return s_DeltaTime; } }

		public static float deltaTime
		{
			get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
		}

		internal static void Reset()
		{
			s_DeltaTime = 0f;
			s_InFixedStep = false;
			time = unscaledTime = unscaledDeltaTime = fixedTime = fixedUnscaledTime = realtimeSinceStartup = levelLoadTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
