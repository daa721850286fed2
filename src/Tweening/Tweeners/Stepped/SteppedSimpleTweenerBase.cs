/*
 * Splits a tween to Target into NumberOfSteps equal steps. The step tween moves
 * Target/NumberOfSteps with StepEase and its delays, and each step fires the start and finish
 * events. The main tween is linear over StepDuration*NumberOfSteps; subclasses advance it one
 * StepDuration per completed step, so it counts steps and applies Mode. When it finishes in a
 * ping-pong mode, the step tween is inverted so the following steps head back. Awake builds both
 * tweens through DoReset.
 */
using UnityEngine;

public abstract class SteppedSimpleTweenerBase : MonoBehaviour, IResettable
{
	public ObjectEventDispatcher ObjectEventDispatcher;

    [Header("All tweens are done in LOCAL space")]
    public SimpleTweenerType TweenerType;
	/// <summary>
	/// Mode drives only the main tween; the step tween always runs Once.
	/// </summary>
	public TweenMode Mode;
    public ETweens StepEase;
	public float StepStartDelay = 0;
    public float StepEndDelay = 0;
	public float StepDuration;
    /// <summary>
    /// NumberOfSteps both divides Target and multiplies StepDuration. Example: Target (0,6,0), 3
    /// steps and StepDuration 0.5 give steps of 2 units each over 0.5 s and a 1.5 s main tween.
    /// </summary>
    public int NumberOfSteps;
    [Tooltip("This is the displacement, rotation or scale RELATIVE to the object's original rotation")]
    public Vector3 Target = Vector3.zero;
    protected Vector3 mStartValue;

    /// <summary>
    /// The step tween moves one step's share and is restarted after each step.
    /// </summary>
    protected TweenVector3 mStepTween = new TweenVector3();
    /// <summary>
    /// The main tween's value is not applied to the object; it only tracks progress and mode.
    /// </summary>
    protected TweenVector3 mMainTween = new TweenVector3();

    TweenParams mStepTweenParams;
    TweenParams mMainTweenParams;

    SimpleTweenerTweenStartEvent mSimpleTweenerTweenStartEvent = new SimpleTweenerTweenStartEvent();
    SimpleTweenerTweenFinishEvent mSimpleTweenerTweenFinishEvent = new SimpleTweenerTweenFinishEvent();
    /// <summary>
    /// This is the enabled state captured in Awake. DoReset restores it because subclasses disable
    /// themselves after the last step.
    /// </summary>
    bool mEnabledFromStart;

    protected virtual void Awake()
    {
        if( !ObjectEventDispatcher )
        {
            ObjectEventDispatcher = GetComponent<ObjectEventDispatcher>();
        }
        mSimpleTweenerTweenStartEvent.SimpleTweenerComponent = this;
        mSimpleTweenerTweenFinishEvent.SimpleTweenerComponent = this;

        mStepTween.AddCallback( OnStepTweenStart, TweenCallbackType.PostStartDelay );
        mStepTween.AddCallback( OnStepTweenFinished, TweenCallbackType.PreEndDelay );
        mMainTween.AddCallback( OnMainTweenFinished, TweenCallbackType.Finish );
        mEnabledFromStart = enabled;
        // Both tweens are built here in Awake, so they are ready before the first tick without a
        // Start method.
        DoReset();
    }

    void OnDestroy()
    {
        mStepTween.RemoveCallback( OnStepTweenStart, TweenCallbackType.PostStartDelay );
        mStepTween.RemoveCallback( OnStepTweenFinished, TweenCallbackType.PreEndDelay );
        mMainTween.RemoveCallback( OnMainTweenFinished, TweenCallbackType.Finish ); 
    }

    public void DoReset()
    {
        enabled = mEnabledFromStart;
        mStartValue = SimpleTweenerHelpers.GetStartValue( transform, TweenerType );
        InitialiseTweenParams();

        // The offset per step is Target scaled by 1/NumberOfSteps, and both tweens start from zero
        // in offset space.
        Vector3 dividedTarget = Target * ( 1.0f / NumberOfSteps );
        mStepTween.ChangeTweenParameters( Vector3.zero, dividedTarget, mStepTweenParams );
        mMainTween.ChangeTweenParameters( Vector3.zero, Target, mMainTweenParams );
    }

    private void InitialiseTweenParams()
    {
        mStepTweenParams = new TweenParams
        {
            Mode = TweenMode.Once,
            Ease = StepEase,
            StartDelay = StepStartDelay,
            EndDelay = StepEndDelay,
            Duration = StepDuration
        };

        // There are no delays and the ease is linear, so after NumberOfSteps advances of
        // StepDuration the main tween reaches exactly its Duration.
        mMainTweenParams = new TweenParams
        {
            Mode = Mode,
            Ease = ETweens.Linear,
            StartDelay = 0,
            EndDelay = 0,
            Duration = StepDuration * NumberOfSteps
        };
    }

    private void OnStepTweenStart()
    {
        if( ObjectEventDispatcher )
        {
            ObjectEventDispatcher.Dispatch<SimpleTweenerTweenStartEvent>( mSimpleTweenerTweenStartEvent );
        }
    }
    private void OnStepTweenFinished()
    {
        if( ObjectEventDispatcher )
        {
            ObjectEventDispatcher.Dispatch<SimpleTweenerTweenFinishEvent>( mSimpleTweenerTweenFinishEvent );
        }
    }
    private void OnMainTweenFinished()
    {
        // Only the ping-pong modes flip the step direction; other modes leave the step tween as it
        // is.
        switch( mMainTween.Mode )
        {
            case TweenMode.PingPong:
            case TweenMode.PingPongSymmetric:
                mStepTween.InvertTween();
                break;
        }
    }

    public float GetMaxSpeed()
    {
        // This is the magnitude of the step tween's maximum value slope, so it reflects a single
        // step's ease and size.
        return mStepTween.GetMaxValueSlope().magnitude;
    }

    public float GetCurrentSpeed()
    {
        // This is the magnitude of the same offset subclasses add each tick, not divided by time.
        return mStepTween.GetOffset().magnitude;
    }
}
