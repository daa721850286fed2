/*
 * Starts the boss shoot attack in a direction from the blackboard and ends in the same frame. The
 * label shows the agent's GameObject name.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    [Name("Boss : Start Shoot Attack With Direction")]
    public class Boss_StartShootAttackWithDirection : ActionTask<BossShootAttack>
    {
        public BBParameter<Vector3> directionValue = new BBParameter<Vector3>();

        protected override string info
        {
            get
            {
                // The Unity bool test on agent keeps the label working in the editor when no agent
                // is assigned.
                return base.info + " : " + (agent ? agent.name : string.Empty);
            }
        }

        protected override void OnExecute()
        {
            base.OnExecute();
            agent.StartAttackWithDirection(directionValue.value);
            EndAction();
        }
    }
}
