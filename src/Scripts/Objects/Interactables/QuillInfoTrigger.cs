/// <summary>
/// On each display change, calls UpdateQuillCounter(false) on the HUD and dispatches a reused
/// QuillHUDShow event holding the display flag.
/// </summary>
public class QuillInfoTrigger : HUDElementInfoTrigger
{
    private QuillHUDShow mQuillInteractionActivated = new QuillHUDShow();

    #region Collision Detection
    protected override void CallEventDispatch(bool display)
    {
        DestroyableMonoBehaviourSingleton<HudController>.instance.UpdateQuillCounter(false);
        mQuillInteractionActivated.Display = display;
        EventDispatcher<QuillHUDShow>.Dispatch(mQuillInteractionActivated);
    }
    #endregion
}
