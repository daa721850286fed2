/*
 * Moves an object along a path whose positions are addressed by progress from 0 to 1, by driving a
 * float tween and placing the object at the path point for the tween's current value, either by
 * setting a Transform or by moving a RigidbodyMover. MovementPath is the abstract path and also
 * compares a position against its two ends. PathFollower owns the tween, the direction and the
 * movement callbacks. PathFollowerAgent builds a follower in Awake, initialises it from Params,
 * ticks it each Update or FixedUpdate, and re-sends start and finish as dispatcher events. The
 * MoveWithPlayer agents run or reverse the follower as the player arrives and leaves, while
 * PathBlocker slides an object along a path to stay in line with the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ParadoxNotion.Design;
using UnityEngine;

[ExecuteInEditMode]
public abstract class MovementPath : MonoBehaviour
{
	/// <summary>
	/// Set only by UpdatePath; PathFollower.Initialise reads it to work out the tween duration, so
	/// it must be current before a follower is initialised on this path.
	/// </summary>
	[ReadOnly]
	public float PathLength;
	/// <summary>
	/// Progress runs from 0 to 1, and GetPoint(0) and GetPoint(1) are treated as the two ends
	/// throughout this file.
	/// </summary>
	public abstract Vector3 GetPoint(float progress);
	public abstract Vector3 GetDirection(float progress);
	public abstract bool	IsValid();

	protected abstract float CalculatePathLength();

	/// <summary>
	/// Scales the direction at progress, for example by a DirectionType scalar of 1 or -1 to flip
	/// it for backward travel.
	/// </summary>
	public Vector3			GetDirection(float progress, float directionScalar)
	{
		return GetDirection(progress) * directionScalar;
	}

	public virtual void		UpdatePath()
	{
		PathLength = CalculatePathLength();
	}

	public Vector3 GetNearestPathEndPositionTo(Vector3 position)
	{
		return GetPoint(GetNearestPathEndProgressTo(position));
	}

	public Vector3 GetFurthestPathEndPositionTo(Vector3 position)
	{
		return GetPoint(GetFurthestPathEndProgressTo(position));
	}

	/// <summary>
	/// Returns 1 only when the end is strictly closer; a tie picks the start. For example, squared
	/// distances of 4 to the start and 9 to the end give 0.
	/// </summary>
	public float GetNearestPathEndProgressTo(Vector3 position)
	{
		float startSqrDist;
		float endSqrDist;
		GetStartEndSqrDistances(position, out startSqrDist, out endSqrDist);

		return endSqrDist < startSqrDist ? 1 : 0;
	}

	/// <summary>
	/// Because this is the complement of the nearest end, a tie here gives 1, the end.
	/// </summary>
	public float GetFurthestPathEndProgressTo(Vector3 position)
	{
		return 1 - GetNearestPathEndProgressTo(position);
	}

	/// <summary>
	/// The two values are only compared against each other, so the results of the other methods
	/// depend only on which is smaller.
	/// </summary>
	public void GetStartEndSqrDistances(Vector3 position, out float start, out float end)
	{
		Vector3 startPoint	= GetPoint(0);
		Vector3 endPoint	= GetPoint(1);

		start	= startPoint.SquareDistance(position);
		end		= endPoint.SquareDistance(position);
	}

	/// <summary>
	/// Returns -1 when the position is strictly closer to the end, so travel heads back toward the
	/// start; otherwise +1. These match the Forward and Backward scalars in
	/// DirectionTypeExtensions.
	/// </summary>
	public float GetDirectionFromPosition(Vector3 position)
	{
		float startSqrDist;
		float endSqrDist;
		GetStartEndSqrDistances(position, out startSqrDist, out endSqrDist);

		return endSqrDist < startSqrDist ? -1 : 1;
	}

	/// <summary>
	/// The result depends on where the point lies, not on the progress value: a path whose ends
	/// coincide gives equal distances and so always returns 1.
	/// </summary>
	public float GetDirectionFromProgress(float progress)
	{
		return GetDirectionFromPosition(GetPoint(progress));
	}
}

/// <summary>
/// Runs the follower only while player 0 is grounded on GroundedOnCollider's GameObject, instead of
/// using a trigger volume.
/// </summary>
public class MoveWithPlayerGroundedPathFollowerAgent : MoveWithPlayerPathFollowerAgent
{
	public Collider GroundedOnCollider;
	private PlayerGround mPlayerGround;
	private bool mGroundedOnPlatform;

	protected override void Start()
	{
		base.Start();

		// Cached once here, so player 0 must exist when Start runs.
		mPlayerGround = PlayerManager.instance.GetPlayer(0).Ground;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();

		// Comparing the previous step's state with the new one makes starting and stopping happen
		// once per landing or leaving, not on every fixed step.
		bool wasGrounded = mGroundedOnPlatform;

		mGroundedOnPlatform = mPlayerGround.IsGrounded && mPlayerGround.GroundObject == GroundedOnCollider.gameObject;

		if (!wasGrounded && mGroundedOnPlatform)
		{
			// Resumes the tween from its current progress; TriggeredByPlayer then turns it back to
			// the default direction if it was returning.
			PathFollower.Start();

			TriggeredByPlayer();
		}
		else if (wasGrounded && !mGroundedOnPlatform)
		{
			// The tween is halted first; UnTriggeredByPlayer then schedules the return, with or
			// without a delay.
			PathFollower.Stop();

			UnTriggeredByPlayer();
		}
	}

	public override void DoReset()
	{
		base.DoReset();

		// Cleared so the next FixedUpdate treats standing on the platform as a fresh landing.
		mGroundedOnPlatform = false;
	}
}

/// <summary>
/// Travels in the configured direction while the player is present, then after an optional delay
/// reverses toward the start, sending a dispatcher event at each stage.
/// </summary>
public class MoveWithPlayerPathFollowerAgent : PathFollowerAgent, IResettable
{
	private enum State
	{
		MoveWithPlayer,
		DelayReturnToStart,
		ReturnToStart,
	}

	/// <summary>
	/// Snapshot of Params.Direction taken in Awake; it is the reference for what counts as moving
	/// with the player.
	/// </summary>
	private PathFollower.DirectionType mDefaultDirection;

	/// <summary>
	/// Starts in ReturnToStart, so the first TriggeredByPlayer removes OnReturnFinished although it
	/// was never added; removing a delegate that is not subscribed does nothing in C#.
	/// </summary>
	private State mState = State.ReturnToStart;
	/// <summary>
	/// Each event object is created once and reused on every dispatch.
	/// </summary>
	private MoveWithPlayerPathFollowerAgentPlayerEnterEvent mMoveWithPlayer = new MoveWithPlayerPathFollowerAgentPlayerEnterEvent();
	private MoveWithPlayerPathFollowerAgentWaitForPlayerEvent mWaitForPlayer = new MoveWithPlayerPathFollowerAgentWaitForPlayerEvent();
	private MoveWithPlayerPathFollowerAgentNoPlayerFoundEvent mNoPlayerFound = new MoveWithPlayerPathFollowerAgentNoPlayerFoundEvent();
	private MoveWithPlayerPathFollowerAgentReturnFinishedEvent mReturnFinished = new MoveWithPlayerPathFollowerAgentReturnFinishedEvent();

	public float DelayReturnToStartSeconds = 2;

	protected override void Awake()
	{
		base.Awake();

		mDefaultDirection = Params.Direction;
	}

	protected void TriggeredByPlayer()
	{
		// Cancels any pending DelayReturnToStart, so leaving and quickly re-entering does not
		// later send the follower back.
		StopAllCoroutines();

		// OnReturnFinished is subscribed only by ReturnToStart; removing it stops a
		// return-finished event from firing once the player is back.
		if (mState == State.ReturnToStart)
		{
			PathFollower.OnMovementFinish -= OnReturnFinished;
		}

		mState = State.MoveWithPlayer;

		//	Make sure we aren't stateless (moving in the opposite direction to the PathFollower parameters) when we enter...
		if ((PathFollower.Tween.Mode != TweenMode.PingPong
			 && PathFollower.Tween.Mode != TweenMode.PingPongSymmetric)
			&& PathFollower.Direction != mDefaultDirection)
		{
			// Ping-pong modes are left alone because their direction flips by itself at each end
			// in OnTweenFinishCallback.
			PathFollower.InvertMovement();
		}

		ObjEventDispatcher.Dispatch(mMoveWithPlayer);
	}

	protected void UnTriggeredByPlayer()
	{
		// A delay of zero or less returns at once, without starting a coroutine.
		if (DelayReturnToStartSeconds > 0)
		{
			StartCoroutine(DelayReturnToStart());
		}
		else
		{
			ReturnToStart();
		}
	}

	public override void DoReset()
	{
		base.DoReset();

		// Matches the field's initial value, so the next trigger behaves like a first entry.
		mState = State.ReturnToStart;
	}

	protected virtual void ReturnToStart()
	{
		//	Done this way in case we have pingpong tween...
		if (PathFollower.Direction == mDefaultDirection)
		{
			// If the follower is already moving away from the default direction, it is left as it
			// is.
			PathFollower.InvertMovement();
		}

		mState = State.ReturnToStart;

		// Stays subscribed until OnReturnFinished fires or TriggeredByPlayer removes it, so
		// OnMovementFinish signals arrival back at the start.
		PathFollower.OnMovementFinish += OnReturnFinished;

		ObjEventDispatcher.Dispatch(mNoPlayerFound);
	}

	private IEnumerator DelayReturnToStart()
	{
		// This state value lets the check after the wait see whether TriggeredByPlayer ran in the
		// meantime.
		mState = State.DelayReturnToStart;

		ObjEventDispatcher.Dispatch(mWaitForPlayer);

		yield return Yielders.Seconds(DelayReturnToStartSeconds);

		//	The trigger might have enabled us again while waiting
		if (mState == State.DelayReturnToStart)
		{
			ReturnToStart();
		}
	}

	/// <summary>
	/// Removes itself so the return-finished event is sent once per return trip.
	/// </summary>
	protected virtual void OnReturnFinished()
	{
		PathFollower.OnMovementFinish -= OnReturnFinished;

		ObjEventDispatcher.Dispatch(mReturnFinished);
	}
}

/// <summary>
/// Sender bound to the trigger agent below as its receiver; it adds no members.
/// </summary>
public class MoveWithPlayerPathFollowerAgentTriggerEventSender : TriggerEventSender<MoveWithPlayerPathFollowerAgentTriggerEventSender, MoveWithPlayerTriggerPathFollowerAgent>
{
}

/// <summary>
/// Trigger-driven agent: the follower is started in Awake, but the component is disabled, and Unity
/// ticks only enabled behaviours, so the follower holds still until a player enters.
/// </summary>
public class MoveWithPlayerTriggerPathFollowerAgent : MoveWithPlayerPathFollowerAgent, ITriggerEventReceiver<MoveWithPlayerPathFollowerAgentTriggerEventSender, MoveWithPlayerTriggerPathFollowerAgent>
{
	/// <summary>
	/// Holds the player colliders inside the trigger, so several colliders count as one presence; 5
	/// is only the starting capacity.
	/// </summary>
	private List<Collider> mInContactWith = new List<Collider>(5);

	public MoveWithPlayerPathFollowerAgentTriggerEventSender MoveTrigger;

	protected override void Awake()
	{
		base.Awake();

		PathFollower.Start();

		enabled = false;
	}

	public void OnTriggerEnterEvent(Collider collider, MoveWithPlayerPathFollowerAgentTriggerEventSender sender)
	{
		if (!collider.gameObject.CompareTag(Tags.TagPlayer))
		{
			return;
		}

		// Only the first player collider to enter triggers movement; later ones just join the
		// list.
		if (mInContactWith.Count == 0)
		{
			TriggeredByPlayer();
		}

		enabled = true;

		mInContactWith.Add(collider);
	}

	public void OnTriggerExitEvent(Collider collider, MoveWithPlayerPathFollowerAgentTriggerEventSender sender)
	{
		if (!collider.gameObject.CompareTag(Tags.TagPlayer))
		{
			return;
		}

		// Movement is released only when the last player collider has left.
		mInContactWith.Remove(collider);

		if (mInContactWith.Count > 0)
		{
			return;
		}

		// Disabling stops ticking but leaves the tween running; ReturnToStart enables the
		// component again for the trip back.
		enabled = false;

		UnTriggeredByPlayer();
	}

	public override void DoReset()
	{
		base.DoReset();

		mInContactWith.Clear();

		// The base reset re-initialises and stops the follower; restarting it and then disabling
		// the component leaves it frozen until a player enters.
		PathFollower.Start();
		enabled = false;
	}

	protected override void ReturnToStart()
	{
		base.ReturnToStart();

		// Enabled so the follower ticks during the return even with no player inside.
		enabled = true;
	}

	protected override void OnReturnFinished()
	{
		base.OnReturnFinished();

		// Stops ticking once the return has finished.
		enabled = false;
	}
}

/// <summary>
/// While the player is inside ActivateTrigger, slides BlockingObject along this object's path to
/// stay in line with the player, speeding up over time. After the player leaves, it eases back to
/// DefaultPosition and then disables itself.
/// </summary>
public class PathBlocker : MonoBehaviour, ITriggerEventReceiver<PathBlockerTriggerEventSender, PathBlocker>
{
	[Tooltip("The object that we will move to block the player's path")]
	public RigidbodyMover BlockingObject;

	[Tooltip("The default position at which the object starts/idles along the BlockingPath (0 = Min / 1 = Max)")]
	[Range(0.0f, 1.0f)]
	public float DefaultPosition = 0.5f;

	[Tooltip("The Min/Max speed the object moves to block the player's path")]
	public Vector2 MoveLerpSpeedMinMax = new Vector2(2.5f, 10);

	[Tooltip("The rate at which the object moves from Min -> Max speed")]
	public float MoveLerpAcceleration = 2.0f;

	public PathBlockerTriggerEventSender ActivateTrigger;

	MovementPath mBlockingPath;

	/// <summary>
	/// End points cached once in Start; the player's position is mapped onto the straight line
	/// between them, not onto the path's own shape.
	/// </summary>
	Vector3 mPathPoint0;
	Vector3 mPathPoint1;
	Transform mPlayer;
	float mTargetPosition;
	float mCurrentPosition;

	float mCurrentMoveLerpSpeed;

	Quaternion mStartRotation;

	private void Awake()
	{
		mBlockingPath = this.GetComponentWithAssert<MovementPath>();

		SplinePath splinePath = mBlockingPath as SplinePath;
		if (splinePath && splinePath.Movement != SplinePath.MovementType.Linear)
		{
			splinePath.Movement = SplinePath.MovementType.Linear;
		}

		// Saved so ResetPosition can restore the object's rotation.
		mStartRotation = BlockingObject.transform.rotation;
	}

	private void Start()
	{
		mPathPoint0 = mBlockingPath.GetPoint(0);
		mPathPoint1 = mBlockingPath.GetPoint(1);

		// Target and current both start at the default, so UpdatePosition only moves the object
		// onto the default path point.
		mTargetPosition = mCurrentPosition = DefaultPosition;

		mCurrentMoveLerpSpeed = MoveLerpSpeedMinMax.x;

		UpdatePosition();

		// Stays disabled, so FixedUpdate does nothing, until a player enters the trigger.
		enabled = false;
	}

	private void OnEnable()
	{
		// While paused, enabling does not snap the object back to its default position.
		if (Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}

		ResetPosition();
	}

	void FixedUpdate()
	{
		// With no player, the target eases toward DefaultPosition at the minimum speed. For
		// example, with default 0.5, target 0.9, deltaTime 0.02 and speed 2.5, the factor is 0.05
		// and the target becomes 0.88.
		if (!mPlayer)
		{
			mTargetPosition = Mathf.Lerp(mTargetPosition, DefaultPosition, Time.deltaTime * MoveLerpSpeedMinMax.x);
			// Within 0.001 of the default, the target snaps to it and the component disables
			// itself, ending these fixed steps.
			if (mTargetPosition > DefaultPosition - 0.001f && mTargetPosition < DefaultPosition + 0.001f)
			{
				mTargetPosition = DefaultPosition;
				enabled = false;
			}

			UpdatePosition();

			return;
		}

		// Speed rises by MoveLerpAcceleration per second from min to max while the player is
		// inside; with the defaults, it takes (10 - 2.5) / 2 = 3.75 seconds to reach 10.
		mCurrentMoveLerpSpeed = Mathf.Clamp(mCurrentMoveLerpSpeed + (MoveLerpAcceleration * Time.deltaTime), MoveLerpSpeedMinMax.x, MoveLerpSpeedMinMax.y);

		// The target is the player's position, clamped to the segment between the cached end
		// points and turned into a progress value for GetPoint.
		mTargetPosition = Vector3Utils.InverseLerp(mPathPoint0, mPathPoint1, Vector3Utils.ClampPoint(mPlayer.position, mPathPoint0, mPathPoint1));

		UpdatePosition();
	}

	public void ResetPosition()
	{
		if (mBlockingPath)
		{
			BlockingObject.transform.position	= mBlockingPath.GetPoint(DefaultPosition);
			BlockingObject.transform.rotation	= mStartRotation;
			mTargetPosition = mCurrentPosition	= DefaultPosition;
		}
	}

	private void UpdatePosition()
	{
		// Each step covers deltaTime times speed of the remaining gap, and Mathf.Lerp caps this at
		// the whole gap. For example, current 0.5, target 1, deltaTime 0.02 and speed 10 give 0.6.
		mCurrentPosition = Mathf.Lerp(mCurrentPosition, mTargetPosition, Time.deltaTime * mCurrentMoveLerpSpeed);

		// Moves by the difference between the path point and the current position through the
		// RigidbodyMover, rather than setting the position directly.
		BlockingObject.AddToPosition(mBlockingPath.GetPoint(mCurrentPosition) - BlockingObject.transform.position);
	}

	public void OnTriggerEnterEvent(Collider collider, PathBlockerTriggerEventSender sender)
	{
		if (!collider.gameObject.CompareTag(Tags.TagPlayer))
		{
			return;
		}

		// Only the most recently entered player collider's transform is followed.
		mPlayer = collider.transform;
		enabled = true;
	}

	public void OnTriggerExitEvent(Collider collider, PathBlockerTriggerEventSender sender)
	{
		if (!collider.gameObject.CompareTag(Tags.TagPlayer))
		{
			return;
		}

		// The component stays enabled; FixedUpdate then eases back to the default and disables
		// itself.
		mPlayer					= null;
		mCurrentMoveLerpSpeed	= MoveLerpSpeedMinMax.x;
	}
}

public class PathBlockerTriggerEventSender : TriggerEventSender<PathBlockerTriggerEventSender, PathBlocker>
{
}

/// <summary>
/// Plain class, not a component: its owner must call Update every tick. The tween runs 0 to 1 when
/// moving Forward and 1 to 0 when moving Backward, and CurrentProgress, the tween value, is what
/// gets sampled from Path.
/// </summary>
public class PathFollower
{
	public enum DirectionType
	{
		Forward,
		Backward
	}

	[Serializable]
	public struct InitialiseParams
	{
		public MovementPath			Path;
		public PathTraversalParams	TraversalParams;
		public TweenParams			TweeningParams;
		public bool					Inverted;
		public bool					StartRunning;
		[Range(0.0f, 1.0f)]
		public float				Progress;

		/// <summary>
		/// Inverted maps to Backward; otherwise the direction is Forward.
		/// </summary>
		public DirectionType	Direction { get { return Inverted ? DirectionType.Backward : DirectionType.Forward; } }
	}

	/// <summary>
	/// OnMovementStart fires at the tween's PostStartDelay callback, OnMovementFinish at
	/// PreEndDelay, and OnMovementStopped on every Stop call.
	/// </summary>
	public Action	OnMovementFinish;
	public Action	OnMovementStart;
	public Action	OnMovementStopped;

	private RigidbodyMover	mTargetRigidbodyMover;
	private Transform		mTargetTransform;
	/// <summary>
	/// True only for the Transform constructor; it picks direct position writes over RigidbodyMover
	/// moves everywhere below.
	/// </summary>
	private bool			mUseTransform;
	/// <summary>
	/// Largest change of the tween value per step, read in Initialise; NormalizedSpeed divides by
	/// it so that full speed reads as 1.
	/// </summary>
	private float			mTweenMaxSlopePerFixedUpdate;
	/// <summary>
	/// Duration of a full 0 to 1 traversal, which RunSection scales for partial runs.
	/// </summary>
	private float			mFullDuration;

	/// <summary>
	/// A linear one-shot tween from 0 to 0 until Initialise sets the real range and timing.
	/// </summary>
	TweenFloat mTween = new TweenFloat(0, 0, new TweenParams() { Ease = ETweens.Linear, Mode = TweenMode.Once });

	public PathFollower(RigidbodyMover target)
	{
		mTargetRigidbodyMover = target;

		AddTweenCallbacks();
	}

	public PathFollower(Transform target)
	{
		mTargetTransform	= target;
		mUseTransform		= true;

		AddTweenCallbacks();
	}

	public MovementPath Path { get; set; }

	public float			CurrentProgress				{ get { return mTween.CurrentValue; } }
	public float			PreviousProgress			{ get { return mTween.PreviousValue; } }
	public DirectionType	Direction					{ get; private set; }

	public bool IsRunning
	{
		get { return mTween.IsTweening(); }
	}

	public float NormalizedSpeed
	{
		// For example, a step offset of 0.01 against a maximum of 0.02 gives 0.5.
		get { return Mathf.Abs(mTween.GetOffset()) / mTweenMaxSlopePerFixedUpdate; }
	}

	public TweenFloat Tween
	{
		get { return mTween; }
	}

	public bool UseTransform
	{
		get { return mUseTransform; }
	}

	/// <summary>
	/// The finalizer runs only when the garbage collector reclaims the follower, so callbacks stay
	/// attached until then.
	/// </summary>
	~PathFollower()
	{
		mTween.RemoveCallback(OnTweenPostStartCallback,	TweenCallbackType.PostStartDelay);
		mTween.RemoveCallback(OnTweenPreEndCallback,	TweenCallbackType.PreEndDelay);
		mTween.RemoveCallback(OnTweenFinishCallback,	TweenCallbackType.Finish);
	}

	private void AddTweenCallbacks()
	{
		mTween.AddCallback(OnTweenPostStartCallback,	TweenCallbackType.PostStartDelay);
		mTween.AddCallback(OnTweenPreEndCallback,		TweenCallbackType.PreEndDelay);
		mTween.AddCallback(OnTweenFinishCallback,		TweenCallbackType.Finish);
	}

	public void Initialise(ref InitialiseParams initialiseParams)
	{
		Direction = initialiseParams.Direction;
		if (initialiseParams.Path)
		{
			Path = initialiseParams.Path;
		}

		// Because the params come in by reference, the computed Duration is also written back into
		// the caller's struct. The Path is replaced only when the new one is set.
		initialiseParams.TweeningParams.Duration = initialiseParams.TraversalParams.GetDuration(initialiseParams.Path.PathLength);
		mFullDuration = initialiseParams.TweeningParams.Duration;
		mTween.ChangeTweenParameters(0, 1, initialiseParams.TweeningParams);

		// Read after the tween parameters change, so it reflects the new duration.
		mTweenMaxSlopePerFixedUpdate = mTween.GetMaxValueSlope();

		// Initialisation always leaves the tween stopped and fires OnMovementStopped; callers must
		// start it themselves.
		Stop();
	}

	public void Start(float progress, DirectionType direction)
	{
		SetProgressAndDirection(progress, direction);

		mTween.StartTween();
	}

	/// <summary>
	/// Resumes from the tween's current state, with no change to progress or direction.
	/// </summary>
	public void Start()
	{
		mTween.StartTween();
	}

	public void Stop()
	{
		mTween.Stop();

		if (OnMovementStopped != null)
		{
			OnMovementStopped();
		}
	}

	/// <summary>
	/// Does the same as Start(progress, direction).
	/// </summary>
	public void RunFromPoint(float progress, DirectionType directionType)
	{
		SetProgressAndDirection(progress, directionType);

		mTween.StartTween();
	}

	public void SetProgressAndDirection(float progress, DirectionType direction)
	{
		Direction = direction;
		if (Direction == DirectionType.Forward)
		{
			// Forward runs the tween 0 to 1; Backward runs it 1 to 0, so SetProgress below mirrors
			// the progress for Backward.
			mTween.ChangeTweenParameters(0, 1);
		}
		else
		{
			mTween.ChangeTweenParameters(1, 0);
		}

		SetProgress(progress);
	}

	public void RunSection(float from, float to, float duration)
	{
		mTween.ChangeTweenParameters(from, to, duration, 0, 0);

		// Equal from and to values count as Forward.
		Direction = from <= to ? DirectionType.Forward : DirectionType.Backward;

		mTween.SetProgress(0);

		mTween.StartTween();
	}

	public void RunSection(float from, float to)
	{
		// For example, a full duration of 4 s and a section from 0.25 to 0.75 take 2 s.
		float duration = Mathf.Abs(to - from) * mFullDuration;

		RunSection(from, to, duration);
	}

	private void UpdateMoving()
	{
		// The tween is advanced first, so CurrentProgress is this tick's value.
		mTween.TweenValue();

		Vector3 targetPosition = Path.GetPoint(CurrentProgress);

		if (mUseTransform)
		{
			mTargetTransform.position = targetPosition;
		}
		else
		{
			Vector3 displacement = targetPosition - mTargetRigidbodyMover.transform.position;

			// A zero displacement skips the RigidbodyMover call.
			if (displacement.IsNotZero())
			{
				mTargetRigidbodyMover.AddToPosition(displacement);
			}
		}
	}

	public Vector3 GetDisplacement(float anticipation)
	{
		float progress = CurrentProgress;
		// Anticipation is a distance along the path, turned into progress. For example,
		// anticipation 2 on a path of length 20 is 0.1, so Backward from 0.5 gives 0.4.
		float incrementProgress = anticipation / Path.PathLength;

		progress += Direction.GetScalar() * incrementProgress;

		// Wraps the result for the mode: Loop takes 1.1 to 0.1, Once clamps to 0 to 1, and
		// ping-pong reflects 1.1 to 0.9. Other modes are left unchanged.
		switch (mTween.Mode)
		{
			case TweenMode.Loop:			progress = Mathf.Repeat(progress, 1);		break;
			case TweenMode.Once:			progress = Mathf.Clamp01(progress);			break;
			case TweenMode.PingPong:
			case TweenMode.PingPongSymmetric:	progress = Mathf.PingPong(progress, 1);		break;
		}

		// Measured from PreviousProgress, not CurrentProgress.
		return GetDisplacement(PreviousProgress, progress);
	}

	public Vector3 GetDisplacement(float fromProgress, float toProgress)
	{
		Vector3 displacement = Path.GetPoint(toProgress) - Path.GetPoint(fromProgress);
		return displacement;
	}

	public Vector3 GetPoint(float progress)
	{
		// Unlike Path.GetPoint, the argument passes through mTween.EvaluateValue before the path
		// is sampled.
		return Path.GetPoint(mTween.EvaluateValue(progress));
	}

	public void Update()
	{
		UpdateMoving();
	}

	public void InvertMovement()
	{
		mTween.InvertTween();
		Direction = Direction.GetInvertedDirection();
	}

	public void SetProgress(float progress)
	{
		float evaluatedProgress = progress;
		// For Backward, progress is mirrored before reaching the 1-to-0 tween; for example, 0.3
		// becomes 0.7.
		if(Direction == DirectionType.Backward)
		{
			evaluatedProgress = 1.0f - evaluatedProgress;
		}

		mTween.SetProgress(evaluatedProgress);

		Vector3 position = GetPoint(evaluatedProgress);
		if (mUseTransform)
		{
			mTargetTransform.position = position;
		}
		else
		{
			// A rigidbody target is teleported here, not moved through AddToPosition as in
			// UpdateMoving.
			mTargetRigidbodyMover.TeleportToPosition(position);
		}
	}

	void OnTweenPostStartCallback()
	{
		if (OnMovementStart != null)
		{
			OnMovementStart();
		}
	}

	void OnTweenPreEndCallback()
	{
		// Finish is reported at PreEndDelay, before any end delay elapses, not at the tween's
		// Finish callback.
		if (OnMovementFinish != null)
		{
			OnMovementFinish();
		}
	}

	void OnTweenFinishCallback()
	{
		// Ping-pong tweens reverse at each end, so Direction is flipped to keep track of them.
		if(mTween.Mode == TweenMode.PingPong || mTween.Mode == TweenMode.PingPongSymmetric)
		{
			Direction = Direction.GetInvertedDirection();
		}
		// A looping tween restarts from the start end of the current direction, 0 for Forward and
		// 1 for Backward, so the target is teleported there instead of sliding back across the
		// path.
		if (mTween.Mode == TweenMode.Loop)
		{
			Vector3 endPosition = Path.GetPoint(Direction == DirectionType.Forward ? 0 : 1);
			if (mUseTransform)
			{
				mTargetTransform.position = endPosition;
			}
			else
			{
				mTargetRigidbodyMover.TeleportToPosition(endPosition);
			}
		}
	}
}

public static class DirectionTypeExtensions
{
	/// <summary>
	/// Indexed by enum value: Forward (0) gives 1, Backward (1) gives -1.
	/// </summary>
	private static readonly int[] DirectionTypeToScalar = { 1, -1 };

	public static int GetScalar(this PathFollower.DirectionType directionType)
	{
		return DirectionTypeToScalar[(int)directionType];
	}

	public static PathFollower.DirectionType ScalarToDirection(int scalar)
	{
		// Zero maps to Forward.
		return scalar < 0 ? PathFollower.DirectionType.Backward : PathFollower.DirectionType.Forward;
	}

	public static PathFollower.DirectionType GetInvertedDirection(this PathFollower.DirectionType directionType)
	{
		return directionType == PathFollower.DirectionType.Forward ? PathFollower.DirectionType.Backward : PathFollower.DirectionType.Forward;
	}
}

/// <summary>
/// Component wrapper that creates a PathFollower for this GameObject, ticks it, and sends its
/// movement start and finish through ObjEventDispatcher as event objects carrying the follower.
/// </summary>
public class PathFollowerAgent : MonoBehaviour, IResettable, ICustomizableComponent
{
	[Tooltip("If ObjectEventDispatcher is not set it will be gotten from this gameObject")]
	public ObjectEventDispatcher	ObjEventDispatcher;

	public PathFollower.InitialiseParams Params;

	RigidbodyMover	mRigidbodyMover;

	PathFollower	mPathFollower;

	PathFollowerMovementStartEvent	mMoveStartEvent;
	PathFollowerMovementFinishEvent	mMoveFinishEvent;

	public bool					StartsInverted			{ get { return Params.Inverted; } }

	public PathFollower.DirectionType Direction
	{
		get { return mPathFollower.Direction; }
	}

	public float NormalizedSpeed
	{
		get { return enabled == false ? 0 : mPathFollower.NormalizedSpeed; }
	}

	protected virtual void Awake()
	{
		// With a RigidbodyMover, the follower moves the body in FixedUpdate; without one, it moves
		// the transform in Update.
		mRigidbodyMover = GetComponent<RigidbodyMover>();
		if (mRigidbodyMover)
		{
			mPathFollower = new PathFollower(mRigidbodyMover);
		}
		else
		{
			mPathFollower = new PathFollower(transform);
		}

		if(ObjEventDispatcher == null)
		{
			ObjEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
		}

		mPathFollower.OnMovementStart	+= OnPathMovementStart;
		mPathFollower.OnMovementFinish	+= OnPathMovementEnd;

		// Created once with a reference to the follower and reused on each dispatch.
		mMoveStartEvent		= new PathFollowerMovementStartEvent(mPathFollower);
		mMoveFinishEvent	= new PathFollowerMovementFinishEvent(mPathFollower);

		// Without a Path set here, the follower stays uninitialised until Initialise is called.
		if (Params.Path)
		{
			mPathFollower.Initialise(ref Params);
		}
	}

	protected virtual void Start()
	{
		// Skips starting if the follower is already running, for example one that a subclass
		// started in Awake.
		if (!mPathFollower.IsRunning && Params.StartRunning)
		{
			StartRunning();
		}
	}

	public virtual void DoReset()
	{
		// Does nothing before Awake has created the follower or when no Path is set.
		if (mPathFollower == null ||
			!Params.Path)
		{
			return;
		}
		Initialise(Params);
	}

	public void Initialise(PathFollower.InitialiseParams followerParams)
	{
		Params = followerParams;
		// Passed by reference, so the Duration the follower computes is stored back into Params.
		mPathFollower.Initialise(ref Params);

		if (Params.StartRunning)
		{
			StartRunning();
		}
	}

	private void StartRunning()
	{
		if (mRigidbodyMover)
		{
			// Gravity is turned off so it does not act on the body while the follower places it.
			mRigidbodyMover.Rigidbody.useGravity = false;
		}
		
		mPathFollower.Start(Params.Progress, Params.Direction);
	}

	void OnDestroy()
	{
		if (ObjEventDispatcher && mPathFollower!=null)
		{
			mPathFollower.OnMovementStart	-= OnPathMovementStart;
			mPathFollower.OnMovementFinish	-= OnPathMovementEnd;
		}
	}

	protected virtual void Update()
	{
		// Transform targets tick here, once per frame; rigidbody targets tick in FixedUpdate, so
		// exactly one of the two moves the follower. A disabled component ticks neither.
		if(!mPathFollower.UseTransform)
		{
			return;
		}

		if (mPathFollower.Path != null && mPathFollower.IsRunning)
		{
			mPathFollower.Update();
		}
	}

	protected virtual void FixedUpdate()
	{
		if(mPathFollower.UseTransform)
		{
			return;
		}

		if (mPathFollower.Path != null && mPathFollower.IsRunning)
		{
			mPathFollower.Update();
		}
	}

	public void RunFromPoint(float progress, PathFollower.DirectionType directionType)
	{
		mPathFollower.RunFromPoint(progress, directionType);
	}

	public Vector3 GetDisplacement(float anticipation)
	{
		return mPathFollower.GetDisplacement(anticipation);
	}

	public float GetDuration()
	{
		// Recomputed from the current Params and the path's PathLength each call.
		return Params.TraversalParams.GetDuration(Params.Path.PathLength);
	}

	public void SetProgress(float progress)
	{
		mPathFollower.SetProgress(progress);
	}

	public float InitialProgress
	{
		get
		{
			return Params.Progress;
		}
	}

	public PathFollower PathFollower
	{
		get
		{
			return mPathFollower;
		}
	}

	void OnPathMovementEnd()
	{
		ObjEventDispatcher.Dispatch(mMoveFinishEvent);
	}

	void OnPathMovementStart()
	{
		ObjEventDispatcher.Dispatch(mMoveStartEvent);
	}
	public Type GetCustomizableParametersType()
	{
		return typeof(PathFollowerParameters);
	}
}

/// <summary>
/// Carries the follower, so listeners can read its progress and direction.
/// </summary>
public class PathFollowerMovementStartEvent : EventParams
{
	public PathFollower PathFollower;

	public PathFollowerMovementStartEvent() { }


	public PathFollowerMovementStartEvent(PathFollower follower)
	{
		PathFollower = follower;
	}
}

public class PathFollowerMovementFinishEvent : EventParams
{
	public PathFollower PathFollower;

	public PathFollowerMovementFinishEvent() { }


	public PathFollowerMovementFinishEvent(PathFollower follower)
	{
		PathFollower = follower;
	}
}

public class MoveWithPlayerPathFollowerAgentPlayerEnterEvent : EventParams
{
	public MoveWithPlayerPathFollowerAgentPlayerEnterEvent() { }
}

/// <summary>
/// Each Check class ties CheckEventDispatcherEvent to one event type; Name and Category come from
/// ParadoxNotion.Design.
/// </summary>
[Name("Check MoveWithPlayerPathFollowerAgent Player Enter")]
[Category("Scriptos/Event Dispatcher")]
public class CheckMoveWithPlayerPathFollowerAgentPlayerEnterEvent : CheckEventDispatcherEvent<MoveWithPlayerPathFollowerAgentPlayerEnterEvent>
{
}

public class MoveWithPlayerPathFollowerAgentWaitForPlayerEvent : EventParams
{
	public MoveWithPlayerPathFollowerAgentWaitForPlayerEvent() { }
}

[Name("Check MoveWithPlayerPathFollowerAgent Wait For Player")]
[Category("Scriptos/Event Dispatcher")]
public class CheckMoveWithPlayerPathFollowerAgentWaitForPlayerEvent : CheckEventDispatcherEvent<MoveWithPlayerPathFollowerAgentWaitForPlayerEvent>
{
}

public class MoveWithPlayerPathFollowerAgentNoPlayerFoundEvent : EventParams
{
	public MoveWithPlayerPathFollowerAgentNoPlayerFoundEvent() { }
}

[Name("Check MoveWithPlayerPathFollowerAgent No Player Found")]
[Category("Scriptos/Event Dispatcher")]
public class CheckMoveWithPlayerPathFollowerAgentNoPlayerFoundEvent : CheckEventDispatcherEvent<MoveWithPlayerPathFollowerAgentNoPlayerFoundEvent>
{
}

public class MoveWithPlayerPathFollowerAgentReturnFinishedEvent : EventParams
{
	public MoveWithPlayerPathFollowerAgentReturnFinishedEvent() { }
}

[Name("Check MoveWithPlayerPathFollowerAgent Return Finished")]
[Category("Scriptos/Event Dispatcher")]
public class CheckMoveWithPlayerPathFollowerAgentReturnFinishedEventt : CheckEventDispatcherEvent<MoveWithPlayerPathFollowerAgentReturnFinishedEvent>
{
}

[Name("Check PathFollower Movement Finish")]
[Category("Scriptos/Event Dispatcher")]
public class CheckPathFollowerMovementFinish : CheckEventDispatcherEvent<PathFollowerMovementFinishEvent>
{
}

[Name("Check PathFollower Movement Start")]
[Category("Scriptos/Event Dispatcher")]
public class CheckPathFollowerMovementStart : CheckEventDispatcherEvent<PathFollowerMovementStartEvent>
{
}
