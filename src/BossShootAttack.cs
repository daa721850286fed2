/// <summary>
/// Fires a boss projectile volley through a ProjectileLauncher and plays the Shoot animation for
/// each projectile. StartAttack enables the component, subscribes to ProjectileFiredEvent on the
/// boss's dispatcher and calls Shoot. StopAttack unsubscribes, puts the launcher back at its
/// recorded local position, stops it and clears effects. DoReset disables the component and looks
/// up the optional launcher hook once.
/// </summary>
public class BossShootAttack : EnemyAttackModule<BossController>, IResettable
{
	public static readonly int ShootHash = UnityEngine.Animator.StringToHash("Shoot");
	protected static readonly float sDefaultChargeTime = 0.5f;

    public ProjectileLauncher Launcher;
    public ProjectileLauncherParams Params;
    public ModelHookID LauncherHookID;

    protected UnityEngine.Transform LauncherHook { get; private set; }

	private UnityEngine.Vector3 mOriginalLauncherPosition;

	private EventDispatcher<ProjectileFiredEvent>.EventCallback mOnDirectionalProjectileFired;

    /// <summary>
    /// Awake records the launcher's starting local position so Shoot and StopAttack can restore it,
    /// and starts the component disabled so it only runs between StartAttack and StopAttack.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // The handler is stored once, so Subscribe and Unsubscribe get the same delegate and no
        // new one is built on each call.
        mOnDirectionalProjectileFired = OnDirectionalProjectileFired;
		mOriginalLauncherPosition = Launcher.transform.localPosition;
        enabled = false;
    }
	
	public void DoReset()
    {
        enabled = false;

		// The hook is looked up only when an ID is set and nothing is cached yet, so later resets
		// keep the first transform found.
		if (LauncherHookID && !LauncherHook)
		{
			LauncherHook = EnemyController.ModelHookLookup.GetModelHookTransform (LauncherHookID);
		}
	}

	public override void StartAttack()
    {
		base.StartAttack();
        enabled = true;
        
        EnemyController.ObjEventDispatcher.Subscribe<ProjectileFiredEvent>(mOnDirectionalProjectileFired);

        Shoot();
		
	}

    protected void Shoot()
    {
        // Restoring the local position first means that, with no hook, the start point is the
        // launcher's default spot rather than where the last shot left it; z is then forced to 0.
        Launcher.transform.localPosition = mOriginalLauncherPosition;
		UnityEngine.Vector3 startPosition = LauncherHook ? LauncherHook.position : Launcher.transform.position;
        startPosition.z = 0;
		Launcher.transform.position = startPosition;
        Launcher.ApplyParams(Params);
		Launcher.DoReset();
        Launcher.StartShooting();
    }

	public override void StopAttack()
    {
		base.StopAttack();

        EnemyController.ObjEventDispatcher.Unsubscribe<ProjectileFiredEvent>(mOnDirectionalProjectileFired);

		Launcher.transform.localPosition = mOriginalLauncherPosition;
        Launcher.Stop();
        enabled = false;

        EnemyController.ClearFXs();
	}

    public virtual void StartAttackWithDirection(UnityEngine.Vector3 direction)
    {
		EnemyController.LookAt.SetDirection (direction);
		StartAttack ();
    }

    public UnityEngine.Vector3 GetDirectionToTarget()
    {
        return EnemyController.GetDirectionToTargetFrom(Launcher.transform.position);
    }

    protected virtual void OnDirectionalProjectileFired(global::ProjectileFiredEvent projectileFiredEvent)
    {
        EnemyController.Animator.SetTrigger(ShootHash);
    }

    private void OnDestroy()
    {
        // Unsubscribing here stops the dispatcher from calling into this component after it is
        // destroyed mid-attack.
        EnemyController.ObjEventDispatcher.Unsubscribe<ProjectileFiredEvent>(mOnDirectionalProjectileFired);
    }
}
