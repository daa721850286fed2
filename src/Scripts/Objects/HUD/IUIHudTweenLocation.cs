public interface IUIHudTweenLocation
{
    void SetVisible(bool shouldShow);
}
