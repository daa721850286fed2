/// <summary>
/// Controls a chaser enemy inside a rectangular movement area. OnEnable fixes that area around the
/// current position and places the player trigger from Params. Move calls add up a displacement
/// that FixedUpdate applies once through the rigidbody mover and then clears. DetectsPlayer reports
/// whether the tracked player is inside the area.
/// </summary>
public class ChaserController : global::EnemyController, global::ICustomizableComponent
{
	public float Speed;
	public ChaserController.CustomParams Params;
	public global::PlayerTargetTracker PlayerTracker;
	public UnityEngine.Collider PlayerTrigger;

	private global::RigidbodyMover mRigidbodyMover;

	private UnityEngine.Vector3 mCurrentDisplacement;

	private UnityEngine.Bounds mMovementBounds;

	private readonly float sBoundsDepth = 5;
    
	public PlayerLogic PlayerLogic { get { return PlayerTracker.Logic; } }
	public UnityEngine.Transform PlayerTransform { get { return PlayerTracker.GetAsTransform (); } }
	public bool DetectsPlayer { get { return PlayerTransform && mMovementBounds.Contains (PlayerTransform.position); } }

	[System.Serializable]
	public struct CustomParams
	{
		public float MovementAreaW;
		public float MovementAreaH;
		public UnityEngine.Vector2 InitialPositionOffset;
		public UnityEngine.Vector2 ActivationTriggerOffset;
        public UnityEngine.Vector2 ActivationTriggerSize;
    }

	protected override void Awake()
	{
		base.Awake();
		mRigidbodyMover = RigidBody.GetComponentWithAssert<global::RigidbodyMover>();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (global::Singleton<global::PauseController>.instance.IsPaused) {
			return;
		}

		// A width of 10 and a height of 4 give an area spanning x ±5 and y ±2 around the position
		// at enable time; the area stays there as the chaser moves.
		mMovementBounds = new UnityEngine.Bounds (transform.position, new UnityEngine.Vector3 (Params.MovementAreaW, Params.MovementAreaH, sBoundsDepth));
		PlayerTrigger.transform.localPosition = Params.ActivationTriggerOffset;
		PlayerTrigger.transform.localScale = Params.ActivationTriggerSize.ToVector3(sBoundsDepth);

    }

	public void RestorePosition()
	{
		UnityEngine.Vector3 dir = mOriginalPosition - EnemyMain.transform.localPosition;
		Move (dir, Speed);
	}

	public void Move(UnityEngine.Vector3 dir, float speed)
	{
		// Only directions longer than 1 are normalized: (3, 4, 0) becomes (0.6, 0.8, 0), while
		// shorter ones keep their length, so RestorePosition slows down within one unit of the
		// original position.
		if (dir.sqrMagnitude > 1)
		{
			dir.Normalize ();
		}
		mCurrentDisplacement += dir * speed * UnityEngine.Time.deltaTime;
	}
    
	private void FixedUpdate()
	{
		if (mCurrentDisplacement.IsNotZero ())
		{
			mRigidbodyMover.AddToPosition (mCurrentDisplacement);
			mCurrentDisplacement = UnityEngine.Vector3.zero;
		}
	}

    public System.Type GetCustomizableParametersType()
    {
        return typeof(ChaserParameters);
    }
}
