/*
 * A single-use throwable that, when its attack succeeds against an attackable of type Boss, plays
 * BossHitFX from the pool at the struck collider and destroys itself; hits on other types are
 * ignored here.
 */
using UnityEngine;

public class HiveMindThrowablePickup : SingleUseThrowablePickup
{
    public GameObject BossHitFX;

    protected override void Awake()
    {
        base.Awake();
        ObjectEventDispatcher.Subscribe<AttackSuccessfulEvent>(OnAttackSuccessful);
    }

    protected override void OnDestroy()
    {
        ObjectEventDispatcher.Unsubscribe<AttackSuccessfulEvent>(OnAttackSuccessful);
        base.OnDestroy();
    }

    private void OnAttackSuccessful(AttackSuccessfulEvent obj)
    {
        if (obj.AttackHitInfo.Attackable.Type == EAttackables.Boss)
        {
            DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(BossHitFX, null, obj.AttackHitInfo.AttackableCollider.transform.position);
            Destroy();
        }
    }
}
