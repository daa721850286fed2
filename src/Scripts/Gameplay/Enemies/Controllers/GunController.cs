/*
 * Runs a turret whose behaviour comes from the GunType in its type asset. Static guns fire
 * whenever the launcher is idle, Triggered guns fire from the player's trigger entry until the
 * player leaves, and Tracking guns turn toward the player and fire while the player is in sight.
 * Launcher events drive the animator, and they lock the barrel from the start of a burst until a
 * delay after it ends. OnEnable rebuilds the barrel angle, launcher settings, material and trigger
 * box from Params.
 */
using UnityEngine;

[RequireComponent(typeof(TargetInSightTracker))]
public class GunController : EnemyController, ICustomizableComponent
{
    /// <summary>
    /// Depth of the trigger box along z. Only the rect's width and height are supplied by trigger
    /// rects.
    /// </summary>
    public static readonly float sDefaultTriggerDepth = 10;
    public static readonly float sDefaultTriggerRotation = 0;
    /// <summary>
    /// Default trigger: a 40 by 40 box whose centre is the rect position (0, 0).
    /// </summary>
    public static readonly Rect sDefaultTriggerRect = new Rect(0, 0, 40, 40);
    /// <summary>
    /// Degrees the barrel may aim beyond the 0 to 180 range. See GetAngleToPlayer.
    /// </summary>
    public static readonly float sBarrelAngleCap = 10;

    [System.Serializable]
    public struct CustomParams
    {
        public float InitBarrelAngle;
        public GunTypeParams TypeParams;
        public bool UsesCustomTrigger;
        public Rect TriggerRect;

        [Range(0, 360)]
        public float TriggerRotation;
    }

    private static readonly int mFireHash = Animator.StringToHash("Fire");
    private static readonly int mLoadHash = Animator.StringToHash("Load");

    public float RotationSpeedDegrees;

    public ProjectileLauncher Launcher;

    public Transform[] RotatingElements;

    public GunController.CustomParams Params;

    public float ProjectileSpeed;

    public BoxCollider BarrelCollider;

    public BoxCollider PlayerTrigger;

    public float BarrelUnlockDelaySeconds;
    
    /// <summary>
    /// Started when a burst ends. When it expires, Update unlocks the barrel.
    /// </summary>
    private Timer mBarrelUnlockDelayTimer = new Timer();

    private PlayerLogic mPlayer;

    private bool PlayerDetected
    {
        get
        {
            return mPlayer != null;
        }
    }

    private TargetInSightTracker mPlayerInSightTracker;
    private bool mBarrelLocked = false;
    private DynamicMaterial mDynamicMaterial;

    /// <summary>
    /// The delegate is built once so the same instance is given to Subscribe and to Unsubscribe.
    /// </summary>
    private System.Action<OnDisableNotifier> mOnPlayerDisabled;

    #region BaseMethods

    protected override void Awake()
    {
        base.Awake();

        mOnPlayerDisabled = new System.Action<OnDisableNotifier>(OnPlayerDisabled);
        mPlayerInSightTracker = this.GetComponentWithAssert<TargetInSightTracker>();
        mDynamicMaterial = this.GetComponentWithAssert<DynamicMaterial>();
        // The delay is read only here, so later changes to BarrelUnlockDelaySeconds do not reach
        // the timer.
        mBarrelUnlockDelayTimer.TimeLimit = BarrelUnlockDelaySeconds;
        mBarrelUnlockDelayTimer.StopTimer();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        InitFromParams();

        ObjEventDispatcher.Subscribe<ProjectileFiredEvent>(OnProjectileFiredEvent);
        ObjEventDispatcher.Subscribe<ProjectileLauncherBurstStart>(OnBurstStart);
        ObjEventDispatcher.Subscribe<ProjectileLauncherBurstEnd>(OnBurstEnd);

        // Each enable starts with the barrel unlocked and the launcher stopped. Update restarts
        // Static guns.
        mBarrelLocked = false;
        Launcher.Stop();
    }

    private void SetupTrigger(Rect triggerRect, float rotation)
    {
        // The rect position becomes the box centre rather than its corner. Width and height become
        // the x and y size, with the fixed depth as z.
        PlayerTrigger.center = triggerRect.position;
        PlayerTrigger.size = triggerRect.size.ToVector3(sDefaultTriggerDepth);
        PlayerTrigger.transform.rotation = Quaternion.Euler(0, 0, rotation);
    }

    private void InitFromParams()
    {
        SetRotation(Quaternion.Euler(Vector3.right * Params.InitBarrelAngle));

        Launcher.ApplyParams(Params.TypeParams.LauncherParams);
        mDynamicMaterial.SetMaterial(Params.TypeParams.Material);

        if (Params.UsesCustomTrigger)
        {
            SetupTrigger(Params.TriggerRect, Params.TriggerRotation);
        }
        else
        {
            SetupTrigger(sDefaultTriggerRect, sDefaultTriggerRotation);
        }
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Drops the player and its disable subscription before the gun goes inactive.
        if (mPlayer)
        {
            StopTrackingPlayer();
        }

        ObjEventDispatcher.Unsubscribe<ProjectileFiredEvent>(OnProjectileFiredEvent);
        ObjEventDispatcher.Unsubscribe<ProjectileLauncherBurstStart>(OnBurstStart);
        ObjEventDispatcher.Unsubscribe<ProjectileLauncherBurstEnd>(OnBurstEnd);
    }

    private void SetRotation(Quaternion r)
    {
        // Every rotating part gets the same local rotation. LookAtPlayer reads element 0 as the
        // current angle.
        for (int i = 0; i < RotatingElements.Length; i++)
        {
            RotatingElements[i].localRotation = r;
        }
    }

    #endregion BaseMethods

    #region Events

    private void OnProjectileFiredEvent(ProjectileFiredEvent obj)
    {
        Animator.SetTrigger(mFireHash);
    }

    private void OnBurstStart(ProjectileLauncherBurstStart obj)
    {
        mBarrelLocked = true;
    }

    private void OnBurstEnd(ProjectileLauncherBurstEnd obj)
    {
        mBarrelUnlockDelayTimer.ResetAndStartTimer();
    }

    #endregion

    #region InteractionWithPlayer

    public override void OnTriggerEnterEvent(Collider collider, EnemyControllerTriggerEventSender sender)
    {
        if(!collider.gameObject.CompareTag(Tags.TagPlayer))
        {
            return;
        }

        // A player-tagged collider replaces any player already stored. The disable subscription
        // makes StopTrackingPlayer run if that player's object is disabled while it is inside.
        mPlayer = collider.GetComponentWithAssert<PlayerLogic>();
        mPlayer.OnDisableNotifier.Subscribe(mOnPlayerDisabled);

        if (Params.TypeParams.Type == GunType.Triggered)
        {
            Launcher.StartShooting();
        }
    }

    private void OnPlayerDisabled(OnDisableNotifier obj)
    {
        StopTrackingPlayer();
    }

    public override void OnTriggerExitEvent(Collider collider, EnemyControllerTriggerEventSender sender)
    {
        if (!collider.gameObject.CompareTag(Tags.TagPlayer))
        {
            return;
        }

        StopTrackingPlayer();
    }

    private void StopTrackingPlayer()
    {
        mPlayer.OnDisableNotifier.Unsubscribe(mOnPlayerDisabled);
        mPlayer = null;

        // Static guns keep firing after the player leaves.
        if (Params.TypeParams.Type == GunType.Triggered ||
            Params.TypeParams.Type == GunType.Tracking)
        {
            Launcher.Stop();
        }
    }

    #endregion

    void Update()
    {
        if(IsDead)
        {
            return;
        }

        // The lock ends on the frame the delay timer's Update returns true.
        if(mBarrelLocked && mBarrelUnlockDelayTimer.Update())
        {
            mBarrelLocked = false;
        }

        // A Tracking gun that is locked or has no player falls to the else branch, which acts only
        // for Static guns, so its launcher state is left unchanged.
        if (Params.TypeParams.Type == GunType.Tracking && !mBarrelLocked && PlayerDetected)
        {
            UpdateTracking();
        }
        else if (!Launcher.IsShooting && Params.TypeParams.Type == GunType.Static)
        {
            Launcher.StartShooting();
        }

        UpdateAnimator();
    }

    private void UpdateTracking()
    {
        LookAtPlayer();

        if(mPlayerInSightTracker.IsInSight())
        {
            if (!Launcher.IsShooting)
            {
                Launcher.StartShooting();
            }
        }
        else if(Launcher.IsShooting)
        {
            Launcher.Stop();
        }
    }

    private void UpdateAnimator()
    {
        // The load trigger is held while the launcher is shooting and TimeTilNextShot is under 1.
        // Otherwise it is reset.
        if (Launcher.TimeTilNextShot < 1 && Launcher.IsShooting)
        {
            Animator.SetTrigger(mLoadHash);
        }
        else
        {
            Animator.ResetTrigger(mLoadHash);
        }
    }

    public void LookAtPlayer()
    {
        Quaternion rot = Quaternion.Euler(Vector3.right * GetAngleToPlayer());
        // Turns from element 0's current rotation by at most RotationSpeedDegrees per second.
        SetRotation(Quaternion.RotateTowards(RotatingElements[0].localRotation, rot, RotationSpeedDegrees * Time.deltaTime));
    }

    private float GetAngleToPlayer()
    {
        Vector3 toPlayer = mPlayer.MyPlayerAIFocusPoint.transform.position - Launcher.transform.position;

        // The signed angle about z from the launcher-to-player vector to the gun's up axis, plus
        // 90. A player straight along up gives 90. The result is then clamped to -10 to 190: 200
        // becomes 190 and -30 becomes -10.
        float angle = 90 + Vector3.SignedAngle(toPlayer, transform.up, Vector3.forward);

        if(angle < -sBarrelAngleCap)
        {
            angle = -sBarrelAngleCap;
        }
        else if(angle - 180 > sBarrelAngleCap)
        {
            angle = 180 + sBarrelAngleCap;
        }

        return angle;
    }

    protected override void SetDead(bool dead)
    {
        base.SetDead(dead);

        // Death stops firing. Reviving does not restart the launcher here.
        if (dead)
        {
            Launcher.Stop();
        }
    }

    public System.Type GetCustomizableParametersType()
    {
        return typeof(GunParameters);
    }
}
