/// <summary>
/// When the base trigger's display state flips, calls UpdateButterflyCounter(false) on the HUD,
/// then dispatches a single reused ButterflyHUDShow event with the new flag.
/// </summary>
public class ButterflyInfoTrigger : HUDElementInfoTrigger
{
    private ButterflyHUDShow mButterflyInteractionActivated = new ButterflyHUDShow();

    #region Collision Detection
    protected override void CallEventDispatch(bool display)
    {
        DestroyableMonoBehaviourSingleton<HudController>.instance.UpdateButterflyCounter(false);
        mButterflyInteractionActivated.Display = display;
        EventDispatcher<ButterflyHUDShow>.Dispatch(mButterflyInteractionActivated);
    }
    #endregion
}
