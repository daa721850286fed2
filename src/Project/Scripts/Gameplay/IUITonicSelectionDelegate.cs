public interface IUITonicSelectionDelegate
{
    void OnTonicListSelected(Tonic tonic);

    void OnTonicListNotificationChange(int notificationCount);

    void OnTonicListSubmit(Tonic tonic);

    void OnTonicListCancel();

    void OnTonicListRemove(Tonic tonic);
}
