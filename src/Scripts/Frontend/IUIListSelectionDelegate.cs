public interface IUIListSelectionDelegate
{
	void OnSelectionChange(int itemIndex);

	void OnSelectionSubmit(int itemIndex);

	void OnSelectionCancel();
}
