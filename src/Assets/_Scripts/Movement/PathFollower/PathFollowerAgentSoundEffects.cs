/*
 * Drives the base tween sound effects from a path follower agent. Movement start and finish events
 * call the base start and finish hooks, and the follower's normalised speed is returned through
 * GetNormalisedSpeed.
 */
using System;
using UnityEngine;

public class PathFollowerAgentSoundEffects : TweenSoundEffects 
{
	[Tooltip("This is the PathFollowerAgent this component listens to, it is obtained automatically from this gameObject if not given")]
	public PathFollowerAgent Agent;
         
	protected override void Awake ()
	{
	    base.Awake ();
		
		// Falls back to the agent on this object, and asserts if there is none.
		if (!Agent)
		{
			Agent = this.GetComponentWithAssert<PathFollowerAgent>();
		}
	    ObjectEventDispatcher.Subscribe<PathFollowerMovementStartEvent>(OnTweenStartEvent);
        ObjectEventDispatcher.Subscribe<PathFollowerMovementFinishEvent>(OnTweenFinishEvent);
	}

    void OnDestroy() {
        ObjectEventDispatcher.Unsubscribe<PathFollowerMovementStartEvent>(OnTweenStartEvent);
        ObjectEventDispatcher.Unsubscribe<PathFollowerMovementFinishEvent>(OnTweenFinishEvent);
    }

    void OnTweenStartEvent(PathFollowerMovementStartEvent eventParams)
    {
        OnTweenerStart();
    }

    void OnTweenFinishEvent(PathFollowerMovementFinishEvent eventParams)
    {
        OnTweenerFinish();
    }

    protected override float GetNormalisedSpeed()
    {
        return Agent.PathFollower.NormalizedSpeed;
    }
}
