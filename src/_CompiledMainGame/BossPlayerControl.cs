/// <summary>
/// Lets a player steer the boss. Enabling caches the player, can block the player's own movement
/// and actions, switches the boss to ControlledByPlayer, shows an environment collider and freezes
/// the boss's rigidbody rotation; disabling undoes the collider, the freeze and the block. While
/// enabled, FixedUpdate moves the boss by the player's move stick and Update can turn the player to
/// face it.
/// </summary>
public class BossPlayerControl : global::EnemyExtension<global::BossController>, global::IResettable
{
	public int PlayerIndex;
	public float MovementSpeed = 1;
	public bool DisablesPlayerMovement;
	public UnityEngine.Collider EnvironmentCollider;
	public bool RotatePlayer;
	public float YawLerpStrength;

	private global::PlayerLogic mPlayerLogic;
	private global::RigidbodyMover mRigidbodyMover;

	private float mLerpPlayerYaw;


	protected override void Awake ()
	{
		base.Awake ();
		mRigidbodyMover = EnemyController.GetComponentInChildrenWithAssert<global::RigidbodyMover> (false);
	}

	public void DoReset()
	{
		base.enabled = false;
	}

	private void OnEnable()
	{
		// Enabling and disabling are both ignored while paused, so a pause neither adds nor lifts
		// the movement block or the rotation freeze.
		if (global::Singleton<global::PauseController>.instance.IsPaused) {
			return;
		}
		
		if (!mPlayerLogic)
		{
			mPlayerLogic = DestroyableMonoBehaviourSingleton<global::PlayerManager>.instance.GetPlayer (PlayerIndex);
		}

		if (DisablesPlayerMovement)
		{
			mPlayerLogic.MyPlayerAsk.StopMoving ();
			mPlayerLogic.RegisterDisableMovementAndActionsRequest ();
		}

		EnemyController.SetState(global::BossController.States.ControlledByPlayer);
		EnemyController.LookAt.SetDefault ();

		EnvironmentCollider.gameObject.SetActive (true);
		// The |= here and the &= ~ in OnDisable change only the rotation-freeze bits and keep any
		// other constraints already set.
		EnemyController.RigidBody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotation;

		mLerpPlayerYaw = mPlayerLogic.Rotate.GetCurrentYawDeg ();
	}

	private void OnDisable()
	{
		if (global::Singleton<global::PauseController>.instance.IsPaused) {
			return;
		}

		if (DisablesPlayerMovement)
		{
			mPlayerLogic.UnregisterDisableMovementAndActionsRequest ();
		}

		EnvironmentCollider.gameObject.SetActive (false);
		EnemyController.RigidBody.constraints &= ~UnityEngine.RigidbodyConstraints.FreezeRotation;
	}

	private void FixedUpdate()
	{
		// The stick value is scaled by MovementSpeed but not by a time step, so each physics step
		// moves the boss by stick times speed.
		mRigidbodyMover.AddToPosition (mPlayerLogic.InputStore.MoveStick.InputRewiredAxis2D * MovementSpeed);
	}

	private void Update()
	{
		if (RotatePlayer)
		{
			mLerpPlayerYaw = UnityEngine.Mathf.Lerp (mLerpPlayerYaw, GetPlayerYaw (), UnityEngine.Time.deltaTime * YawLerpStrength);
			mPlayerLogic.Rotate.SetTargetAndCurrentYaw (mLerpPlayerYaw);
		}
	}

	private float GetPlayerYaw()
	{
		// The facing vector is only the horizontal gap from player to boss: a boss to the right
		// gives yaw 90, and a boss to the left gives 270.
		return UnityEngine.Quaternion.LookRotation (new UnityEngine.Vector3 (EnemyController.EnemyMain.transform.position.x - mPlayerLogic.transform.position.x, 0, 0)).eulerAngles.y;
	}
}
