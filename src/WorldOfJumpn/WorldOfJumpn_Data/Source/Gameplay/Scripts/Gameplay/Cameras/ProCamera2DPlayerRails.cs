/*
 * Extends ProCamera2DRails so a rail follows player 0. On each pre-move step, the player is
 * projected onto the rail and a child object named Player_OnRails is moved there. That object is a
 * ProCamera2D target only while it lies within InflueceDistance of the player, and leaving that
 * range removes the target over TransitionDuration. Pre-mover registration is tied to enable and
 * disable and is skipped while the game is paused.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class ProCamera2DPlayerRails : ProCamera2DRails
{
    public float      InflueceDistance = 10f;
    public float      TransitionDuration = 0.5f;
    public Vector2    PositionOffset;

    [Range(0f, 1f)]
    public float RailInfluenceH = 1f;
    [Range(0f, 1f)]
    public float RailInfluenceV = 1f;

    private float mSqrInfluenceDistance;
    private CameraTarget mPlayerCameraTarget;
    private bool mRailTargetActive;

    protected override void Awake()
    {
        base.Awake();

        // The distance is squared once, so the range test compares squared distances; a distance
        // of 10 becomes 100.
        mSqrInfluenceDistance = InflueceDistance * InflueceDistance;
        // Pre-mover registration is left to OnEnable and OnDisable.
        ProCamera2D.Instance.RemovePreMover(this);
        enabled = true;
    }

    void Start()
    {
        PlayerLogic player = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
       
        mPlayerCameraTarget = new CameraTarget();
        mPlayerCameraTarget.TargetTransform = player.transform;
        CameraTargets.Add(mPlayerCameraTarget);

        Transform railTarget = new GameObject("Player_OnRails").transform;
        railTarget.transform.SetParent(transform);

        _cameraTargetsOnRails.Add(mPlayerCameraTarget, railTarget);

        // Placing the rail target before the first range check means a player who starts close
        // gets the target with no transition, because initSetup passes a duration of 0.
        Step();
        UpdateSuitableTargets(true);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        mRailTargetActive = false;

        ProCamera2D.AddPreMover(this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (Singleton<PauseController>.instance.IsPaused)
            return;

        ProCamera2D.RemovePreMover(this);
    }

    public override void PreMove(float deltaTime)
    {
        if (enabled && gameObject.activeInHierarchy)
        {
            Step();
            UpdateSuitableTargets();
        }
    }

    protected override void Step()
    {
        if (mPlayerCameraTarget == null)
            return;

        // The player's horizontal and vertical components are scaled by its target influences
        // before projection, with 0 for depth.
        var targetPos = VectorHVD.Invoke(Vector3H.Invoke(mPlayerCameraTarget.TargetPosition) * mPlayerCameraTarget.TargetInfluenceH,
                                         Vector3V.Invoke(mPlayerCameraTarget.TargetPosition) * mPlayerCameraTarget.TargetInfluenceV,
                                         0);
        _cameraTargetsOnRails[mPlayerCameraTarget].position = GetPositionOnRail(targetPos);
    }

    private void UpdateSuitableTargets(bool initSetup = false)
    {
        Transform railTarget = _cameraTargetsOnRails[mPlayerCameraTarget];

        if(Vector3Extensions.SquareDistance(railTarget.position, mPlayerCameraTarget.TargetTransform.position) < mSqrInfluenceDistance)
        {
            mRailTargetActive = true;

            // This check keeps a target that is already present from being added twice while the
            // player stays in range.
            if (ProCamera2D.GetCameraTarget(railTarget) == null)
            {
                // This negates the camera's global offset and adds PositionOffset: with OffsetY at
                // 0.2 and PositionOffset at (0, 1), the target offset is (0, 0.8).
                var offset = new Vector2(-ProCamera2D.OffsetX, -ProCamera2D.OffsetY) + PositionOffset;

                ProCamera2D.AddCameraTarget(railTarget,
                                            RailInfluenceH,
                                            RailInfluenceV,
                                            !initSetup ? TransitionDuration : 0f,
                                            offset);
            }
        }
        else if (mRailTargetActive)
        {
            // Removal is attempted only on the first frame out of range, while the flag is still
            // set.
            mRailTargetActive = false;

            if (ProCamera2D.GetCameraTarget(railTarget) != null)
                ProCamera2D.RemoveCameraTarget(railTarget, TransitionDuration);
        }
    }
}
