public interface IUITweenControllerDelegate
{
    void OnTweenStart(UIElementTween elementTween);

    void OnTweenFinished(UIElementTween elementTween);
}
