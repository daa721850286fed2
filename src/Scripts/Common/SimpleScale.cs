/*
 * Grows the object's local scale from a minimum up to the scale it had in Awake, or shrinks it
 * back down, using one reused tween. Each scale call registers an update callback with
 * TimedCallbackManager, optionally after StartDelay. That callback applies the tween each update
 * until it ends, then removes itself. Stop removes whichever callback is registered. It runs
 * before each new callback is added and on disable or destroy, so at most one callback from this
 * component is registered at a time.
 */
using UnityEngine;

public class SimpleScale : MonoBehaviour
{
    public bool ScaleUpByDefault = true;
    public float GrowTime = 0.25f;
    /// <summary>
    /// Zero by default, so ScaleDownObject does nothing unless this is set.
    /// </summary>
    public float ShrinkTime;
    public float StartDelay = 0.0f;
    public ETweens TweenType = ETweens.Linear;
    public bool CompensateForParent;

    /// <summary>
    /// Local scale captured in Awake. This is the target for growing and the start for shrinking.
    /// </summary>
    private Vector3 mOriginalScale;

    private TweenVector3 mTween;
    /// <summary>
    /// True from a scale call until the tween finishes. Stop does not clear it.
    /// </summary>
    private bool mIsScaling;

    /// <summary>
    /// Delegates are cached in Awake so that the same instances are reused for every add and
    /// remove.
    /// </summary>
    private System.Action mScaleObjectAction;
    private System.Action mStartDelayAction;
    /// <summary>
    /// Handle of the callback currently registered, needed to remove it. It is null when none is
    /// registered.
    /// </summary>
    private TimedCallbackManager.TimedCallbackData mTimedCallbackData;

    // public

    public bool IsScaling()
    {
        return mIsScaling;
    }

    // private

    void Awake()
    {
        mOriginalScale = transform.localScale;
        mScaleObjectAction = ScaleObjectCallback;
        mStartDelayAction = StartDelayCallback;

        // The tween's duration is GrowTime. Later calls change only its start and end values.
        mTween = new TweenVector3(TweenType, Vector3Extensions.smallestRigidbodyScale, mOriginalScale, GrowTime, 0.0f);
    }

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        if (ScaleUpByDefault)
        {
            // Each unpaused enable grows the object from the minimum again.
            ScaleUpObject();
        }
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Disabling during a pause keeps the callback registered, so scaling can carry on
        // afterwards.
        Stop();
    }

    void OnDestroy()
    {
        Stop();
    }

    public void ScaleUpObject(bool fromCurrentScale = false)
    {
        if (GrowTime > 0.0f)
        {
            // With fromCurrentScale, the tween starts from the current scale. Otherwise it starts
            // from the minimum.
            Vector3 start = fromCurrentScale ? transform.localScale : Vector3Extensions.smallestRigidbodyScale;
            // The scale is set to the minimum right away, so the object is small during any
            // StartDelay.
            transform.localScale = Vector3Extensions.smallestRigidbodyScale;
            mTween.ChangeTweenParameters(start, mOriginalScale);
            mTween.RestartTween();
            mIsScaling = true;
            // Any callback from an earlier call is removed here, so a scale-up interrupts a
            // running scale-down.
            Stop();
            if (StartDelay > 0.0f)
            {
                // The delay callback runs once, after StartDelay, and then swaps itself for the
                // per-update scale callback.
                mTimedCallbackData = MonoBehaviourSingleton<TimedCallbackManager>.instance.AddUpdateAction(mStartDelayAction, StartDelay);
            }
            else
            {
                mTimedCallbackData = MonoBehaviourSingleton<TimedCallbackManager>.instance.AddUpdateAction(mScaleObjectAction);
            }
        }
    }

    public void ScaleDownObject(bool fromCurrentScale = false)
    {
        if (ShrinkTime > 0.0f)
        {
            // Shrinking starts from the original scale unless fromCurrentScale is set. The current
            // scale is not changed until the first update.
            Vector3 start = fromCurrentScale ? transform.localScale : mOriginalScale;
            mTween.ChangeTweenParameters(start, Vector3Extensions.smallestRigidbodyScale);
            mTween.RestartTween();
            mIsScaling = true;
            Stop();

            // StartDelay applies to shrinking as well as growing.
            if (StartDelay > 0.0f)
            {
                mTimedCallbackData = MonoBehaviourSingleton<TimedCallbackManager>.instance.AddUpdateAction(mStartDelayAction, StartDelay);
            }
            else
            {
                mTimedCallbackData = MonoBehaviourSingleton<TimedCallbackManager>.instance.AddUpdateAction(mScaleObjectAction);
            }
        }
    }

    private void StartDelayCallback()
    {
        // The one-shot delay entry is removed before the repeating scale callback takes its place.
        MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(mTimedCallbackData);
        mTimedCallbackData = MonoBehaviourSingleton<TimedCallbackManager>.instance.AddUpdateAction(mScaleObjectAction);
    }

    private void ScaleObjectCallback()
    {
        if (mTween.IsTweening())
        {
            transform.localScale = mTween.TweenValue();
            if (CompensateForParent && transform.parent)
            {
                // Dividing by the parent's world scale keeps this object's world scale at the
                // tweened value. For example, a tween value of 1 under a parent of lossy scale 2
                // gives a local scale of 0.5.
                transform.localScale = Vector3Extensions.Divide(transform.localScale, transform.parent.lossyScale);
            }
        }
        else
        {
            // The update after the tween ends clears the flag and unregisters the callback.
            mIsScaling = false;
            MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(mTimedCallbackData);
            mTimedCallbackData = null;
        }
    }

    public void Stop()
    {
        // The manager may no longer exist, for example during OnDestroy. Then nothing is removed.
        if (MonoBehaviourSingleton<TimedCallbackManager>.exists && mTimedCallbackData)
        {
            MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(mTimedCallbackData);
            mTimedCallbackData = null;
        }
    }
}
