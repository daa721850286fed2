/// <summary>
/// Aims a sniper cane in two phases. After PrepareCane sets mTime to 0, Update tracks a point Range
/// ahead of the player's horizontal motion. StartAttack then sweeps the aim from that point to a
/// ground-level point Range behind the player over the launcher's duration, after which the boss
/// returns to Flying and the component disables. Both phases feed the aim's x offset to SniperSide.
/// </summary>
public class BossSniperShootAttack : BossCaneShootAttack
{
    public float Range = 10;
    public float AimSpeed = 10;

    private UnityEngine.Vector3 mFromPoint;
    private UnityEngine.Vector3 mToPoint;
    private UnityEngine.Vector3 mPointingAt;
    private float mTime;
    private float mTotalTime;

    private static readonly int sSniperSide = UnityEngine.Animator.StringToHash("SniperSide");
    private static readonly float sSniperSideFactor = 10;


	public override void StartAttack()
	{
        base.StartAttack();

        mTotalTime = UnityEngine.Mathf.Max(Launcher.GetDuration(), float.MinValue);
        mTime = mTotalTime;

        UnityEngine.Vector3 playerPos = EnemyController.PlayerTracker.GetAsTransform ().position;
        playerPos.y = EnemyController.GroundReference.position.y;
        CalculatePoints (playerPos);

        Launcher.transform.LookAt (mFromPoint);
        EnemyController.LookAt.SetDefault ();
    }

    private void CalculatePoints(UnityEngine.Vector3 playerPos)
    {
        // The sweep starts from the last tracked aim point. Mathf.Sign returns 1 for zero
        // velocity, so a still player counts as moving right: with the player at x 4 and Range 10,
        // the end point is at x -6.
        mFromPoint = mPointingAt;
        mToPoint = playerPos - UnityEngine.Vector3.right * Range * UnityEngine.Mathf.Sign(EnemyController.PlayerTracker.Logic.VelocityCache.GetVelocityX());
    }

    void Update()
    {
        Launcher.transform.position = LauncherHook.position;

		UnityEngine.Vector3 dir;
        // An mTime in (0, mTotalTime] marks the sweep; any other value, such as the 0 set by
        // PrepareCane, means tracking.
        if(mTime > 0 && mTime <= mTotalTime)
        {
            mTime -= UnityEngine.Time.deltaTime;
            // progress runs from 0 to 1: with mTotalTime 2 and mTime 0.5, progress is 0.75.
            float progress = 1 - mTime / mTotalTime;
            UnityEngine.Vector3 target = UnityEngine.Vector3.Lerp(mFromPoint, mToPoint, progress);
            dir = target - Launcher.transform.position;
            Launcher.transform.LookAt(target);

            if(mTime < 0)
            {
                EnemyController.SetState(global::BossController.States.Flying);
                enabled = false;
            }
        }
        else
        {
            UnityEngine.Vector3 playerPos = EnemyController.PlayerTracker.GetAsTransform().position + UnityEngine.Vector3.right * Range * UnityEngine.Mathf.Sign(EnemyController.PlayerTracker.Logic.VelocityCache.GetVelocityX());
            mPointingAt = UnityEngine.Vector3.Lerp(mPointingAt, playerPos, UnityEngine.Time.deltaTime * AimSpeed);
            dir = mPointingAt - Launcher.transform.position;
        }

        // A horizontal aim offset of 5 gives SniperSide 0.5.
        EnemyController.Animator.SetFloat(sSniperSide, dir.x / sSniperSideFactor );
    }

	public override void PrepareCane()
    {
        enabled = true;
        mTime = 0;
	}
}
