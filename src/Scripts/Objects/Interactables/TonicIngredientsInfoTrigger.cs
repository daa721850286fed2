/// <summary>
/// When the base trigger's display state changes, calls UpdateTonicIngredientsCounter(false) on the
/// HUD, then dispatches one reused TonicIngredientsHUDShow event set to the new display flag.
/// </summary>
public class TonicIngredientsInfoTrigger : HUDElementInfoTrigger
{
    private TonicIngredientsHUDShow mTonicIngredientsInteractionActivated = new TonicIngredientsHUDShow();

    #region Collision Detection
    protected override void CallEventDispatch(bool display)
    {
        DestroyableMonoBehaviourSingleton<HudController>.instance.UpdateTonicIngredientsCounter(false);
        mTonicIngredientsInteractionActivated.Display = display;
        EventDispatcher<TonicIngredientsHUDShow>.Dispatch(mTonicIngredientsInteractionActivated);
    }
    #endregion
}
