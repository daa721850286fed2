/*
 * Marked obsolete as an error, so any code referencing it fails to compile. It implements a
 * charge-up: hits of a type in DurationAttacks are absorbed while contact time accumulates to
 * AttackDurationRequired. The first hit after that passes through and resets the charge.
 * OnAttackedEnd waits out the attack's cooldown, stops charging, then decays the charge at
 * AttackDurationFalloff per second. Both coroutines make no progress while paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Obsolete("AttackableObject is deprecated, please use Attackable", true)]
[RequireComponent(typeof(ObjectEventDispatcher))]
public class AttackableObject : MonoBehaviour
{
    public float AttackDurationFalloff = 1.0f;

    public List<AttackTypes> DurationAttacks;

    public float AttackDurationRequired;
    private ObjectEventDispatcher mObjectEventDispatcher;

    private Collider mCollider;

    private bool mBeingAttacked;

    private float mAttackDuration;

	private float mDurationAttackTimer;

    private Coroutine mNotBeingAttackedCoroutine;

    private AttackedEvent mAttackedEvent = new AttackedEvent();

    public virtual void Awake()
    {
        mObjectEventDispatcher = GetComponentInParent<ObjectEventDispatcher>();
        mCollider = GetComponent<Collider>();
    }

    public float GetAttackPercentage()
    {
        if (mAttackDuration <= 0)
        {
            return 0;
        }

        // With 2 seconds required and 1.5 accumulated, this returns 0.75.
        return mAttackDuration / AttackDurationRequired;
    }

    /// <summary>
    /// Adds frame time while mBeingAttacked holds, clamped to AttackDurationRequired.
    /// </summary>
    private IEnumerator UpdateBeingAttacked()
    {
        var pauseController = Singleton<PauseController>.instance;

        while (mBeingAttacked)
        {
            if(!pauseController.IsPaused)
            {
                mAttackDuration = Mathf.Clamp(mAttackDuration + Time.deltaTime, 0, AttackDurationRequired);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Counts mDurationAttackTimer down first, then ends charging and lowers the charge until it
    /// reaches 0 or the falloff is not positive.
    /// </summary>
    private IEnumerator UpdateNotBeingAttacked()
    {
        var pauseController = Singleton<PauseController>.instance;

        while (mDurationAttackTimer > 0)
        {
            if(!pauseController.IsPaused)
            {
                mDurationAttackTimer -= Time.deltaTime;
            }

            yield return null;
        }

        mBeingAttacked = false;

        while (AttackDurationFalloff > 0 && mAttackDuration > 0)
        {
            if(!pauseController.IsPaused)
            {
                mAttackDuration -= AttackDurationFalloff * Time.deltaTime;
                mAttackDuration = Mathf.Clamp(mAttackDuration, 0, AttackDurationRequired);
            }

            yield return null;
        }
    }

	public void OnAttacked(Attack.AttackHitInfo attackHitInfo)
	{

        // With 2 seconds required, the first hit starts charging and returns. Further hits return
        // until the charge reaches 2; the next hit resets it to 0 and is dispatched.
        if (AttackDurationRequired >= 0 && DurationAttacks.Contains(attackHitInfo.AttackType))
        {
            if (mAttackDuration < AttackDurationRequired)
            {
                if (!mBeingAttacked)
                {
                    mBeingAttacked = true;
                    StartCoroutine(UpdateBeingAttacked());
                }
                return;
            }
            else
            {
                mAttackDuration = 0;
            }
        }

        mAttackedEvent.AttackHitInfo = attackHitInfo;
        mObjectEventDispatcher.Dispatch(mAttackedEvent);
        OnAttackedResponse(attackHitInfo.AttackType);
    }

    public void OnAttackedEnd(Attack.AttackHitInfo attackHitInfo)
    {
        // The attack's own cooldown is the wait before charging stops.
        mDurationAttackTimer = attackHitInfo.Attack.AttackCooldown;

        if (mNotBeingAttackedCoroutine != null)
        {
            StopCoroutine(mNotBeingAttackedCoroutine);
        }

        // Unity cannot start a coroutine on an inactive GameObject.
        if (gameObject.activeInHierarchy)
        {
            mNotBeingAttackedCoroutine = StartCoroutine(UpdateNotBeingAttacked());
        }
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public Collider GetCollider()
    {
        return mCollider;
    }

    protected virtual void OnAttackedResponse(AttackTypes attackType)
    {

    }

    public void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }
        // Ends the UpdateBeingAttacked loop; skipped while paused so the charge survives the
        // pause.
        mBeingAttacked = false;
    }
}
