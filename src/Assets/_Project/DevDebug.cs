using UnityEngine;

public static class DevDebug
{
	public static void Assert(bool condition, string message)
	{
		Debug.Assert(condition, message);
	}
}
