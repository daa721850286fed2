/*
 * Gets the sniper shot ready. It enters SniperShooting, resets the look direction, prepares the
 * cane, and then either ends at once or runs a charge countdown shown on the indicator. The
 * indicator is hidden when the node stops.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    public class Boss_PrepareToShootSniper : ActionTask<BossSniperShootAttack>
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

				agent.EnemyController.SetState(BossController.States.SniperShooting);
				 
				agent.EnemyController.LookAt.SetDefault();
				agent.PrepareCane();
				// A charge time of exactly 0 ends the node without showing the indicator.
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

			protected override void OnStop()
			{
				base.OnStop();
				agent.Indicator.gameObject.SetActive(false);
			}
    }
}
