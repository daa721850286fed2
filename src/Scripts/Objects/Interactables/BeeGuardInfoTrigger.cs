/// <summary>
/// On each change of display state, calls UpdateBeeGuardCounter(false) on the HUD and dispatches
/// one reused BeeGuardHUDShow event carrying the display flag.
/// </summary>
public class BeeGuardInfoTrigger : HUDElementInfoTrigger
{
    private BeeGuardHUDShow mBeeGuardnteractionActivated = new BeeGuardHUDShow();

    #region Collision Detection
    protected override void CallEventDispatch(bool display)
    {
        DestroyableMonoBehaviourSingleton<HudController>.instance.UpdateBeeGuardCounter(false);
        mBeeGuardnteractionActivated.Display = display;
        EventDispatcher<BeeGuardHUDShow>.Dispatch(mBeeGuardnteractionActivated);
    }
    #endregion
}
