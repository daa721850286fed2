using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;

/// <summary>
/// Controller for the game end demo screen menu
/// </summary>
public class UIGameDemoEndingMenuController : UiMenuController, ICancelHandler, ISubmitHandler
{
    /// <summary>
    /// The GameDemoEndingViewController that will be pushed after the game
    /// demo is completed
    /// </summary>
    public UiMenuScreenController GameDemoEndingViewController;

    /// <summary>
    /// Industry timeline signaling the end of the game demo
    /// </summary>
    public PlayableDirector Timeline;

    /// <summary>
    /// If true the GameDemoEndingViewController should be shown right away,
    /// otherwise the MenuController will transition it in via a time delay
    /// </summary>
    public bool ShowImmediately = true;

    /// <summary>
    /// The current time machine state that we are overriding
    /// </summary>
    private TimeMachineStateID mTimeMachineStateID = TimeMachineStateID.InvalidID;

    protected override void Awake()
    {
        base.Awake();

        // The subscription is made in Awake so the show event is caught before any screen has been
        // pushed.
        EventDispatcher<GameDemoEndingShowEvent>.Subscribe(OnGameDemoEndingShowEvent);
    }

    private void OnDestroy()
    {
        EventDispatcher<GameDemoEndingShowEvent>.Unsubscribe(OnGameDemoEndingShowEvent);
    }

    private void OnGameDemoEndingShowEvent(GameDemoEndingShowEvent ev)
    {
        // Push our controller and play the timeline
        PushScreen(GameDemoEndingViewController, ShowImmediately);
        Timeline.Play();
    }

    /// <summary>
    /// Cancel event handler for ICancelHandler event system
    /// </summary>
    /// <param name="eventData">event data</param>
    public void OnCancel(BaseEventData eventData)
    {
        if (GameDemoEndingViewController.enabled && GameDemoEndingViewController.IsTransitioning)
        {
            // Do not close the menu if it's still bringing up the demo menu
            return;
        }

        Timeline.Stop();
        PopAllScreens();
    }

    /// <summary>
    /// Submit event handler for ISubmitHandler event system, opens the full game store page
    /// </summary>
    /// <param name="eventData">event data</param>
    public void OnSubmit(BaseEventData eventData)
    {
        if (GameDemoEndingViewController.enabled && GameDemoEndingViewController.IsTransitioning)
        {
            // Do not close the menu if it's still bringing up the demo menu
            return;
        }

        // The store page is opened before the timeline stops and the screens are popped.
        SystemManager.instance.ShowFullGameStoreProduct();
        Timeline.Stop();
        PopAllScreens();
    }

    /// <summary>
    /// Called when a view controller has been shown
    /// </summary>
    /// <param name="viewController">the shown view controller</param>
    public override void OnUIViewControllerShown(UIViewController viewController)
    {
        base.OnUIViewControllerShown(viewController);

        // Stop time and show the UI itself
        CameraManager.instance.SetCullingMaskOverride(Layers.LayerUI.Mask);
        // Time is frozen only when a TimeMachine exists. The returned id is kept for the ResetTime
        // call in PopAllScreens.
        if (TimeMachine.exists)
        {
            mTimeMachineStateID = TimeMachine.instance.FreezeTime(TimeStateFlag.None);
        }
    }

    public override void PopAllScreens()
    {
        base.PopAllScreens();

        // Always revert the culling mask repsonsibly
        CameraManager.instance.ClearCullingMaskOverride();
        if (TimeMachine.exists)
        {
            // This receives the id from the latest freeze, or InvalidID if no freeze took place.
            TimeMachine.instance.ResetTime(mTimeMachineStateID);
        }
    }
}
