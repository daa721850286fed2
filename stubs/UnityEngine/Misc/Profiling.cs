// Stand-in of the Unity engine: UnityEngine.Profiling (Profiler samples, counted but not timed).
using System.Collections.Generic;

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		static readonly Stack<string> s_Samples = new Stack<string>();

		public static bool enabled { get; set; }

		public static void BeginSample(string name)
		{
			s_Samples.Push(name);
		}

		public static void BeginSample(string name, Object targetObject)
		{
			s_Samples.Push(name);
		}

		public static void EndSample()
		{
			if (s_Samples.Count == 0)
			{
				Debug.LogError("Non matching Profiler.EndSample (BeginSample and EndSample count must match)");
				return;
			}
			s_Samples.Pop();
		}

		internal static void ResetState()
		{
			s_Samples.Clear();
		}
	}
}
