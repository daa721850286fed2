/*
 * Receives the animator's root motion for the player and, in OverwriteYaw mode, applies its yaw
 * directly to PlayerRotate; root motion position is ignored.
 */
using UnityEngine;

public class PlayerOnAnimatorMoveReceiver : OnAnimatorMoveReceiver
{
    public enum Modes
    {
        None,
        Disabled,

        OverwriteYaw
    }

    private PlayerOnAnimatorMoveReceiver.Modes mMode;

    private PlayerLogic mPlayerLogic;
    private PlayerRotate mPlayerRotate;
    public DevBool IsLoggingEnabled;

    void Awake()
    {
        this.mPlayerLogic = this.GetComponent<PlayerLogic>();
    }

    void Start()
    {
        mPlayerRotate = mPlayerLogic.Rotate;

        // Starts disabled; the None and Disabled modes both leave root motion unused.
        SetMode(PlayerOnAnimatorMoveReceiver.Modes.Disabled);
    }

    public override void ReceiveOnAnimatorMove(Vector3 rootMotionPosition, Quaternion rootMotionRotation)
    {
        switch (mMode)
        {
            case Modes.Disabled:
            {
                break;
            }

            case Modes.OverwriteYaw:
            {
                float yaw = rootMotionRotation.eulerAngles.y;
                // Sets the target and current yaw together from the rotation's Y Euler angle.
                mPlayerRotate.SetTargetAndCurrentYaw(yaw);

                break;
            }
        }
    }

    public void SetMode(PlayerOnAnimatorMoveReceiver.Modes newMode)
    {
        mMode = newMode;
    }
}
