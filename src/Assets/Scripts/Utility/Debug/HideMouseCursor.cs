using UnityEngine;

/// <summary>
/// Hides mouse cursor.
/// </summary>
public class HideMouseCursor : MonoBehaviour 
{
	/// <summary>
	/// Starts this instance.
	/// </summary>
	private void Start () 
	{
		SetCursorVisible(false);
	}

	/// <summary>
	/// Called when the application gains or loses focus.
	/// </summary>
	/// <param name="focus">If set to <c>true</c> focus.</param>
	private void OnApplicationFocus(bool focus) 
	{
		// The cursor shows while the application is unfocused and hides while it is focused.
		SetCursorVisible(!focus);
	}

	/// <summary>
	/// Sets the cursor visible.
	/// </summary>
	/// <param name="isVisible">If set to <c>true</c> is visible.</param>
	private void SetCursorVisible(bool isVisible)
	{
		Cursor.visible = isVisible;
		// The lock state is always None, so the cursor is never locked or confined, even while
		// hidden.
		Cursor.lockState = CursorLockMode.None;
	}
}
