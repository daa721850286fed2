/*
 * Marks the scheduler's current attack sequence as interruptable or not, and ends in the same
 * frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    public class Boss_SetSequenceInterruptable : ActionTask<BossAttackScheduler>
    {
        public BBParameter<bool> Interruptable;
        protected override void OnExecute()
        {
            base.OnExecute();
            // With no current sequence the flag is dropped and the node still ends normally.
            if (agent.CurrentSequence != null)
            {
                agent.CurrentSequence.SetInterruptable(Interruptable.value);
            }
            EndAction();
        }
    }
}
