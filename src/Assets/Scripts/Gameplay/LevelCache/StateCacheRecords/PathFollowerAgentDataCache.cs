/*
 * Saves a path follower's progress and, on restore, reinitialises the agent at that point on its
 * path.
 */
using UnityEngine;

public class PathFollowerAgentDataCache : AdditionalStateCache<PathFollowerAgentDataCacheRecord>
{

}
public class PathFollowerAgentDataCacheRecord : ObjectDataCacheRecord
{
	private PathFollowerAgent mPathFollowerAgent;
	private ObjectEventDispatcher mObjectEventDispatcher;
	private float mProgress;

	public override void Init( GameObject gameObject )
	{
		mPathFollowerAgent = gameObject.GetComponentWithAssert<PathFollowerAgent>();
		mObjectEventDispatcher = gameObject.GetComponentWithAssert<ObjectEventDispatcher>();
	}

	public override void Apply()
	{		
		mPathFollowerAgent.Params.Progress = mProgress;
		// Progress above zero restarts the agent running; at exactly 0 it is initialised idle.
		mPathFollowerAgent.Params.StartRunning = mProgress > 0.0f;
		mPathFollowerAgent.Initialise( mPathFollowerAgent.Params );
		mPathFollowerAgent.SetProgress( mProgress );
		// Subscribed per Apply and removed inside the handler, so the enable decision runs once,
		// after the object's reset finishes.
		mObjectEventDispatcher.Subscribe<PostObjectResetEvent>( OnPostObjectResetEvent );
	}

	void OnPostObjectResetEvent( PostObjectResetEvent ev )
	{
		mPathFollowerAgent.enabled = mProgress > 0.0f;
		mObjectEventDispatcher.Unsubscribe<PostObjectResetEvent>( OnPostObjectResetEvent );
	}

	public override void Update()
	{
		if ( mPathFollowerAgent )
		{
			mProgress = mPathFollowerAgent.PathFollower.CurrentProgress;
		}
	}
}
