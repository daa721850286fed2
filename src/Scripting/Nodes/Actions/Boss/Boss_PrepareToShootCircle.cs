/*
 * Gets the boss ready for the circle shot. It prepares the cane, switches the controller to
 * CircleShooting, resets the look direction to the default, and ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    public class Boss_PrepareToShootCircle : ActionTask<BossShootCircleAttack>
    {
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
            agent.EnemyController.SetState(BossController.States.CircleShooting);
            agent.EnemyController.LookAt.SetDefault();

            EndAction();
        }
    }
}
