/*
 * Moves pooled collectible icons across this view: into a HUD counter when collected, and out of
 * it when spent or removed. An incoming icon starts at a world point projected to screen, at the
 * collectible's on-screen size. An outgoing amount is split into chunks, queued, and released one
 * at a time by a repeating timed callback. Finished tweens report back through OnTweenFinished,
 * optionally wait ReturnToPoolDelay seconds, then return to the pool and leave the incoming or
 * outgoing set. HudTweenLocationDelegate must be assigned before any tween starts; it gets
 * SetVisible(true) when a set goes from empty to busy and SetVisible(false) when that set empties.
 */
using Event = AK.Wwise.Event;
using UnityEngine;
using System.Collections.Generic;

public abstract class CollectibleTweenControllerBase : UIViewController, IUITweenControllerDelegate
{
    /// <summary>
    /// One queued outgoing tween: local start and end positions, the value it carries, the end
    /// event handed to the tween, the end scale, and whether it runs on unscaled time.
    /// </summary>
    private struct HudTweenData
    {
        public Vector3 StartPosition;
        public Vector3 CollectibleDestination;
        public int CollectibleValue;
        public Event TweenFromAKEventEnd;
        public float TweenEndScale;
        public bool UnscaledTime;

        public HudTweenData(Vector3 startPosition, Vector3 collectibleDestination, int collectibleValue, Event tweenFromAKEventEnd, float tweenEndScale, bool unscaledTime)
        {
            this.StartPosition = startPosition;
            this.CollectibleDestination = collectibleDestination;
            this.CollectibleValue = collectibleValue;
            this.TweenFromAKEventEnd = tweenFromAKEventEnd;
            this.TweenEndScale = tweenEndScale;
            this.UnscaledTime = unscaledTime;
        }
    }

    /// <summary>
    /// A finished tween waiting to go back to the pool. Timer counts down in seconds from
    /// ReturnToPoolDelay, and it is written back into the list each frame because reading a struct
    /// from a List gives a copy.
    /// </summary>
    private struct DelayBeforeFinishData
    {
        public CollectibleHUDTween Collectible;
        public float Timer;

        public DelayBeforeFinishData(CollectibleHUDTween collectible, float timer)
        {
            this.Collectible = collectible;
            this.Timer = timer;
        }
    }

    public GameObject CollectibleTweenPrefab;
    public TweenParams CollectibleHUDTweenParams;
    /// <summary>
    /// Scales the on-screen size of an incoming collectible: x multiplies the pixel size divided by
    /// screen width, y multiplies it divided by screen height.
    /// </summary>
    public Vector2 CollectibleReferenceScale;
    public Event AKCollectibleRemoveStart;
    public Event AKCollectibleRemoveEnd;
    public Event AKCollectibleSpendStart;
    public Event AKCollectibleSpendEnd;

    /// <summary>
    /// Seconds a finished tween stays on screen before going back to the pool; zero or less returns
    /// it at once.
    /// </summary>
    public float ReturnToPoolDelay = 2.0f;
    /// <summary>
    /// Distance, in this transform's local units, that a removed collectible drops straight down
    /// from its start.
    /// </summary>
    public float RemoveItemFallDistance = 800f;

    protected IUICollectibleTweenControllerDelegate mCollectibleTweenControllerDelegate;

    /// <summary>
    /// Incoming and outgoing tweens. A finished tween leaves the set picked by its IsCollecting
    /// flag, and the emptying of either set triggers the hide and finish handling.
    /// </summary>
    private HashSet<CollectibleHUDTween> mToHudTweens = new HashSet<CollectibleHUDTween>();
    private HashSet<CollectibleHUDTween> mFromHudTweens = new HashSet<CollectibleHUDTween>();

    /// <summary>
    /// Outgoing tweens not yet spawned; CreateHudTween takes one per call, in enqueue order.
    /// </summary>
    private Queue<HudTweenData> mHudTweensRequired = new Queue<HudTweenData>(1);
    private List<DelayBeforeFinishData> mDelayBeforeFinish = new List<DelayBeforeFinishData>(1);

    /// <summary>
    /// Cached once in Awake, so each registration with TimedCallbackManager reuses one delegate
    /// object instead of creating one per call.
    /// </summary>
    private System.Action mCreateHUDTweenCallback;
    private System.Action mDelayBeforeFinishCallback;

    /// <summary>
    /// Handles of registered update actions; each is tested as a boolean to see whether it is
    /// active, and set to null after removal.
    /// </summary>
    private TimedCallbackManager.TimedCallbackData mCreateHUDTweenTimedCallbackData;
    private TimedCallbackManager.TimedCallbackData mDelayFinishedTimedCallbackData;

    /// <summary>
    /// Receives the SetVisible calls. It is dereferenced without a null check, so subclasses must
    /// set it before any tween starts.
    /// </summary>
    protected IUIHudTweenLocation HudTweenLocationDelegate { get; set; }

    #region Unity Methods
    protected override void Awake()
    {
        base.Awake();

        mCreateHUDTweenCallback = CreateHudTween;
        mDelayBeforeFinishCallback = DelayBeforeFinish;
    }

    /// <summary>
    /// Unregisters any pending timed callbacks so the manager stops invoking methods on a destroyed
    /// object.
    /// </summary>
    protected void OnDestroy()
    {
        RemoveTimedCallbacks();
    }
    #endregion

    #region HUD Tween Methods
    /// <summary>
    /// Starts one incoming tween. collectiblePosition is in world space. endPosition goes through
    /// InverseTransformPoint as given, so it must be in the same space as the projected screen
    /// point.
    /// </summary>
    protected void TweenCollectibleToHud(Vector3 collectiblePosition, Vector3 collectibleScale, int collectibleValue, int collectibleIdentifier, Vector3 endPosition)
    {
        var camera = CameraManager.instance.Camera;

        // The first incoming tween shows this view and takes one visibility count on the HUD
        // counter; later ones reuse it until the set empties.
        if (mToHudTweens.Count == 0)
        {
            Show(true);
            HudTweenLocationDelegate.SetVisible(true);
        }

        // Grab from pool.
        var poolable = GameObjectPooler.instance.GetPooledGameObject(CollectibleTweenPrefab);

        // Reset data and add to tween class array.
        poolable.gameObject.transform.SetParent(this.transform, false);

        // Set the starting position.
        var colllectibleStartPosition = camera.WorldToScreenPoint(collectiblePosition);
        var localStartPosition = this.transform.InverseTransformPoint(colllectibleStartPosition);
        var localEndPosition = this.transform.InverseTransformPoint(endPosition);

        // Calculate collectible scale.
        var colllectibleScalePosition = camera.WorldToScreenPoint(collectiblePosition + new Vector3(collectibleScale.x, collectibleScale.y, 0.0f));
        // Screen-pixel offset between the projected centre and the centre shifted by the
        // collectible's scale, which measures its on-screen size.
        var screenScalePosition = new Vector3(colllectibleScalePosition.x - colllectibleStartPosition.x, colllectibleScalePosition.y - colllectibleStartPosition.y, 1f);

        // Average the screen scale of x and y
        float screenScale = (screenScalePosition.x + screenScalePosition.y) / 2f;

        // Example: a 40 by 60 pixel offset averages to 50. On a 1920 by 1080 screen with a
        // reference scale of 1920 by 1080, the start scale is 50 by 50, and it tweens down to one.
        var localScreenScale = new Vector3((screenScale / Screen.width) * CollectibleReferenceScale.x, (screenScale / Screen.height) * CollectibleReferenceScale.y, 1f);

        var hudTween = poolable.GetComponentWithAssert<CollectibleHUDTween>();
        // Unlike CreateHudTween, this passes true for the fourth argument together with the
        // identifier, false for unscaled time, and no end event.
        hudTween.Initialise(this, false, collectibleValue, true, collectibleIdentifier, null);
        hudTween.SetPositionTween(localStartPosition, localEndPosition, CollectibleHUDTweenParams);
        hudTween.SetScaleTween(localScreenScale, Vector3.one, CollectibleHUDTweenParams);

        mToHudTweens.Add(hudTween);
    }

    /// <summary>
    /// Splits amountofCollectibles into tweens that each carry at most tweenCollectibleValue, and
    /// queues them. It spawns the first one now and, when there is more than one, registers a
    /// callback that spawns the rest every timeBetweenItem seconds.
    /// </summary>
    private void TweenCollectiblesFromHud(Vector3 startPosition, Vector3 collectibleDestination, int amountofCollectibles, int tweenCollectibleValue, Event TweenFromAKEventStart, Event TweenFromAKEventEnd, float tweenEndScale = 0.2f, float timeBetweenItem = 0.1f, bool unscaled = false)
    {
        // No need to play anything if none reserved
        if (amountofCollectibles <= 0)
        {
            return;
        }

        // The start handling, including the start sound, runs only when no outgoing tween is
        // active, so overlapping spends or removals post it once.
        if (mFromHudTweens.Count == 0)
        {
            Show(true);
            HudTweenLocationDelegate.SetVisible(true);
            TweenFromAKEventStart.Post(this.gameObject);
        }

        // Ceiling division when each tween carries more than one: 7 collectibles at 3 each gives
        // 7/3 = 2, plus 1 for the remainder, so 3 tweens worth 3, 3 and 1. A per-tween value of 1
        // or less gives one tween per collectible. A value of 0, as RemoveCollectible passes,
        // makes each queued value Min(amount, 0) = 0.
        int tweenAmount = amountofCollectibles;

        // Very ugly way of making sure we always have one item to tween
        if (tweenCollectibleValue > 1)
        {
            // Find out how many items we need to tween
            tweenAmount = (amountofCollectibles / tweenCollectibleValue) + (amountofCollectibles % tweenCollectibleValue == 0 ? 0 : 1);
        }

        // Add to queue and call the tween multiple times
        var hudTW = new HudTweenData(startPosition, collectibleDestination, 0, TweenFromAKEventEnd, tweenEndScale, unscaled);
        for (int counter = 0; counter < tweenAmount; counter++)
        {
            // Min caps the last chunk at the remainder. hudTW is a struct, so each Enqueue stores
            // the values exactly as set here.
            int ThisCollectibleValue = Mathf.Min(amountofCollectibles, tweenCollectibleValue);
            amountofCollectibles -= ThisCollectibleValue;
            hudTW.CollectibleValue = ThisCollectibleValue;
            mHudTweensRequired.Enqueue(hudTW);
        }

        // A single tween needs no timer. If a callback is already registered from an earlier call,
        // the new items simply join its queue.
        if (tweenAmount > 1 && !mCreateHUDTweenTimedCallbackData)
        {
            mCreateHUDTweenTimedCallbackData = TimedCallbackManager.instance.AddUpdateAction(mCreateHUDTweenCallback, timeBetweenItem, unscaled);
        }

        // Spawns the first item at once instead of waiting timeBetweenItem.
        CreateHudTween();
    }

    /// <summary>
    /// Spawns the oldest queued outgoing tween. Queue.Dequeue throws on an empty queue, so this
    /// runs only after an enqueue.
    /// </summary>
    private void CreateHudTween()
    {
        HudTweenData hudTween = mHudTweensRequired.Dequeue();

        // Grab from pool.
        var poolable = GameObjectPooler.instance.GetPooledGameObject(CollectibleTweenPrefab);

        // Reset data and add to tween class array.
        poolable.gameObject.transform.SetParent(this.transform, false);

        var collectibleHudTween = poolable.GetComponentWithAssert<CollectibleHUDTween>();
        collectibleHudTween.Initialise(this, hudTween.UnscaledTime, hudTween.CollectibleValue, false, 0, hudTween.TweenFromAKEventEnd);

        TweenParams tempTween = CollectibleHUDTweenParams;
        // Outgoing tweens use InOutQuad easing with the other configured parameters. The end scale
        // shrinks them: to 0.2 for spends and to 0 for removals.
        tempTween.Ease = ETweens.InOutQuad;

        collectibleHudTween.SetPositionTween(hudTween.StartPosition, hudTween.CollectibleDestination, tempTween);

        collectibleHudTween.SetScaleTween(Vector3.one, Vector3.one * hudTween.TweenEndScale, tempTween);

        mFromHudTweens.Add(collectibleHudTween);

        // Once the queue is drained, the repeating spawner unregisters so it stops calling
        // Dequeue.
        if (mHudTweensRequired.Count == 0 && mCreateHUDTweenTimedCallbackData)
        {
            TimedCallbackManager.instance.RemoveUpdateAction(mCreateHUDTweenTimedCallbackData);
            mCreateHUDTweenTimedCallbackData = null;
        }
    }

    /// <summary>
    /// startPosition is taken as already in the space InverseTransformPoint expects. endPosition is
    /// a world point, projected to screen first. Spend tweens end at 0.2 scale.
    /// </summary>
    protected void SpendCollectible(Vector3 startPosition, Vector3 endPosition, int collectibleCost, int valuePerCollectible, float timeBetweenItem = 0.05f, bool unscaled = false)
    {
        Vector3 localStartPosition = this.transform.InverseTransformPoint(startPosition);

        Vector3 spendPosition = CameraManager.instance.Camera.WorldToScreenPoint(endPosition);

        Vector3 localEndPosition = this.transform.InverseTransformPoint(spendPosition);

        TweenCollectiblesFromHud(localStartPosition, localEndPosition, collectibleCost, valuePerCollectible, AKCollectibleSpendStart, AKCollectibleSpendEnd, 0.2f, timeBetweenItem, unscaled);
    }

    protected void RemoveCollectible(Vector3 startPosition, int amountRemoved, float timeBetweenItem = 0.1f, bool unscaled = false)
    {
        Vector3 localStartPosition = this.transform.InverseTransformPoint(startPosition);
        // Removal tweens fall RemoveItemFallDistance local units straight down and shrink to zero;
        // each carries a value of 0.
        Vector3 endPosition = localStartPosition - (Vector3.up * RemoveItemFallDistance);

        TweenCollectiblesFromHud(localStartPosition, endPosition, amountRemoved, 0, AKCollectibleRemoveStart, AKCollectibleRemoveEnd, 0f, timeBetweenItem, unscaled);
    }
    #endregion

    #region Tween Callback Methods
    public virtual void OnTweenStart(UIElementTween elementTween)
    {
    }

    /// <summary>
    /// Called by each tween as it completes. With a positive ReturnToPoolDelay the tween waits in
    /// mDelayBeforeFinish, and a single per-frame update action (interval 0, scaled time) drives
    /// all waiting tweens, registered only if the manager exists. Otherwise the tween finishes
    /// immediately.
    /// </summary>
    public virtual void OnTweenFinished(UIElementTween elementTween)
    {
        CollectibleHUDTween tempHUDTween = elementTween as CollectibleHUDTween;

        if (ReturnToPoolDelay > 0.0f)
        {
            mDelayBeforeFinish.Add(new DelayBeforeFinishData(tempHUDTween, ReturnToPoolDelay));

            if (MonoBehaviourSingleton<TimedCallbackManager>.exists && !mDelayFinishedTimedCallbackData)
            {
                mDelayFinishedTimedCallbackData = TimedCallbackManager.instance.AddUpdateAction(mDelayBeforeFinishCallback, 0, false);
            }
        }
        else
        {
            CollectibleHUDTweenFinished(tempHUDTween);
        }
    }

    /// <summary>
    /// Counts every waiting tween down by Time.deltaTime, iterating backwards so RemoveAt does not
    /// skip entries. Example: with ReturnToPoolDelay at 2 and a steady 60 frames per second, a
    /// tween finishes after about 120 frames. The update action unregisters once the list is empty.
    /// </summary>
    private void DelayBeforeFinish()
    {
        for (int i = mDelayBeforeFinish.Count - 1; i >= 0; --i)
        {
            DelayBeforeFinishData delayData = mDelayBeforeFinish[i];
            delayData.Timer -= Time.deltaTime;

            if (delayData.Timer <= 0.0f)
            {
                CollectibleHUDTweenFinished(mDelayBeforeFinish[i].Collectible);
                mDelayBeforeFinish.RemoveAt(i);
            }
            else
            {
                mDelayBeforeFinish[i] = delayData;
            }
        }

        if (mDelayBeforeFinish.Count == 0)
        {
            TimedCallbackManager.instance.RemoveUpdateAction(mDelayFinishedTimedCallbackData);
            mDelayFinishedTimedCallbackData = null;
        }
    }

    /// <summary>
    /// Returns the tween to the pool and removes it from its set. When that set empties, the view
    /// hides only if both sets are empty. One visibility count is also released on the HUD counter,
    /// the finished tween's end sound plays, and the delegate is told.
    /// </summary>
    private void CollectibleHUDTweenFinished(CollectibleHUDTween elementTween)
    {
        // Return all UI to pool
        elementTween.CollectiblePoolableObject.ReturnToPool();

        HashSet<CollectibleHUDTween> hudTweenSet = elementTween.IsCollecting ? mToHudTweens : mFromHudTweens;
            
        // Now just check to see if all tweens are finished.
        hudTweenSet.Remove(elementTween);

        if (hudTweenSet.Count == 0)
        {
            if (mToHudTweens.Count == 0 && mFromHudTweens.Count == 0)
            {
                Hide(true);
            }

            HudTweenLocationDelegate.SetVisible(false);

            // play AK event if we have it.
            if (elementTween.AKCollectibleTweenFinish != null)
            {
                elementTween.AKCollectibleTweenFinish.Post(this.gameObject);
            }

            if (mCollectibleTweenControllerDelegate != null)
            {
                mCollectibleTweenControllerDelegate.OnTweenFinish();
            }
        }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Stops both timed callbacks, drops queued and delayed work, returns every active icon to the
    /// pool and hides at once. Delayed tweens are still in their sets, so CancelTweens returns
    /// them, and clearing the delay list keeps stale entries out of any later delay run.
    /// </summary>
    public void CancelAllTweens()
    {
        RemoveTimedCallbacks();

        mHudTweensRequired.Clear();

        mDelayBeforeFinish.Clear();

        CancelTweens(mToHudTweens);
        CancelTweens(mFromHudTweens);

        Hide(true);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// For a non-empty set, releases the one visibility count taken when it started. No tween
    /// delegate or finish sound is invoked here.
    /// </summary>
    private void CancelTweens(HashSet<CollectibleHUDTween> hudTweens)
    {
        if (hudTweens.Count > 0)
        {
            // Return all collectibles to pool.
            foreach (var elements in hudTweens)
            {
                elements.CollectiblePoolableObject.ReturnToPool();
            }

            hudTweens.Clear();

            HudTweenLocationDelegate.SetVisible(false);
        }
    }

    /// <summary>
    /// Calls the manager only while its singleton exists, and nulls each handle so later checks see
    /// nothing registered.
    /// </summary>
    private void RemoveTimedCallbacks()
    {
        if (MonoBehaviourSingleton<TimedCallbackManager>.exists)
        {
            if (mCreateHUDTweenTimedCallbackData)
            {
                TimedCallbackManager.instance.RemoveUpdateAction(mCreateHUDTweenTimedCallbackData);
                mCreateHUDTweenTimedCallbackData = null;
            }

            if (mDelayFinishedTimedCallbackData)
            {
                TimedCallbackManager.instance.RemoveUpdateAction(mDelayFinishedTimedCallbackData);
                mDelayFinishedTimedCallbackData = null;
            }
        }
    }
    #endregion
}
