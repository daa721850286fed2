/*
 * Turns the player toward a target transform or position by feeding faked input toward it on each
 * physics step until the player's forward vector lines up. OnExecute registers OnFixedUpdate, sets
 * up non-2D control and switches the motion mode to no motion. OnStop restores the default motion
 * mode, clears the faked input, unregisters the callback and resets control for the scene.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using ParadoxNotion.Services;

/// <summary>
/// Ask the player to rotate to face a specified position or gameobject using constant inputs.
/// </summary>
[Category("Scriptos/Player")]
[Name("Ask Player Look At Target")]
public class AskPlayerLookAtTarget : PlayerActionTask
{
    /// <summary>
    /// A dot product above 0.999 between unit vectors means the player faces within about 2.6
    /// degrees of the target.
    /// </summary>
    private const float mFacingTargetThreshold = 0.999f;
	private Transform mPlayerTransform;

    public bool RestorePlayerState = true;
	public BBParameter<Transform> Target;
    public bool UsePositionInstead;
    public BBParameter<Vector3> Position;
	protected override string info { get { return UsePositionInstead ? "Ask Player Look At "+Position : "Ask Player Look At "+Target; } }

	protected override string OnInit()
	{
		base.OnInit();
        mPlayerTransform = mPlayerLogic.transform;
		return null;
	}
	
	protected override void OnExecute()
	{
        MonoManager.AddFixedUpdateMethod(OnFixedUpdate);
        mPlayerLogic.SetupPlayerControlAndState(false);
		mPlayerLogic.Motion.SetMotionMode(PlayerMotion.MotionModes.ModeNoMotion);
		base.OnExecute ();
	}

	protected void OnFixedUpdate()
	{
		Vector3 targetPos = GetTargetPos();
        Vector3 targetDir = (targetPos - mPlayerTransform.position);

        // Standing exactly on the target leaves no direction to face, so the action ends instead
        // of normalizing a zero vector.
        if (targetDir.IsZero())
        {
            EndAction();
            return;
        }

        targetDir.Normalize();
        mPlayerLogic.MyPlayerAsk.SetFakedInput(true, targetDir);

        Vector3 playerFwdDir = mPlayerLogic.Rotate.GetForwardVectorDirect().normalized;
        bool playerFacingTarget = Vector3.Dot(playerFwdDir, targetDir) > mFacingTargetThreshold;

        if (playerFacingTarget)
        {
            EndAction();
        }
	}

    private Vector3 GetTargetPos()
    {
        if (UsePositionInstead)
        {
            return new Vector3(Position.value.x, mPlayerTransform.position.y, Position.value.z);
        }
        // The target's height is flattened to the player's, so only the horizontal direction is
        // used.
        return new Vector3(Target.value.position.x, mPlayerTransform.position.y, Target.value.position.z);
    }

	protected override void OnStop ()
	{
		if(mPlayerLogic)
		{
			mPlayerLogic.Motion.SetMotionMode(PlayerMotion.MotionModes.ModeDefault);
			mPlayerLogic.MyPlayerAsk.SetFakedInput(false, Vector3.zero);
	        MonoManager.RemoveFixedUpdateMethod(OnFixedUpdate);
	        if (WorldInfo.exists)
	        {
	            mPlayerLogic.SetupPlayerControlAndState(WorldInfo.instance.IsScene2D);
	        }
	        else
	        {
	            mPlayerLogic.MyPlayerAsk.SetAppropriateIdleState();
	        }
		}
	}
}
