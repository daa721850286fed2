/*
 * On each enable, unless the game is paused, stops the configured attack type at once and restarts
 * it after Delay through Unity's Invoke.
 */
using UnityEngine;

public class DelayAttackActivation : MonoBehaviour
{
    public float        Delay;
    public AttackTypes  Type;

    private Attacker    mAttacker;

    private void Awake()
    {
        mAttacker = this.GetComponentWithAssert<Attacker>();
    }

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        mAttacker.StopAttack(Type);
        this.Invoke(nameof(ReenableAttack), Delay);
    }

    private void ReenableAttack()
    {
        mAttacker.StartAttack(Type);
    }
}
