/*
 * Maps the player's health onto a Status: 0 is Dead, 1 is Yooka and 2 or more is YookaAndLaylee.
 * Health changes show or hide the Laylee mesh, set the audio state, and dispatch a status-changed
 * event. They also set a pending-damage flag. A following attack event with nonzero damage
 * consumes that flag. If the status is Yooka at that point, it runs a hit freeze: time is frozen
 * through the TimeMachine, the player flashes, an override animation may play, and the detached
 * Laylee flies off. Update is enabled only during the freeze and ends it when the timer expires.
 */
using System;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Health))]
[RequireComponent(typeof(PlayerAsk))]
public class PlayerLayleeHandler : MonoBehaviour, IResettable
{
    /// <summary>
    /// Each value's integer equals its health value; the MaxHealth count and the casts to int rely
    /// on this order.
    /// </summary>
    public enum Status
    {
        Dead,               // Yooka removed. Laylee? Who cares?!
        Yooka,              // Yooka with no Laylee
        YookaAndLaylee,     // Yooka with Laylee
    };

    public SkinnedMeshRenderer LayleeSkinnedMeshRenderer;
    public DetachedLaylee DetachedLaylee;
    public float HitFreezeSeconds; // Howmuch hitfreeze to apply after getting hit

    // Feedback
    public VisualEffects VisualEffects;
    public string OnCollectedVFXIdentifier;
    public SoundEffects SoundEffects;
    public AK.Wwise.Event OnCollectedEvent;

    /// <summary>
    /// Counts the hit freeze length; it is advanced with unscaled time in Update.
    /// </summary>
    private Timer mFreezeTimer = new Timer();
    private Health mHealth;
    private PlayerLogic mPlayerLogic;
    private ObjectEventDispatcher mObjectEventDispatcher;
    private PlayerMaterial mPlayerMaterial;
    private PlayerFX mPlayerFX;
    private PlayerAnimatorLayers mPlayerAnimatorLayers;
    private PlayerStatusChangedEvent mPlayerStatusChangedEvent;

    /// <summary>
    /// Set by a health change and consumed by the next attack event, so a hit reacts only when
    /// health actually changed first.
    /// </summary>
    private bool mReceivedDamage = false;
    private float mInvulnerabilityPeriod;
    private int mHitReactAnimatorSubStateIndex;
    /// <summary>
    /// Identifies the current time freeze so it can be released with ResetTime.
    /// </summary>
    private TimeMachineStateID mTimeStateID;

    private void Awake()
    {
        mHealth = this.GetComponentWithAssert<Health>();
        mPlayerLogic = this.GetComponentWithAssert<PlayerLogic>();
        mPlayerAnimatorLayers = mPlayerLogic.AnimatorLayers;
        mPlayerFX = mPlayerLogic.PlayerFX;
        // Three status names minus one gives a max health of 2.
        mHealth.MaxHealth = Enum.GetNames(typeof(Status)).Length - 1; // -1 as Dead doesn't count as health
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mPlayerMaterial = this.GetComponentWithAssert<PlayerMaterial>();

        mObjectEventDispatcher.Subscribe<HealthAlteredEvent>(OnHealthAlteredEvent);
        mObjectEventDispatcher.Subscribe<PlayerAttackedEvent>(OnPlayerAttackedEvent);
        mPlayerStatusChangedEvent = new PlayerStatusChangedEvent();

        // Disabled so Update, which only advances the freeze timer, runs just during a hit freeze.
        enabled = false;
    }

    private void Update()
    {
        // Uses unscaled delta so the countdown does not depend on the time scale.
        if (mFreezeTimer.Update(Time.unscaledDeltaTime))
        {
            EndHitFreeze();
        }
    }

    private void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<HealthAlteredEvent>(OnHealthAlteredEvent);
        mObjectEventDispatcher.Unsubscribe<PlayerAttackedEvent>(OnPlayerAttackedEvent);
    }

    public void DoReset()
    {
        // Releases any freeze still held and stops the timer, so a reset mid-freeze does not leave
        // time frozen.
        DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
        mFreezeTimer.StopTimer();
        enabled = false;
    }

    private void OnHealthAlteredEvent(HealthAlteredEvent eventParams)
    {
        // For example, NewHealth 1 gives Yooka: the mesh is hidden and the audio state is set to
        // separated. Dead changes neither.
        var newStatus = GetStatusFromHealth(eventParams.NewHealth);
        UpdateLayleeMeshForStatus(newStatus);

        switch (newStatus)
        {
            case Status.Yooka:
                AudioEngine.SetState(AK.STATES.LAYLEE_REMOVABLE.GROUP, AK.STATES.LAYLEE_REMOVABLE.STATE.LAYLEE_SEPERATED);
                break;

            case Status.YookaAndLaylee:
                AudioEngine.SetState(AK.STATES.LAYLEE_REMOVABLE.GROUP, AK.STATES.LAYLEE_REMOVABLE.STATE.LAYLEE_ONBOARD);
                break;
        }

        mReceivedDamage = true;

        mPlayerStatusChangedEvent.Status = newStatus;
        EventDispatcher<PlayerStatusChangedEvent>.Dispatch(mPlayerStatusChangedEvent);
    }

    private void OnPlayerAttackedEvent(PlayerAttackedEvent ev)
    {
        // A zero-damage attack clears any pending flag and causes no reaction.
        if (ev.AttackHitInfo.AttackData.Damage == 0)
        {
            mReceivedDamage = false;
            return;
        }

        if (!mReceivedDamage)
        {
            return;
        }

        switch (GetCurrentStatus())
        {
            case Status.Dead:
                // Nothing to do here, Yooka already dead
                break;

            case Status.Yooka:
                // Kept so EndHitFreeze can start the post-hit flash for this duration.
                mInvulnerabilityPeriod = ev.mInvulnerabilityPeriod;
                mPlayerMaterial.StartFlash(0);
                mPlayerFX.PlayGetHitFX();
                StartHitFreeze();
                // This branch runs when the health change left the player at 1, which means Laylee
                // was just lost.
                DetachedLaylee.FlyFromPlayer();
                break;

            case Status.YookaAndLaylee:
                // Nothing, Yooka health takes hit
                break;
        }

        mReceivedDamage = false; // Consume hit
    }

    /// <summary>
    /// Sets max health to 2 when Laylee is available and to 1 otherwise.
    /// </summary>
    public void SetIsLayleeAvailable(bool isAvailable)
    {
        if (isAvailable)
        {
            mHealth.SetMaxHealth((int)Status.YookaAndLaylee);
        }
        else
        {
            mHealth.SetMaxHealth((int)Status.Yooka);
        }
    }

    /// <summary>
    /// Combination of character's health and laylee state.
    /// </summary>
    public Status GetCurrentStatus()
    {
        return GetStatusFromHealth(mHealth.CurrentHealth);
    }

    public void OnLayleeCollected()
    {
        SetCurrentStatus(Status.YookaAndLaylee);
        VisualEffects.PlayOneShotEffect(OnCollectedVFXIdentifier);

        if (OnCollectedEvent.IsValid())
        {
            SoundEffects.PlaySoundEffect(OnCollectedEvent.ID, false);
        }
    }

    public void SetCurrentStatus(Status status)
    {
        UpdateLayleeMeshForStatus(status);

        // Health is set straight from the status value, and then the pending-damage flag is
        // cleared.
        mHealth.SetHealth((int)status);
        mReceivedDamage = false;

        mPlayerStatusChangedEvent.Status = status;

        EventDispatcher<PlayerStatusChangedEvent>.Dispatch(mPlayerStatusChangedEvent);
    }

    private void UpdateLayleeMeshForStatus(Status status)
    {
        switch (status)
        {
            case Status.Yooka:
                LayleeSkinnedMeshRenderer.gameObject.SetActive(false);
                break;

            case Status.YookaAndLaylee:
                LayleeSkinnedMeshRenderer.gameObject.SetActive(true);
                break;
        }
    }

    private void StartHitFreeze()
    {
        // Releases any earlier freeze before requesting a new one, so overlapping hits hold only
        // one freeze.
        DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
        mTimeStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.FreezeTime(TimeStateFlag.None);
        mFreezeTimer.TimeLimit = HitFreezeSeconds;
        mFreezeTimer.ResetAndStartTimer();

        // hit animation?
        mHitReactAnimatorSubStateIndex = GetHitReactAnimatorSubStateIndex();
        // An index of zero or less means the current state has no hit-react animation.
        if (mHitReactAnimatorSubStateIndex > 0)
        {
            mPlayerAnimatorLayers.LayerOverride.RequestSetSubStateAndWeight(
                true,
                mHitReactAnimatorSubStateIndex,
                1.0f);
        }

        enabled = true;
    }

    private void EndHitFreeze()
    {
        // Clears the override with the stored index, whether or not StartHitFreeze set it.
        mPlayerAnimatorLayers.LayerOverride.RequestSetSubStateAndWeight(
            false,
            mHitReactAnimatorSubStateIndex,
            0.0f);

        // With a positive period, the flash continues for that long; otherwise it stops as soon as
        // the freeze ends.
        if (mInvulnerabilityPeriod > 0.0f)
        {
            mPlayerMaterial.StartFlash(mInvulnerabilityPeriod);
        }
        else
        {
            mPlayerMaterial.StopFlash();
        }

        DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);

        enabled = false;
    }

    private int GetHitReactAnimatorSubStateIndex()
    {
        // Casts the current state to PlayerState, so the state logic must hold a PlayerState here.
        PlayerState refState = (PlayerState)mPlayerLogic.StateLogic.GetState();

        return refState.GetHitReactAnimatorSubStateIndex();
    }

    public void LayleeResetLayersForAnimator(Animator animator)
    {
        mPlayerAnimatorLayers.ResetLayersForAnimator(animator);
    }

    /// <summary>
    /// Any health other than 0 or 1 falls to the default case, so 2 or more gives YookaAndLaylee.
    /// </summary>
    public static Status GetStatusFromHealth(int health)
    {
        switch (health)
        {
            case 0:
                return Status.Dead;

            case 1:
                return Status.Yooka;

            default:
                return Status.YookaAndLaylee;
        }
    }
}
