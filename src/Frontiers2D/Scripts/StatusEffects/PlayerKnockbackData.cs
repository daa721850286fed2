/*
 * Player knockback settings that build a PlayerKnockback effect when the asset loads and aim the
 * force along the line between the hit object and the attack collider.
 */
using UnityEngine;

/// <summary>
/// Controls player-specific knockback effect stats.
/// </summary>
[CreateAssetMenu(fileName = "PlayerKnockback", menuName = "StatusEffects/PlayerKnockback")]
[System.Serializable]
public class PlayerKnockbackData : KnockbackData
{
    public bool DoFlash;
    public bool EnterKnockbackState = true;

    public AnimationCurve PushForceOverDuration;

    private void OnEnable()
    {
        DefaultStatusEffect = new PlayerKnockback(this);
    }

    public override Vector3 GetKnockbackForce(Attack.AttackHitInfo hitInfo)
    {
        Vector3 result;
        // A player is pushed away from the collider and any other target is pulled toward it; for
        // example, player at (0,0,0), collider at (0,0,2) and Strength 10 give (0,0,-10).
        if (hitInfo.Attackable.Type == EAttackables.Player)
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
