/*
 * Boss attack module whose only addition is turning the boss's LookAt toward a given direction.
 */
using UnityEngine;

public class BossAttack : EnemyAttackModule<BossController>
{
    public void SetDirection(Vector3 direction)
    {
        base.EnemyController.LookAt.SetDirection(direction);
    }
}
