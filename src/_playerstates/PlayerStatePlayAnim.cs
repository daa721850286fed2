/// <summary>
/// Holds the player for a scripted animation. Entry registers an XZ-input disable request and turns
/// off rotation writes and joint updates, and exit unregisters the request and turns both back on.
/// </summary>
[System.Serializable]
public class PlayerStatePlayAnim : PlayerState
{
    public override void StateEnter(CharState intoState)
    {
        logic.RegisterDisableXZInputRequest();
        rotate.SetRotationWriteEnabled(GetRotationWriteEnabled());
        joints.SetJointUpdateEnabled(false);
    }

    public override bool GetRotationWriteEnabled()
    {
        return false;
    }

    public override void StateUpdate()
    {

    }

    public override void StateExit(CharState intoState)
    {
        logic.UnregisterDisableXZInputRequest();
        rotate.SetRotationWriteEnabled(true);
        joints.SetJointUpdateEnabled(true);
    }
}
