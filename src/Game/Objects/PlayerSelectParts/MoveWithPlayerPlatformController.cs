/*
 * Drives a platform's wheel spin and directional arrow from path-following movement. Awake
 * subscribes to the object's path-follower start and finish events and disables the component. A
 * start event turns the wheel on with a direction-signed speed and enables Update, which aims the
 * arrow along the path each frame. A finish event points the arrow forward again and disables
 * both.
 */
using DG.Tweening;
using UnityEngine;

public class MoveWithPlayerPlatformController : MonoBehaviour
{
	#region Public members

	public SimpleRotate PlatformWheelRotate;
	public Transform PlatformDirectionalArrow;

	public float WheelSpinSpeed;

	#endregion


	#region Private members

	private ObjectEventDispatcher mObjEventDispatcher;
	private PathFollowerAgent mPathFollowerAgent;

	#endregion


	#region Unity methods

	void Awake()
	{
		mObjEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
		mPathFollowerAgent = this.GetComponentWithAssert<PathFollowerAgent>();

		mObjEventDispatcher.Subscribe<PathFollowerMovementFinishEvent>(OnPathFollowerMovementFinishEvent);
		mObjEventDispatcher.Subscribe<PathFollowerMovementStartEvent>(OnPathFollowerMovementStartEvent);

		// Per-frame arrow updates run only between a movement start event and a finish event.
		enabled = false;
	}

	void Start()
	{
		UpdateArrowDirection(PathFollower.DirectionType.Forward);
	}

	void OnDestroy()
	{
		mObjEventDispatcher.Unsubscribe<PathFollowerMovementFinishEvent>(OnPathFollowerMovementFinishEvent);
		mObjEventDispatcher.Unsubscribe<PathFollowerMovementStartEvent>(OnPathFollowerMovementStartEvent);
	}

	void Update()
	{
		UpdateArrowDirection(mPathFollowerAgent.PathFollower.Direction);
	}

	#endregion

	private void UpdateArrowDirection(PathFollower.DirectionType directionType)
	{
		var pathFollower = mPathFollowerAgent.PathFollower;
		// Path tangent at the current progress, flipped for backward travel, then measured as a
		// signed angle from world up around Z; a tangent along +X gives -90 degrees.
		var directionVector = pathFollower.Path.GetDirection(pathFollower.CurrentProgress);
		if (directionType == PathFollower.DirectionType.Backward)
			directionVector *= -1.0f;

		var angle = Vector3.SignedAngle(Vector3.up, directionVector, Vector3.forward);

		PlatformDirectionalArrow.eulerAngles = new Vector3(0.0f, 0.0f, angle);
	}

	#region Event callbacks

	void OnPathFollowerMovementFinishEvent(PathFollowerMovementFinishEvent e)
	{
		UpdateArrowDirection(PathFollower.DirectionType.Forward);

		PlatformWheelRotate.enabled = false;

		enabled = false;
	}

	void OnPathFollowerMovementStartEvent(PathFollowerMovementStartEvent e)
	{
		PlatformWheelRotate.enabled = true;

		// Wheel spin sign follows travel direction: positive when forward, negative when backward.
		if (mPathFollowerAgent.PathFollower.Direction == PathFollower.DirectionType.Forward)
			PlatformWheelRotate.spinspeedz = WheelSpinSpeed;
		else
			PlatformWheelRotate.spinspeedz = -WheelSpinSpeed;

		enabled = true;
	}


	#endregion
}
