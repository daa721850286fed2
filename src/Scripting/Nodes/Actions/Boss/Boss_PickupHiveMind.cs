/*
 * Tells the boss to pick up the hive mind and keeps running, checking HasHiveMind on each update,
 * until the boss holds it. Until then the action does not end by itself.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    public class Boss_PickupHiveMind : ActionTask<BossController>
    {
        protected override void OnExecute()
        {
            base.OnExecute();
            agent.PickupHiveMind();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (agent.HasHiveMind())
            {
                EndAction();
            }
        }
    }
}
