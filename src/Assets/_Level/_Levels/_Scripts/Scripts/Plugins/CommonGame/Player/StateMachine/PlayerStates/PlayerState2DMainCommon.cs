/*
 * Applies the shared 2D setup only when the player crosses between non-2D and 2D states. Moves
 * between two 2D states leave the setup untouched. StateEnterCheck pushes the 2D lerp and speed
 * sets, locks Z position and starts the sharp-head attack when the source state is null or not 2D.
 * StateExitCheck reverses each of these when the destination is null or not 2D. The pushes and
 * pops stay balanced only if every 2D state calls both methods.
 */
using System;

/*
 * State to manage the management of 2D movement by changing player movement parameters, 
 * UI settings and defaults animations when transitioning in and out of 2D States.
 */

[Serializable]
public class PlayerState2DMainCommon
{
	public PlayerLerpSet Default2DLerpSet;

	private const AttackTypes mSharpHeadAtCapsuleTop = AttackTypes.SharpHead;

	private CharState last2DState = null;
	private bool stateExitProcessed = true;

	public void StateEnterCheck(CharState sourceCharState, CharState enteringCharState)
	{
		PlayerState sourcePC = (PlayerState)(sourceCharState);
		PlayerState enteringPC = (PlayerState)(enteringCharState);
		stateExitProcessed = false;

		// A null source is treated as coming from outside 2D.
		if (sourcePC == null || !sourcePC.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DState))
		{
			// StateExitCheck pops these two sets in the reverse order: speed set first, then lerp
			// set.
			enteringPC.lerpSets.Push(Default2DLerpSet);
			enteringPC.speedSets.Push(enteringPC.speedSets.Speed2DDefault);
			enteringPC.velocityCache.SetAxisClampingMode(VelocityCache.AxisClampingMode.Mode2D);
			enteringPC.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode2DDefault);
			enteringPC.MyRigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezePositionZ;
			enteringPC.rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
			enteringPC.rotate.SetGroundAlignEnabled(false);
			// Stopped by StateExitCheck with the same attack type when 2D is left.
			enteringPC.MyPlayerAttacker.StartAttack(mSharpHeadAtCapsuleTop);
			last2DState = null;
		}
		else if (sourcePC.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DState))
		{
			last2DState = enteringCharState;
		}
	}

	public void StateExitCheck(CharState destinationCharState, CharState exitingCharState)
	{
		PlayerState destinationPC = (PlayerState)(destinationCharState);
		PlayerState exitingPC = (PlayerState)(exitingCharState);
		stateExitProcessed = true;

		// The null check short-circuits before destinationPC is dereferenced.
		if (destinationCharState == null || !destinationPC.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DState))
		{
			exitingPC.rotate.SetGroundAlignEnabled(true);
			exitingPC.rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);
			// Clears only the Z position freeze and keeps any other constraints.
			exitingPC.MyRigidbody.constraints &= ~UnityEngine.RigidbodyConstraints.FreezePositionZ;
			exitingPC.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode3DDefault);
			exitingPC.velocityCache.SetAxisClampingMode(VelocityCache.AxisClampingMode.ModeDefault);
			exitingPC.speedSets.Pop(exitingPC.speedSets.Speed2DDefault);
			exitingPC.lerpSets.Pop(Default2DLerpSet);
			exitingPC.MyPlayerAttacker.StopAttack(mSharpHeadAtCapsuleTop);
			last2DState = null;
		}
	}

	public void StateUpdate()
	{
	}
}
