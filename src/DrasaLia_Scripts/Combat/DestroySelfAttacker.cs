/*
 * Attacker that destroys itself after its first successful hit: the base handling dispatches the
 * event and applies status effects, then an optional pooled effect spawns and Destroy runs,
 * deferred or immediate according to Immediate.
 */
using UnityEngine;

[RequireComponent(typeof(Destroy))]
public class DestroySelfAttacker : Attacker
{
    public GameObject   DestroyEffectPrefab;
    public bool         Immediate;

    private Destroy mDestroy;

    protected override void Awake()
    {
        base.Awake();
        
        mDestroy = GetComponent<Destroy>();
    }

    public override void OnAttackSuccessful(Attack.AttackHitInfo attackHitInfo)
    {
        // The base runs first so that listeners and status effects see the hit before the object
        // is destroyed.
        base.OnAttackSuccessful(attackHitInfo);
        DestroySelf();
    }

    private void DestroySelf()
    {
        if (DestroyEffectPrefab)
        {
            DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(DestroyEffectPrefab, transform.position, transform.rotation);
        }

        if (!Immediate)
        {
            mDestroy.DestroyObject();
        }
        else
        {
            mDestroy.DestroyObjectImmediate();
        }
    }

}
