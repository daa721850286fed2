/*
 * Starts the boss shoot attack aimed along x toward the local x origin, and ends in the same frame
 * without waiting for the attack.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Boss")]
    [Name("Boss : Start Shoot Attack To Center")]
    public class Boss_StartShootAttackToCenter : ActionTask<BossShootAttack>
    {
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
            agent.StartAttackWithDirection(GetDirection());
            EndAction();
        }

        private Vector3 GetDirection()
        {
            // A local x of -3 gives Sign(3) = 1, so the shot goes right. A local x of exactly 0
            // also gives right.
            return Vector3.right * Mathf.Sign(-agent.EnemyController.EnemyMain.transform.localPosition.x);
        }
    }
}
