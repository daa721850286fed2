/*
 * Drives a 2D level camera through ProCamera2D, following player 0 with PlayerOffset applied.
 * Activation does several things: it resets ProCamera2D, retargets the player, rechecks triggers,
 * snaps the camera manager to the new pose and subscribes to teleport and kill events.
 * Deactivation hides ProCamera2D, drops its triggers and unsubscribes. A teleport repeats the
 * reset with transitions disabled, while a kill swaps the player for FakeTarget, parked at the old
 * targets' midpoint. Each late update copies this transform and the camera's field of view into
 * the base camera's pose.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class Level2DCamera : GameCamera
{
    public Vector2 PlayerOffset = new Vector2(0.0f, 4.5f);
    public Transform FakeTarget;

    private Transform mPlayerT;

    /// <summary>
    /// The delegates are created once in Awake, so Subscribe and Unsubscribe receive the same
    /// objects.
    /// </summary>
    EventDispatcher<PlayerTeleportedEvent>.EventCallback mOnPlayerTeleported;
    EventDispatcher<PlayerKilledEvent>.EventCallback mOnPlayerKilled;

    public override void Awake()
    {
        base.Awake();

        mPlayerT = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).transform;

        FakeTarget.parent = ProCamera2D.Instance.transform.parent;

        mOnPlayerTeleported = OnPlayerTeleported;
        mOnPlayerKilled = OnPlayerKilled;
    }

    public override void ActivateCamera()
    {
        // This is read before base.ActivateCamera, so the event subscriptions below happen only
        // when the camera was inactive and not again on a repeated activation.
        var isCameraActive = IsCameraActive;
        base.ActivateCamera();
        ProCamera2D.Instance.ClearTransitionDisablers();
        ProCamera2D.Instance.gameObject.SetActive(true);
        ProCamera2D.Instance.Reset(true, true, true);
        SetPlayerAsTarget();
        ProCamera2D.Instance.TestTriggers();

        if (isCameraActive == false)
        {
            EventDispatcher<PlayerTeleportedEvent>.Subscribe(mOnPlayerTeleported);
            EventDispatcher<PlayerKilledEvent>.Subscribe(mOnPlayerKilled);
        }

        UpdatePositionAndRotation();
        CameraManager.Instance.SetCurrentCameraPositionAndRotationImmediatly();
    }

    private void OnPlayerKilled(PlayerKilledEvent ev)
    {
        Vector3 midPoint = ProCamera2D.Instance.TargetsMidPoint;

        // Once the player is removed, the camera holds at the point it was framing instead of
        // following the player.
        ProCamera2D.Instance.RemoveAllCameraTargets(0);
        FakeTarget.transform.position = midPoint;
        ProCamera2D.Instance.AddCameraTarget(FakeTarget.transform,1f,1f,0f,PlayerOffset);
    }

    public override void CameraLateUpdate()
    {
        base.CameraLateUpdate();

        UpdatePositionAndRotation();
    }

    public override void DeactiveCamera()
    {
        base.DeactiveCamera();

        if (ProCamera2D.Exists)
        {
            ProCamera2D.Instance.gameObject.SetActive(false);
            ProCamera2D.Instance.RemoveAllTriggers();
            ProCamera2D.Instance.ClearTransitionDisablers();
        }

        EventDispatcher<PlayerTeleportedEvent>.Unsubscribe(mOnPlayerTeleported);
        EventDispatcher<PlayerKilledEvent>.Unsubscribe(mOnPlayerKilled);
    }

    private void UpdatePositionAndRotation()
    {
        CameraPosition = transform.position;
        CameraRotation = transform.rotation;
        CameraFOV = mCameraComponent.fieldOfView;
    }

    private void OnPlayerTeleported(PlayerTeleportedEvent e)
    {
        // Transitions are disabled under the key this, so the reset snaps at once; they are
        // re-enabled with the same key at the end.
        ProCamera2D.Instance.DisableTransitions(this);

        SetPlayerAsTarget();
        ProCamera2D.Instance.Reset(true, true, true);
        ProCamera2D.Instance.TestTriggers();

        UpdatePositionAndRotation();
        CameraManager.Instance.SetCurrentCameraPositionAndRotationImmediatly();

        ProCamera2D.Instance.EnableTransitions(this);
    }

    private void SetPlayerAsTarget()
    {
        ProCamera2D.Instance.RemoveAllCameraTargets(0);
        ProCamera2D.Instance.AddCameraTarget(mPlayerT, 1f, 1f, 0f, PlayerOffset);
        ProCamera2D.Instance.CenterOnTargets();
    }


}
