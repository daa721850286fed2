/*
 * Gets the boss ready for a distributed shot. It resets the controller's look direction to the
 * default, switches the controller to the ShootUp state and ends in the same frame. The controller
 * is reached through the attack component's EnemyController.
 */
using DG.Tweening;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
        public class Boss_PrepareToDistributedShoot : ActionTask<BossBezierDistributedShootAttack>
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
                agent.EnemyController.LookAt.SetDefault();
                agent.EnemyController.SetState(BossController.States.ShootUp);

                EndAction();
            }
        }
}
