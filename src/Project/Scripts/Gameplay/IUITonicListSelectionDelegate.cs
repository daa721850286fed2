using UnityEngine.EventSystems;

public interface IUITonicListSelectionDelegate
{
    void OnTonicSelectionRemove(int itemIndex);

    void OnMove(int itemIndex, MoveDirection moveDirection);
}
