/*
 * Boss graph action that calls ChangeDirection on the charge attack with the ChangesDirectionAtEnd
 * flag and ends in the same frame. The editor label adds the agent's description.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    public class Boss_ChangeDirectionChargeAttack : ActionTask<BossChargeAttack>
    {
        public BBParameter<bool> ChangesDirectionAtEnd;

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
            agent.ChangeDirection(ChangesDirectionAtEnd.value);
            EndAction();
        }
    }
}
