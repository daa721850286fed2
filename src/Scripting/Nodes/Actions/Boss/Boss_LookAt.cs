/*
 * Boss graph action that hands a direction vector to the boss controller's LookAt and ends in the
 * same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    [Name("Boss : Look At")]
    public class Boss_LookAt : ActionTask<BossController>
    {
        public BBParameter<Vector3> Direction;

        protected override string info
        {
            get
            {
                // Built by hand, skipping base.info and the agent, so the label always starts with
                // the node's title and shows the Direction parameter.
                return $"Boss : Look At : {Direction}";
            }
        }
        protected override void OnExecute()
        {
            base.OnExecute();
            agent.LookAt.SetDirection(Direction.value);
            EndAction();
        }
    }
}
