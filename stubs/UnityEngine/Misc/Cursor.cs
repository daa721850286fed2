// Stand-in of the Unity engine: Cursor, the mouse pointer's visibility and lock state.
namespace UnityEngine
{
	public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

	public static class Cursor
	{
		public static bool visible { get; set; } = true;

		public static CursorLockMode lockState { get; set; }

		internal static void ResetState()
		{
			visible = true;
			lockState = CursorLockMode.None;
		}
	}
}
