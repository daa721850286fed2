/*
 * Holds the setup shared by the simple tweeners. Awake finds an event dispatcher, points the
 * reusable start and finish events at this component, hooks them to the tween's callbacks and
 * records whether the component began enabled. Start, and later DoReset, build the tween as
 * offsets from zero to Target, so motion is relative to wherever the object is. Subclasses advance
 * mTween each tick and apply its offset; OnDestroy unhooks the callbacks.
 */
using UnityEngine;

public abstract class SimpleTweenerBase : MonoBehaviour, IResettable
{
	public ObjectEventDispatcher ObjectEventDispatcher;

    [Header("All tweens are done in LOCAL space")]
    public SimpleTweenerType TweenerType;
	public TweenParams Params;
    [Tooltip("This is the displacement, rotation or scale RELATIVE to the object's original rotation")]
	public Vector3 Target = Vector3.zero;

	protected Vector3 mStartValue;
	/// <summary>
	/// The tween runs in offset space from zero to Target, not in absolute transform values.
	/// </summary>
	protected TweenVector3 mTween = new TweenVector3();

    /// <summary>
    /// The event objects are created once and reused for every dispatch.
    /// </summary>
    SimpleTweenerTweenStartEvent mSimpleTweenerTweenStartEvent = new SimpleTweenerTweenStartEvent();
    SimpleTweenerTweenFinishEvent mSimpleTweenerTweenFinishEvent = new SimpleTweenerTweenFinishEvent();

    /// <summary>
    /// This is the enabled state captured in Awake. DoReset restores it because the subclasses
    /// disable themselves when the tween ends.
    /// </summary>
    bool mEnabledFromStart;

    public TweenVector3 Tween { get { return mTween; } }

    protected virtual void Awake()
    {
        // Falls back to a dispatcher on the same GameObject. It may still be missing, which is why
        // both handlers check it.
        if( !ObjectEventDispatcher )
        {
            ObjectEventDispatcher = GetComponent<ObjectEventDispatcher>();
        }
        mSimpleTweenerTweenStartEvent.SimpleTweenerComponent = this;
        mSimpleTweenerTweenFinishEvent.SimpleTweenerComponent = this;

        // The start event is tied to the PostStartDelay point and the finish event to PreEndDelay.
        mTween.AddCallback( OnTweenStart, TweenCallbackType.PostStartDelay );
        mTween.AddCallback( OnTweenFinish, TweenCallbackType.PreEndDelay );
        mEnabledFromStart = enabled;
    }

    void Start()
    {
        InitialiseTween();
    }

    void OnDestroy()
    {
        mTween.RemoveCallback( OnTweenStart, TweenCallbackType.PostStartDelay );
        mTween.RemoveCallback( OnTweenFinish, TweenCallbackType.PreEndDelay );
    }

    public void DoReset()
    {
        enabled = mEnabledFromStart;
        InitialiseTween();
    }

	public void InitialiseTween()
	{
        mStartValue = SimpleTweenerHelpers.GetStartValue( transform, TweenerType );
		// Because the tween starts from zero, re-initialising restarts it relative to the current
		// transform.
		mTween.ChangeTweenParameters( Vector3.zero, Target, Params );
	}

    private void OnTweenStart()
    {
        if( ObjectEventDispatcher )
        {
            ObjectEventDispatcher.Dispatch<SimpleTweenerTweenStartEvent>( mSimpleTweenerTweenStartEvent );
        }
    }

    private void OnTweenFinish()
    {
        if( ObjectEventDispatcher )
        {
            ObjectEventDispatcher.Dispatch<SimpleTweenerTweenFinishEvent>( mSimpleTweenerTweenFinishEvent );
        }
    }
}
