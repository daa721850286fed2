/*
 * Attackable that, on its first attack response after each enable, broadcasts a global
 * ObjectDestroyedByAttackEvent naming the attacker, spawns an optional pooled effect at its pose
 * and destroys itself through the required Destroy component.
 */
using UnityEngine;

[RequireComponent(typeof(Destroy))]
public class DestroySelfAttackable : Attackable
{
    public GameObject   DestroyEffectPrefab;

    private Destroy mDestroy;
    private bool    mIsDestroyed;

    protected override void Awake()
    {
        base.Awake();

        mDestroy = GetComponent<Destroy>();
    }

    private void OnEnable()
    {
        // While paused the flag is left as it was, so an object already destroyed stays marked.
        if (Singleton<PauseController>.instance.IsPaused)
            return;
        
        mIsDestroyed = false;
    }

    protected override void OnAttackedResponse(Attack.AttackHitInfo attackHitInfo)
    {
        // Guards against repeated hits before the destroy takes effect, which would send the event
        // and spawn the effect twice.
        if (mIsDestroyed)
            return;

        EventDispatcher<ObjectDestroyedByAttackEvent>.Dispatch(new ObjectDestroyedByAttackEvent(this.gameObject, attackHitInfo.Attacker));
        DestroySelf();
    }

    private void DestroySelf()
    {
        if (DestroyEffectPrefab)
        {
            DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(DestroyEffectPrefab, transform.position, transform.rotation);
        }

        mIsDestroyed = true;
        mDestroy.DestroyObject();
    }

}
