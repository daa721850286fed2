/*
 * Slides the boss's ground pound path sideways so that it lines up with a target position,
 * refreshes the path, and ends in the same frame. The label shows the target only when that
 * parameter is set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    [Name("Boss Prepare Path to Ground Pound Vertically")]
    public class Boss_PreparePathToGroundPoundVertically : ActionTask<BossPathAttack>
    {
        public BBParameter<Vector3> TargetPosition;

        protected override string info
        {
            get
            {
                return base.info + " : " + agentInfo + (TargetPosition.isNone ? string.Empty : " at " + TargetPosition);
            }
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            MovementPath path = agent.Params.Path;
            Vector3 position = path.transform.position;
            // Only x comes from the target: a path at (3, 10, 0) with a target at (-2, 0, 5) ends
            // up at (-2, 10, 0).
            position.x = TargetPosition.value.x;
            path.transform.position = position;
            path.UpdatePath();
            EndAction();
        }
    }
}
