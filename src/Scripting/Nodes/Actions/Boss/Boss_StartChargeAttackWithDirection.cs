/*
 * Starts the boss charge attack along the x axis with animation and rotation speed multipliers and
 * a flag for changing direction at the end. It ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    [Name("Boss : Start Charge Attack With Direction")]
    public class Boss_StartChargeAttackWithDirection : ActionTask<BossChargeAttack>
    {
			public BBParameter<float> Direction;
			public BBParameter<bool> ChangesDirectionAtEnd;
			public BBParameter<float> AnimSpeedMultiplier = 1.0f;
			public BBParameter<float> RotationSpeedMultiplier = 1.0f;

			protected override string info
			{
					get
					{
						return base.info + " : " + agentInfo + " to " + Direction;
					}
			}
			
			protected override void OnExecute()
			{
				base.OnExecute();
				// Direction scales Vector3.right, so -1 gives left, 2 gives (2, 0, 0) and 0 gives
				// a zero vector.
				agent.StartAttack(Vector3.right * Direction.value, AnimSpeedMultiplier.value, RotationSpeedMultiplier.value, ChangesDirectionAtEnd.value);
				EndAction();
			}
    }
}
