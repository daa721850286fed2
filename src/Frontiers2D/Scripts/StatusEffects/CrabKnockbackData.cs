/*
 * Crab knockback settings whose force is purely horizontal: the crab's snapped angle to the target
 * picks the side, and Strength times HorizontalScalar sets the size.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CrabKnockback", menuName = "StatusEffects/CrabKnockback")]
public class CrabKnockbackData : PlayerKnockbackData
{
    public float HorizontalScalar = 1f;
    public float VerticalScalar = 1f;
    public Vector3 DiagonalScalar = Vector3.one;
    
    public override Vector3 GetKnockbackForce(Attack.AttackHitInfo hitInfo)
    {
        CrabController controller = hitInfo.Attacker.GetComponentWithAssert<CrabController>();
        float angle = controller.GetSnappedAngleTo(hitInfo.Attackable.transform);
        return GetSnappedForce(angle, controller);  
    }

    private Vector3 GetSnappedForce(float angle, CrabController crab)
    {
        var combined = Vector3.zero;
        // Angles above 90 push along positive x and all others along negative x; for example,
        // Strength 10, HorizontalScalar 1.5 and angle 120 give (15, 0, 0).
        int direction = (angle > 90f) ? 1 : -1;
        
        combined.x = Strength * HorizontalScalar * direction;
        combined.y = 0;

        return combined;
    }
}
