/*
 * Gets the cane shot ready. It prepares the cane, enters CaneShooting and faces the boss along x
 * toward local x zero. Then it either ends at once or counts down a charge time that the indicator
 * also shows. OnStop hides the indicator however the action ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    [Name("Boss Prepare to Shoot From Cane")]
    public class Boss_PrepareToShootFromCane : ActionTask<BossCaneShootAttack>
    {
			public BBParameter<float> chargeTime = 1.0f;
			
			private float mCurrentDelay;
			
			protected override string info
			{
					get
					{
						return base.info + " : " + agentInfo;
					}
			}

			protected override void OnExecute()
			{
				base.OnExecute();

				agent.PrepareCane();
				agent.EnemyController.SetState(BossController.States.CaneShooting);
				agent.EnemyController.LookAt.SetDirection(GetDirection());
				// A charge time of exactly 0 skips both the indicator and the countdown.
				if (chargeTime.value == 0)
				{
						EndAction();
				}
				else
				{
						agent.Indicator.StartCharge(chargeTime.value);
						mCurrentDelay = chargeTime.value;
				}
			}

			protected override void OnUpdate()
			{
				base.OnUpdate();
				if (MoveMath.CountdownToZero(ref mCurrentDelay))
				{
						EndAction();
				}
			}

			private Vector3 GetDirection()
			{
					// x = 4 gives Sign(-4) = -1, so the boss faces left. x = 0 gives Sign(0) = 1
					// in Unity, so it faces right.
					return Vector3.right * Mathf.Sign(-agent.EnemyController.EnemyMain.transform.localPosition.x);
			}

			/// <summary>
			/// Runs on completion and on interruption, so the indicator never stays visible after
			/// the node.
			/// </summary>
			protected override void OnStop()
			{
				base.OnStop();
				agent.Indicator.gameObject.SetActive(false);
			}
    }
}
