/*
 * Enemy knockback settings that create their EnemyKnockback effect when the asset loads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyKnockback", menuName = "StatusEffects/EnemyKnockback")]
[System.Serializable]
public class EnemyKnockbackData : KnockbackData
{
    private void OnEnable() 
    {
        DefaultStatusEffect = new EnemyKnockback(this);
    }

    /// <summary>
    /// A target with an EnemyController is pushed away from the attack collider, and any other
    /// target is pulled toward it; the direction is then scaled to Strength.
    /// </summary>
    public override Vector3 GetKnockbackForce(Attack.AttackHitInfo hitInfo)
    {
        Vector3 result;
        EnemyController controller = hitInfo.Attackable.GetComponent<EnemyController>();
        
        if (controller != null)
        {
            result = hitInfo.Attackable.transform.position - hitInfo.Attack.AttackCollider.transform.position;
        }
        else
        {
            result = hitInfo.Attack.AttackCollider.transform.position - hitInfo.Attackable.transform.position;
        }
        
        return result.normalized * Strength;
    }
}
