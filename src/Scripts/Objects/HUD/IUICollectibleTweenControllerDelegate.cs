public interface IUICollectibleTweenControllerDelegate
{
    void OnTweenFinish();
}
