/// <summary>
/// Times a chaser's path attacks. ShouldAttack counts a delay down on each call and allows an
/// attack only once it has run out and the camera distance check passes. Attack starts
/// ChaserAttack, clears Finished and listens for OnAttackFinished, which unsubscribes, sets
/// Finished again and restarts the delay.
/// </summary>
public class ChaserAttackScheduler : global::EnemyExtension<global::ChaserController>
{
	public float AttackDelay;
	public float Speed;
	public global::ChaserPathAttackModule ChaserAttack;
	public global::PathFollowerAgent PathFollowerAgent;

	private float mCurrentDelay;

	private global::EnemyPathAttackModule<ChaserController> mChaserPathAttack;

    public bool Finished { get; private set; }

    protected override void Awake()
	{
		base.Awake();
		mChaserPathAttack = ChaserAttack;
	}

	private void OnEnable()
	{
        if (global::Singleton<global::PauseController>.instance.IsPaused) {
			return;
		}

		mCurrentDelay = AttackDelay;
        Finished = true;
    }

	public void MoveToClosestPathEnd()
	{
		PathFollowerAgent.PathFollower.Path = mChaserPathAttack.Params.Path;

		float dirToPlayer = (EnemyController.PlayerTransform.position - PathFollowerAgent.transform.position).x;
		// A player to the left puts the follower at progress 1 moving backward; otherwise it goes
		// to 0 moving forward. Either way it is left stopped.
		if (dirToPlayer < 0)
		{
			PathFollowerAgent.PathFollower.SetProgressAndDirection (1, PathFollower.DirectionType.Backward);
		}
		else
		{
            PathFollowerAgent.PathFollower.SetProgressAndDirection (0, PathFollower.DirectionType.Forward);
		}

		PathFollowerAgent.PathFollower.Stop ();
	}

	private void OnDisable()
	{
		if (global::Singleton<global::PauseController>.instance.IsPaused) {
			return;
		}

		mChaserPathAttack.OnAttackFinished -= OnAttackFinished;
	}

	public bool ShouldAttack()
	{
		// The delay drops by one frame's time per call, so it counts in seconds only when called
		// once per frame.
		mCurrentDelay -= UnityEngine.Time.deltaTime;
		return mCurrentDelay <= 0 && global::CameraExtensions.GetDistanceFromViewport (Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.GameCamera, transform.position) <= 0;
	}

	public void Attack()
	{
        Finished = false;
		ChaserAttack.StartAttack ();
		mChaserPathAttack.OnAttackFinished += OnAttackFinished;
	}

	private void OnAttackFinished()
	{
		mChaserPathAttack.OnAttackFinished -= OnAttackFinished;
        Finished = true;
		mCurrentDelay = AttackDelay;
	}
}
