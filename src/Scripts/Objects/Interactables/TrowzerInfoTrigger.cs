/// <summary>
/// On each display change, calls UpdateTrowzaTokenCounter(false) on the HUD and dispatches a reused
/// TrowzerHUDShow event with the display flag.
/// </summary>
public class TrowzerInfoTrigger : HUDElementInfoTrigger
{
    private TrowzerHUDShow mTrowzerInteractionActivated = new TrowzerHUDShow();

    #region Collision Detection
    protected override void CallEventDispatch(bool display)
    {
        DestroyableMonoBehaviourSingleton<HudController>.instance.UpdateTrowzaTokenCounter(false);
        mTrowzerInteractionActivated.Display = display;
        EventDispatcher<TrowzerHUDShow>.Dispatch(mTrowzerInteractionActivated);
    }
    #endregion
}
