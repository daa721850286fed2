/*
 * Boss graph action that calls Stun on the boss controller and ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    public class Boss_Stun : ActionTask<BossController>
    {
        protected override void OnExecute()
        {
            base.OnExecute();
            agent.Stun();
            EndAction();
        }
    }
}
