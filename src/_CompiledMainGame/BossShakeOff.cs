/// <summary>
/// Runs the boss's shake-off. Enabling sets the ShakeOff animator flag and starts two countdowns:
/// when the first ends, ShakeOffAttack is shown and started; when the second ends,
/// BossRecoveredEvent is dispatched and the component disables, which stops and hides the attack.
/// </summary>
public class BossShakeOff : global::EnemyExtension<global::BossController>
{
	public global::Attack ShakeOffAttack;
	public float ShakeOffTime = 3;
	public float AttackDelay = 2;

	private static readonly int sShakeOffHash = UnityEngine.Animator.StringToHash ("ShakeOff");

	private global::BossRecoveredEvent mRecoveredEndEvent = new global::BossRecoveredEvent ();
	private float mCurrentTime;
	private float mAttackTime;

	private void OnEnable()
	{
		if (global::Singleton<global::PauseController>.instance.IsPaused) {
			return;
		}
		
		this.EnemyController.Animator.SetBool (sShakeOffHash, true);
		mCurrentTime = ShakeOffTime;
		mAttackTime = AttackDelay;
	}

	private void OnDisable()
	{
		if (global::Singleton<global::PauseController>.instance.IsPaused) {
			return;
		}
		
		ShakeOffAttack.StopAttack ();
		ShakeOffAttack.gameObject.SetActive (false);
	}

	private void Update()
	{
		// With the default values the attack starts 2 seconds in and recovery comes at 3 seconds.
		if (global::MoveMath.CountdownToZero(ref mAttackTime, UnityEngine.Time.deltaTime))
		{
			ShakeOffAttack.gameObject.SetActive (true);
			ShakeOffAttack.StartAttack ();
		}

		if (global::MoveMath.CountdownToZero(ref mCurrentTime, UnityEngine.Time.deltaTime))
		{
			this.EnemyController.ObjEventDispatcher.Dispatch (mRecoveredEndEvent);
			enabled = false;
		}
	}
}
