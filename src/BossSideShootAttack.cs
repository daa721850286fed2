/// <summary>
/// Side cane shot: StartAttack puts the boss in CaneShooting, PrepareCane lines the launcher up
/// with a reference height and the boss's facing, and Update eases the CaneY animator value toward
/// CaneHeight. Each fired projectile restarts the charge indicator.
/// </summary>
public class BossSideShootAttack : BossCaneShootAttack
{
    private static readonly int sCaneYHash = UnityEngine.Animator.StringToHash("CaneY");
    private static readonly float sCaneMovementSpeed = 2f;

    [UnityEngine.Range(-1.0f, 1.0f)]
    public float CaneHeight;
    public UnityEngine.Transform LauncherReference;

    private float mCurrentCaneHeight;

    public override void StartAttack()
    {
        base.StartAttack();

        EnemyController.SetState(global::BossController.States.CaneShooting);
    }

    void Update()
    {
        // With sCaneMovementSpeed 2 at 60 fps the blend factor is about 0.033, so each frame
        // closes roughly 3% of the gap to CaneHeight.
        mCurrentCaneHeight = UnityEngine.Mathf.Lerp(mCurrentCaneHeight, CaneHeight, UnityEngine.Time.deltaTime * sCaneMovementSpeed);
        EnemyController.Animator.SetFloat(sCaneYHash, mCurrentCaneHeight);
    }

    public override void PrepareCane()
    {
        base.PrepareCane();

        UnityEngine.Vector3 pos = Launcher.transform.position;
        pos.y = LauncherReference.position.y;
        Launcher.transform.position = pos;

        Launcher.transform.rotation = EnemyController.LookAt.Rotation;

        // Seeding the height from the animator's current value keeps the easing from jumping on
        // its first frame.
        mCurrentCaneHeight = EnemyController.Animator.GetFloat(sCaneYHash);
    }

    protected override void OnDirectionalProjectileFired(global::ProjectileFiredEvent projectileFiredEvent)
    {
        base.OnDirectionalProjectileFired(projectileFiredEvent);
		Indicator.StartCharge (sDefaultChargeTime);
    }
}
