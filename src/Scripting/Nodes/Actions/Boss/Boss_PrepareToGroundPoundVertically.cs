/*
 * Gets the boss ready for a vertical ground pound. It resets the look direction, enters either the
 * build-up state or the direct ground pound state, sets the animator's ground pound flag, and ends
 * in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    [Name("Boss Prepare to Ground Pound Vertically")]
    public class Boss_PrepareToGroundPoundVertically : ActionTask<BossGroundPoundAttack>
    {
        public BBParameter<bool> UseBuildUp;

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
            // UseBuildUp chooses GroundPoundBuildUp over GroundPound. The animator bool below is
            // set to true in both cases, so the state choice is the only difference.
            if (UseBuildUp.value)
            {
							agent.EnemyController.SetState(BossController.States.GroundPoundBuildUp);
            }
            else
            {
							agent.EnemyController.SetState(BossController.States.GroundPound);
            }
            agent.EnemyController.Animator.SetBool(BossGroundPoundAttack.GroundPoundHash, true);

            EndAction();
        }
    }
}
