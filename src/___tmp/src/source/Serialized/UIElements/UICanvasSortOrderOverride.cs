using UnityEngine;

/// <summary>
/// Allows a child canvas to set its sortOrder to be higher than that of its parent.
/// </summary>
public class UICanvasSortOrderOverride : MonoBehaviour
{
	private Canvas mCanvas;
	private int mDefaultCanvasSortOrder;

	private void Awake()
	{
		mCanvas = this.GetComponentWithAssert<Canvas>();
		// Captured once in Awake; ResetCanvasSortOrderOverride returns to this value.
		mDefaultCanvasSortOrder = mCanvas.sortingOrder;
	}

	public void SetCanvasSortOrderOverride(Canvas canvasToDrawInFrontOf)
	{
		// A target order of 10 gives 11; later changes to the target's order are not followed.
		mCanvas.sortingOrder = canvasToDrawInFrontOf.sortingOrder + 1;
	}

	public void ResetCanvasSortOrderOverride()
	{
		mCanvas.sortingOrder = mDefaultCanvasSortOrder;
	}
}
