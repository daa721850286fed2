/*
 * Boss graph action that passes a bool to the boss controller's SetPlayerControlEnabled and ends
 * in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    public class Boss_ActivatePlayerControl : ActionTask<BossController>
    {
        public BBParameter<bool> Enabled;

        protected override string info
        {
            get
            {
                // The label shows the Enabled parameter rather than the agent, so the node reads
                // as on or off in the editor.
                return base.info + " : " + Enabled;
            }
        }

        protected override void OnExecute()
        {
            base.OnExecute();
            agent.SetPlayerControlEnabled(Enabled.value);
            EndAction();
        }
    }
}
