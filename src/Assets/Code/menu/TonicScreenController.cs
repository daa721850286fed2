using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Master controller for the Tonic screen which lists all Tonics and lets the player equip/un-equip and purchase Tonics.
/// </summary>
public class TonicScreenController : UiMenuScreenController, IUITonicMenuNotificationDelegate, ICancelHandler
{
    // Shown while the player has not met Vendi yet.
    public GameObject VisitVendi;

    // Tonic list for this screen.
    public UITonicListController TonicListController;

    // Has the player met Vendi.
    private bool mMetVendi;

    /// <summary>
    /// These event objects are created once and reused for every dispatch.
    /// </summary>
    private OpenTonicMenuContainerEvent mOpenTonicMenuContainerEvent = new OpenTonicMenuContainerEvent();
    private InitTonicNotificationDelegateEvent mInitTonicNotificationDelegateEvent = new InitTonicNotificationDelegateEvent();
    private NotificationViewedEvent mNotificationUpdatedEvent = new NotificationViewedEvent();

    protected override void Start()
    {
        base.Start();

        // We want to calculate the notification count at runtime.
        mInitTonicNotificationDelegateEvent.TonicMenuNotificationDelegate = this;
        // Registering as the notification delegate at Start lets the container report counts
        // through OnTonicContainerNotificationChange.
        EventDispatcher<InitTonicNotificationDelegateEvent>.Dispatch(mInitTonicNotificationDelegateEvent);
    }

    protected override void OnDestroy()
    {
        // The cancel subscription made in ShowScreen is also removed here, in case this object is
        // destroyed while shown without HideScreen running.
        EventDispatcher<CancelTonicMenuContainerEvent>.Unsubscribe(OnCancelTonicMenuContainerEvent);

        base.OnDestroy();
    }

    public override int NotificationCount
    {
        get
        {
            // mNotificationCount changes only through OnTonicContainerNotificationChange. The
            // count is reported as zero until the MetVendi stat equals 1.
            EventDispatcher<GetTonicMenuNotificationEvent>.Dispatch();
            mMetVendi = DestroyableMonoBehaviourSingleton<GameStatManager>.instance.GetCurrentValue(EGameStats.MetVendi) == 1;
            return mMetVendi ? mNotificationCount : 0;
        }
    }

    public override void ShowScreen(bool isNavigationForward)
    {
        // The last selection is reset before the base show so focus starts from m_firstSelected,
        // which is updated below.
        ResetLastSelected();

        base.ShowScreen(isNavigationForward);

        // Bind to event.
        EventDispatcher<CancelTonicMenuContainerEvent>.Subscribe(OnCancelTonicMenuContainerEvent);

        // Vendi Check.
        mMetVendi = DestroyableMonoBehaviourSingleton<GameStatManager>.instance.GetCurrentValue(EGameStats.MetVendi) == 1;
        
        // EnableTonicMenu reads mMetVendi, so it must run after the stat has been refreshed.
        EnableTonicMenu();

        // Update first ui item focused on screen.
        m_firstSelected = mMetVendi ? TonicListController.GetFirstActiveTonicGameObject() : gameObject;

        // Update any relevant notifications.
        mNotificationUpdatedEvent.MenuScreenController = this;
    }

    public override void HideScreen(bool isNavigationForward)
    {
        // Closing the container is dispatched before the cancel subscription is removed and before
        // the base hide.
        EventDispatcher<CloseTonicMenuContainerEvent>.Dispatch();

        // Unbind event.
        EventDispatcher<CancelTonicMenuContainerEvent>.Unsubscribe(OnCancelTonicMenuContainerEvent);

        base.HideScreen(isNavigationForward);
    }

    private void EnableTonicMenu()
    {
        // The tonic container opens only after Vendi has been met. Otherwise only the VisitVendi
        // prompt is shown.
        mOpenTonicMenuContainerEvent.EnableBackground = false;
        if (mMetVendi)
        {
            EventDispatcher<OpenTonicMenuContainerEvent>.Dispatch(mOpenTonicMenuContainerEvent);
        }

        VisitVendi.SetActive(!mMetVendi);
    }

    public void OnCancel(BaseEventData eventData)
    {
        Cancel();
    }

    private void OnCancelTonicMenuContainerEvent(CancelTonicMenuContainerEvent ev)
    {
        Cancel();
    }

    private void Cancel()
    {
        // Return early if we cancel when the component is no interactable (we're in a 'Pop Up' state like Navigate to
        // Vendi) AND if Vendi has not met the player yet, because some how they got to the Tonics screen with the tonic
        // views (lists and description) all invisible.
        if (!mCanvasGroup.interactable && !mMetVendi)
        {
            return;
        }

        // Default fallback to pop back to game.
        m_menuController.PopAllScreens();
    }

    public void OnTonicContainerNotificationChange(int notificationCount)
    {
        // The count is stored for the NotificationCount getter and forwarded to listeners in the
        // reused event.
        mNotificationCount = notificationCount;
        mNotificationUpdatedEvent.NotificationCount = mNotificationCount;
        EventDispatcher<NotificationViewedEvent>.Dispatch(mNotificationUpdatedEvent);
    }
}
