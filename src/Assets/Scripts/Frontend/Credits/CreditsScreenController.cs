/*
 * Scrolls credit names across the screen while the view is shown. A CreditsShowEvent shows the
 * view, remembers the current UI selection and takes it over, and starts listening for
 * CreditsHideEvent. Once the view is shown, a coroutine takes a pooled name object for each text
 * entry, tweens it from the start position to the end position, and waits between entries. Each
 * finished tween returns its object to the pool, and when none remain the view hides itself.
 * Hiding returns any leftover objects, stops the coroutine, restores the old selection and
 * dispatches CreditsFinishedEvent.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.EventSystems;

public class CreditsScreenController : UIViewController, IUITweenControllerDelegate, ICancelHandler
{
    public GameObject CreditsNamePrefab;
    public Transform CreditsParent;
    public float TimeBetweenCredits;
    public Vector3 CreditsStartingPosition;
    public Vector3 CreditsEndPosition;
    public TextData CreditsConversationData;
    public TweenParams CreditsTweenParams;

    private WaitForUnscaledSeconds TimeBetweenCreditsWait;
    private LocalisationGameUtility mCreditsConversationUtility;

    private Coroutine mCreditsCoroutine;
    private GameObject mPreviousSelectedGameObject;

    /// <summary>
    /// Name objects currently on screen; OnTweenFinished removes them, and the coroutine waits for
    /// this list to empty.
    /// </summary>
    private System.Collections.Generic.List<PoolableGameObject> mPoolableCredits = new System.Collections.Generic.List<PoolableGameObject>();

    protected override void Awake()
    {
        base.Awake();
        EventDispatcher<CreditsShowEvent>.Subscribe(OnCreditsShowEvent);
    }

    protected override void Start()
    {
        base.Start();
        TimeBetweenCreditsWait = new WaitForUnscaledSeconds(TimeBetweenCredits);
        mCreditsConversationUtility = new LocalisationGameUtility(CreditsConversationData, false);
    }

    void OnDestroy()
    {
        EventDispatcher<CreditsShowEvent>.Unsubscribe(OnCreditsShowEvent);
        EventDispatcher<CreditsHideEvent>.Unsubscribe(OnCreditsHideEvent);
    }

    protected override void OnUIViewShown()
    {
        base.OnUIViewShown();

        mCreditsCoroutine = StartCoroutine(CreditsDisplayControl());
    }

    protected override void OnUIViewHidden()
    {
        base.OnUIViewHidden();

        // we need to clean up what we have added for the credits and stop the coroutine
        for (int i = 0; i < mPoolableCredits.Count; ++i)
        {
            mPoolableCredits[i].ReturnToPool();
        }
        mPoolableCredits.Clear();

        // mCreditsCoroutine is not cleared when the coroutine ends on its own, so a normal finish
        // still reaches this block and dispatches CreditsFinishedEvent.
        if (mCreditsCoroutine != null)
        {
            StopCoroutine(mCreditsCoroutine);
            mCreditsCoroutine = null;
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(mPreviousSelectedGameObject);
            mPreviousSelectedGameObject = null;
            EventDispatcher<CreditsHideEvent>.Unsubscribe(OnCreditsHideEvent);

            EventDispatcher<CreditsFinishedEvent>.Dispatch();
        }
    }

    private IEnumerator CreditsDisplayControl()
    {
        for (int i = 0; i < mCreditsConversationUtility.Count; ++i)
        {
            PoolableGameObject poolableCreditsNamePrefab = GameObjectPooler.instance.GetPooledGameObject(CreditsNamePrefab);
            poolableCreditsNamePrefab.GetComponentWithAssert<UITextController>().Text = mCreditsConversationUtility.GetText(i, PlayerType.MainPlayer);

            poolableCreditsNamePrefab.transform.position = CreditsStartingPosition;

            poolableCreditsNamePrefab.gameObject.transform.SetParent(CreditsParent, false);
            mPoolableCredits.Add(poolableCreditsNamePrefab);

            UIElementTween creditsTween = poolableCreditsNamePrefab.GetComponentWithAssert<UIElementTween>();
            // Registers this controller as the tween's delegate, whose OnTweenFinished returns the
            // object to the pool and drops it from the list.
            creditsTween.Initialise(this, true);
            creditsTween.SetPositionTween(CreditsStartingPosition, CreditsEndPosition, CreditsTweenParams);
            // The same wait instance is reused for every gap, so it is reset before each yield.
            TimeBetweenCreditsWait.Reset();
            yield return TimeBetweenCreditsWait;
        }

        // NOTE: see OnTweenFinished
        // Need to wait for all credits to finish animating first before hiding everything
        while (mPoolableCredits.Count > 0)
        {
            yield return null;
        }
        Hide(false);
    }

    # region IUITweenControllerDelegate methods
    public void OnTweenFinished(UIElementTween creditTween)
    {
        var poolableCredit = creditTween.GetComponent<PoolableGameObject>();
        poolableCredit.ReturnToPool();
        mPoolableCredits.Remove(poolableCredit);
    }

    public void OnTweenStart(UIElementTween creditTween)
    {
        // nothing requred here but we have to implement IUITweenControllerDelegate
    }
    # endregion

    public void OnCancel(BaseEventData eventData)
    {
        // Cancel is ignored while the view is mid-transition.
        if (!IsTransitioning)
        {
            Hide(false);
        }
    }

    private void OnCreditsShowEvent(CreditsShowEvent ev)
    {
        EventDispatcher<CreditsHideEvent>.Subscribe(OnCreditsHideEvent);
        Show(ev.ShowImmediately);
        // The selection from before showing is saved so it can be restored on hide, and the view
        // selects itself so cancel events reach OnCancel.
        mPreviousSelectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
    }

    private void OnCreditsHideEvent(CreditsHideEvent ev)
    {
        // Unsubscribes itself so the handler runs once per show; OnCreditsShowEvent subscribes it
        // again.
        EventDispatcher<CreditsHideEvent>.Unsubscribe(OnCreditsHideEvent);
        Hide(false);
    }
}
