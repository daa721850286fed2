/*
 * Writes Unity log messages to build.json as one JSON document. StartLog writes the opening with a
 * UTC timestamp and subscribes HandleLog, which then appends each message as an object in the log
 * array. StopLog unsubscribes and closes the array. The mLogActive flag makes a repeated call of
 * either method do nothing.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BuildLogger : Singleton<BuildLogger>
{
	private string  mLogPath;
	private bool    mLogActive;

	private static string GetLocalLocalDate()
	{
		return DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'");
	}

	public void StartLog()
	{
		if (!mLogActive)
		{
			mLogActive = true;
			mLogPath = string.Format("build.json");

			// head of the file
			string currentDate = GetLocalLocalDate();
			string head = "{\"date\":\"" + currentDate + "\",\"log\":[\n";

			File.WriteAllText(mLogPath, head);

			//We want to log logs!
			Application.logMessageReceived += HandleLog;
		}
	}

	public void StopLog()  
	{
		if (mLogActive)
		{
			Application.logMessageReceived -= HandleLog;

			// Each entry ends with a comma, so a trailing null element keeps the array valid JSON.
			string tail = "null]}\n";
			File.AppendAllText(mLogPath, tail);
			mLogActive = false;
		}
	}

	public void HandleLog(string logString, string stackTrace, LogType type) 
	{
		string currentDate = GetLocalLocalDate();

		// Log 
		stackTrace = stackTrace.Trim();

		string stackAsJsonString = string.Empty;

		if(!String.IsNullOrEmpty(stackTrace))
		{
			string[] lines = stackTrace.Trim().Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				// Backslashes are escaped before quotes, so the backslashes added for quotes are
				// not doubled again.
				lines[i] = "\"" + lines[i].Trim().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
			}

			stackAsJsonString = string.Join(",", lines);
		}

		// Get info on the scene at the time
		Scene activeScene = SceneManager.GetActiveScene();

		string log =	"{\"date\":\"" + currentDate + "\"," +
						"\"activeScene\":\"" + activeScene.name + "\"," +
						"\"type\":\"" + type.ToString() + "\"," +
						"\"msg\":\"" + logString.Replace("\\", "\\\\")
											.Replace("\n", "\\n")
											.Replace("\r", "\\r")
											.Replace("\"", "\\\"") + "\"," +
						"\"stack\":[" + stackAsJsonString + "]},\n";
		File.AppendAllText (mLogPath, log);
	}
}
