// Stand-in of the Unity engine: Debug, log lines to the console; drawing is a no-op without a renderer.
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return true; }
		}

		public static bool developerConsoleVisible { get; set; }

		static void Write(LogType type, object message, Object context)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : "[" + type + "] ";
			Console.WriteLine(prefix + text);
			Application.RaiseLog(text, Environment.StackTrace, type);
		}

		public static void Log(object message)
		{
			Write(LogType.Log, message, null);
		}

		public static void Log(object message, Object context)
		{
			Write(LogType.Log, message, context);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write(LogType.Log, string.Format(format, args), null);
		}

		public static void LogFormat(Object context, string format, params object[] args)
		{
			Write(LogType.Log, string.Format(format, args), context);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message, null);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, message, context);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Write(LogType.Warning, string.Format(format, args), null);
		}

		public static void LogWarningFormat(Object context, string format, params object[] args)
		{
			Write(LogType.Warning, string.Format(format, args), context);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message, null);
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, message, context);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write(LogType.Error, string.Format(format, args), null);
		}

		public static void LogErrorFormat(Object context, string format, params object[] args)
		{
			Write(LogType.Error, string.Format(format, args), context);
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception, null);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write(LogType.Exception, exception, context);
		}

		public static void LogAssertion(object message)
		{
			Write(LogType.Assert, message, null);
		}

		public static void Assert(bool condition)
		{
			if (!condition)
				Write(LogType.Assert, "Assertion failed", null);
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition)
				Write(LogType.Assert, message, null);
		}

		public static void Assert(bool condition, object message, Object context)
		{
			if (!condition)
				Write(LogType.Assert, message, context);
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
				Write(LogType.Assert, message, null);
		}

		public static void Assert(bool condition, string message, Object context)
		{
			if (!condition)
				Write(LogType.Assert, message, context);
		}

		public static void AssertFormat(bool condition, string format, params object[] args)
		{
			if (!condition)
				Write(LogType.Assert, string.Format(format, args), null);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true)
		{
		}

		public static void Break()
		{
		}

		public static void ClearDeveloperConsole()
		{
		}
	}
}
