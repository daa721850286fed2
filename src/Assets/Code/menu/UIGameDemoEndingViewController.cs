using UnityEngine;

/// <summary>
/// View controller for the game end demo screen view
/// </summary>
public class UIGameDemoEndingViewController : UiMenuScreenController
{
    protected override void OnUIViewHidden()
    {
        base.OnUIViewHidden();
        // Listeners are notified only after the base hide has finished.
        EventDispatcher<GameDemoEndingHiddenEvent>.Dispatch();
    }
}
