public interface IUITabSelectionDelegate
{
	void OnTabChange(int tabIndex);
}
