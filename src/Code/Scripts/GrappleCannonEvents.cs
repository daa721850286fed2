/*
 * Event payloads for entering and leaving a grapple cannon, plus NodeCanvas check tasks.
 * GrappleCannon sends the Enter/Exit events to the user's dispatcher and the UserEnter/UserExit
 * events to its own dispatcher, which the checks below listen to.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class EnterGrappleCannonEvent : EventParams
{
    public GrappleCannon GrappleCannon;
}

public class ExitGrappleCannonEvent : EventParams
{
    public GrappleCannon GrappleCannon;

    public Vector3 ExitDirection;
}

public class UserEnterGrappleCannonEvent : EventParams
{
}

[Name("Check User Enter Grapple Cannon Event")]
[Category("Scriptos/Events/Check")]
public class CheckUserEnterGrappleCannonEvent : CheckEventDispatcherEvent<UserEnterGrappleCannonEvent>
{
}

public class UserExitGrappleCannonEvent : EventParams
{
    public Quaternion ExitRotation;
}

[Name("Check User Exit Grapple Cannon Event")]
[Category("Scriptos/Events/Check")]
public class CheckUserExitGrappleCannonEvent : CheckEventDispatcherEvent<UserExitGrappleCannonEvent>
{
    [BlackboardOnly]
    public BBParameter<Quaternion> SaveAsExitRotation;

    /// <summary>
    /// The exit rotation is written to the blackboard before base.OnEvent is called. It is skipped
    /// when no parameter is bound.
    /// </summary>
    protected override void OnEvent(UserExitGrappleCannonEvent eventParams)
    {
        if (SaveAsExitRotation != null)
        {
            SaveAsExitRotation.value = eventParams.ExitRotation;
        }
        base.OnEvent(eventParams);
    }
}
