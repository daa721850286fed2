/*
 * Holds the graph until the charge attack reports HasFinished, checking on each update. It starts
 * nothing itself, because it has no execute step.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    public class Boss_WaitForChargeAttack : ActionTask<BossChargeAttack>
    {
        protected override string info
        {
            get
            {
                return base.info + " : " + agentInfo;
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (agent.HasFinished)
            {
                EndAction();
            }
        }
    }
}
