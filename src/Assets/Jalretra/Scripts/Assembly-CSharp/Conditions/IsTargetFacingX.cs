/*
 * Passes when the target's forward direction points at the agent within MaxAngleDifference
 * degrees.
 */
using UnityEngine;
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

    [Name("Is Target Facing X?")]
    [Category("Combat")]
	public class IsTargetFacingX : ConditionTask<Transform>{

		public BBParameter<GameObject> Target;
		[Range(0f, 360f)] // angle threshold checker
		public BBParameter<float> MaxAngleDifference = 0;

		protected override bool OnCheck(){
			Vector3 DistanceToTarget = Target.value.transform.position - agent.position;
			// Negating gives the direction from the target to the agent; a target at the origin
			// facing +Z with the agent at (0,0,5) scores 0 degrees.
			float AngleToTarget = Vector3.Angle ( Target.value.transform.forward, -DistanceToTarget);
			if (AngleToTarget < MaxAngleDifference.value) // Adding an Angle allowance in degrees
				return true;
      return false;		
		
		}
	}
