public interface IUIMultiListSelectionDelegate
{
    void OnSelectionChange(int itemIndex, int listIndex);

    void OnSelectionSubmit(int itemIndex, int listIndex);

    void OnSelectionCancel(int listIndex);
}
