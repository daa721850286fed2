using UnityEngine;

public interface IUICanvasSortOrderOverride
{
	void SetCanvasSortOrderOverride(Canvas canvasToDrawInFrontOf);

	void ResetCanvasSortOrderOverride();
}
