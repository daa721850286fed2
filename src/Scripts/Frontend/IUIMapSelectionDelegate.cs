public interface IUIMapSelectionDelegate
{
	void OnSelectionChange(int listIndex, MarkerType markerType);

	void OnSelectionSubmit(int listIndex, MarkerType markerType);

	void OnSelectionCancel();
}
