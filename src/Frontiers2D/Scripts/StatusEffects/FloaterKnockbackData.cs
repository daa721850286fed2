using UnityEngine;

[CreateAssetMenu(fileName = "FloaterKnockback", menuName = "StatusEffects/FloaterKnockback")]
public class FloaterKnockbackData : PlayerKnockbackData
{
    // how much force should be applied at each distance from the floater (0-1) 
    // 0 is the middle of floater
    // 1 is at the very edge of the floater range
    // it'll clamp itself, so it's possible to extend past 1
    public AnimationCurve PushForceOverDistance;                        

    /// <summary>
    /// Each activation takes its own pooled instance instead of a shared default, so several
    /// floater knockbacks can run at once. Finished ones are returned here.
    /// </summary>
    private ObjectPool<PlayerKnockback> mKnockbackPool = new ObjectPool<PlayerKnockback>(5);

    public override StatusEffect CreateStatusEffect()
    {
        PlayerKnockback poolObj = mKnockbackPool.GetFromPool();
        poolObj.Reset(this);

        return poolObj;
    }

    public override void OnStatusEffectFinish(StatusEffect effect)
    {
        mKnockbackPool.ReturnToPool((PlayerKnockback)effect, true);
    }

    public override Vector3 GetKnockbackForce(Attack.AttackHitInfo hitInfo)
    {
        // The attack collider must be a SphereCollider, because its radius normalises the
        // distance.
        SphereCollider floaterCollider = (SphereCollider)hitInfo.Attack.AttackCollider;
        PlayerLogic player = hitInfo.Attackable.GetComponentWithAssert<PlayerLogic>();
        
        // use this to determine direction and magnitude of knockback
        // to determine the radius scalar
        Vector3 knockbackVec = player.transform.position - hitInfo.Attack.transform.position;
                
        float realDist = knockbackVec.magnitude;
        // For example, 1.5 units from the centre with radius 3 gives 0.5, which is then looked up
        // on PushForceOverDistance.
        float distFromCenter = realDist / floaterCollider.radius;
        float radiusScalar = PushForceOverDistance.Evaluate(distFromCenter);

        Vector3 direction = knockbackVec / realDist;
        return direction * Strength * radiusScalar;
    }
}
