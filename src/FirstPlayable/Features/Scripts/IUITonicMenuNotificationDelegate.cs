public interface IUITonicMenuNotificationDelegate
{
    void OnTonicContainerNotificationChange(int notificationCount);
}
