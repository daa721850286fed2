/*
 * Raises a shield on the attack's owner by applying ShieldData as a status effect and showing
 * EffectObject, optionally setting a "shield on" animator bool. Stopping either tears down at once
 * or, when WaitForShieldOffEvent is set and an animator exists, clears the bool and lets the
 * StoppingAttack coroutine finish once the "ShieldOff" end flag is set or the animator reaches
 * ShieldInactiveState. Starting again cancels a pending stop coroutine.
 */
using Briveria;
using System.Collections;
using UnityEngine;

public class ShieldAttack : Attack
{
    public string ShieldOnBool = "ShieldOn";
    public string ShieldInactiveState = "EmptyState";

    [Tooltip("Status effect data for the shield - this is applied on the owner of the attack")]
    public StatusEffectData ShieldData;

    [Tooltip("The object containing the visual effects for the shield. Turned on when the effect starts.")]
    public GameObject EffectObject = null;

    [Tooltip("Set this if the shield contains an animator and you want to animate in and out of the shield.")]
    public Animator ShieldAnimator = null;

    [Tooltip("If you want to use this functionality create and EndFlag event on the animation called \"ShieldOff\"")]
    public bool WaitForShieldOffEvent = false;

    private StatusEffects mStatusEffects = null;
    private AnimationEventHandler mAnimEventHandler = null;

    private Coroutine mStoppingCoroutine = null;

    protected override void Awake()
    {
        base.Awake();
        if(AttackOwner){ mStatusEffects = AttackOwner.GetComponent<StatusEffects>(); }
        
        // Disabling stops Unity callbacks, but StartAttack and StopAttack can still be called, so
        // both check mStatusEffects themselves.
        if(!AttackOwner || !mStatusEffects) { this.enabled = false; }

        if (ShieldAnimator != null && WaitForShieldOffEvent)
        {
            mAnimEventHandler = ShieldAnimator.gameObject.GetComponent<AnimationEventHandler>();
        }
    }

    public override void StartAttack()
    {
        if (mStatusEffects && !IsActive())
        {
            if (ShieldAnimator != null)
            {
                // Cancels a stop in progress so it cannot later remove the shield just raised.
                if (mStoppingCoroutine != null)
                {
                    StopCoroutine(mStoppingCoroutine);
                    mStoppingCoroutine = null;
                }

                ShieldAnimator.SetBool(ShieldOnBool, true);
            }

            base.StartAttack();
            EffectObject.SetActive(true);
            mStatusEffects.ApplyStatusEffect(ShieldData, false);
        }
    }

    public override void StopAttack()
    {
        if (mStatusEffects && IsActive())
        {
            if (ShieldAnimator != null && WaitForShieldOffEvent)
            {
                // Further stop calls while the coroutine runs do nothing more.
                if (mStoppingCoroutine == null)
                {
                    ShieldAnimator.SetBool(ShieldOnBool, false);
                    mStoppingCoroutine = StartCoroutine(StoppingAttack());
                }
            }
            else
            {
                base.StopAttack();
                EffectObject.SetActive(false);
                mStatusEffects.InterruptEffect(StatusEffectType.Shield);
            }
        }
    }

    protected override void OnTriggerEnter(Collider other)
    {
        if (!DamagesContinuously)
        {
            PerformAttack(other);
        }
    }

    IEnumerator StoppingAttack()
    {
        // Polls once per frame until either condition holds; mAnimEventHandler is looked up in
        // Awake under the same animator-and-flag condition that starts this coroutine.
        while (!mAnimEventHandler.IsEndFlagSet("ShieldOff") && !ShieldAnimator.GetCurrentAnimatorStateInfo(0).IsName(ShieldInactiveState))
        {
            yield return null;
        }

        base.StopAttack();
        EffectObject.SetActive(false);
        mStatusEffects.InterruptEffect(StatusEffectType.Shield);

        // Clearing the handle lets a later StopAttack start a new wait.
        mStoppingCoroutine = null;
    }
}
