/*
 * Captures a body that enters its trigger and holds it at the cannon until it is fired out along
 * the cannon's snapped facing. The body must have a RigidbodyMover, be a non-trigger collider and
 * not be dead. SetUser enables the component and ClearUser disables it, so FixedUpdate runs while
 * a user is held. Each step it pins the user to the cannon and carries it along with the parent
 * RigidbodyMover. In Auto mode a FireDelaySeconds timer triggers the shot; in Manual mode
 * something else calls FireUser. Firing notifies the user's dispatcher with the exit direction and
 * the cannon's dispatcher with the exit rotation.
 */
using System;
using UnityEngine;

public class GrappleCannon : MonoBehaviour, IResettable
{
    public enum FireTypeEnum
    {
        Auto,
        Manual
    }

    /// <summary>
    /// Animator parameter hash computed once for all cannons.
    /// </summary>
    private static readonly int sAnimatorIsAutoFire = Animator.StringToHash("IsAutoFire");

    public ObjectEventDispatcher ObjectEventDispatcher;

    public RigidbodyMover RigidbodyMover;

    public Animator Animator;

    public Renderer[] Renderers;

    public FireTypeEnum FireType;

    public float FireSpeed = 50f;

    public float FireDistance = 5f;

    public float FireDelaySeconds = 0.5f;

    public float FireAngleIncrementDegrees = 45f;

    public bool VisibleWhenNotInUse = true;

    public VisualEffectsEntryReference OnVisibleVFX;

    public VisualEffectsEntryReference OnHiddenVFX;

    /// <summary>
    /// Recreated in Awake with FireDelaySeconds as its limit. It is restarted whenever an auto-fire
    /// cannon takes a user.
    /// </summary>
    private Timer mDelayTimer = new Timer();

    /// <summary>
    /// Event objects are created once in Awake and reused for every enter and exit.
    /// </summary>
    private EnterGrappleCannonEvent mEnterGrappleCannonEvent;

    private ExitGrappleCannonEvent mExitGrappleCannonEvent;

    private UserExitGrappleCannonEvent mUserExitGrappleCannonEvent;

    /// <summary>
    /// Current occupant, or null. FixedUpdate and AlignUser dereference it without a null check.
    /// </summary>
    private RigidbodyMover mUser;

    /// <summary>
    /// Stored so that SetUser and ClearUser subscribe and unsubscribe the same delegate on the
    /// user's OnDisableNotifier.
    /// </summary>
    private Action<OnDisableNotifier> mOnDisableNotifierCallback;

    /// <summary>
    /// World rotation at Awake, used as the anchor for snapping the fire angle.
    /// </summary>
    private Vector3 mStartRotation;

    /// <summary>
    /// Fire request that the next FixedUpdate acts on, so the shot happens inside the physics step.
    /// </summary>
    private bool mShouldFire;

    private void Awake()
    {
        if (!(bool)ObjectEventDispatcher)
        {
            ObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        }
        if (!(bool)RigidbodyMover)
        {
            RigidbodyMover = GetComponentInParent<RigidbodyMover>();
        }
        mDelayTimer = new Timer
        {
            TimeLimit = FireDelaySeconds
        };
        mEnterGrappleCannonEvent = new EnterGrappleCannonEvent
        {
            GrappleCannon = this
        };
        mExitGrappleCannonEvent = new ExitGrappleCannonEvent
        {
            GrappleCannon = this
        };
        mUserExitGrappleCannonEvent = new UserExitGrappleCannonEvent();
        mOnDisableNotifierCallback = OnUserDisabled;
        mStartRotation = base.transform.eulerAngles;
        // Clears any user and disables the component, leaving the cannon idle until something
        // enters.
        DoReset();
    }

    private void OnEnable()
    {
        // Skipped while paused; DoReset also sets this parameter whenever the animator's object is
        // active.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }
        Animator.SetBool(sAnimatorIsAutoFire, FireType == FireTypeEnum.Auto);
    }

    private void FixedUpdate()
    {
        // Pins the user to the cannon first; then adds the parent platform's displacement for this
        // step so the user follows a moving platform.
        AlignUser();
        if ((bool)RigidbodyMover)
        {
            mUser.AddToPosition(RigidbodyMover.DisplacementThisFrame);
        }
        switch (FireType)
        {
            case FireTypeEnum.Auto:
                // The timer is started in SetUser, so the countdown begins when the user arrives.
                if (mDelayTimer.Update())
                {
                    FireUser();
                }
                break;
            case FireTypeEnum.Manual:
                break;
        }
        // Checked after the auto-fire branch, so an expired timer fires in the same step.
        if (mShouldFire)
        {
            DoFireUser();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Unity sends trigger messages to disabled MonoBehaviours, which is how an idle, disabled
        // cannon picks up a user. A cannon that already holds a user ignores new arrivals.
        if (other.isTrigger || (bool)mUser)
        {
            return;
        }
        Health component = other.GetComponent<Health>();
        // Bodies whose Health reports dead are not captured; bodies without Health are.
        if ((bool)component && component.IsDead())
        {
            return;
        }
        RigidbodyMover component2 = other.GetComponent<RigidbodyMover>();
        if ((bool)component2)
        {
            SetUser(component2, playVisibleChangedVFX: true);
        }
    }

    public void DoReset()
    {
        // Resets play no show/hide VFX.
        ClearUser(playVisibleChangedVFX: false);
        // Only set while the animator's object is active in the hierarchy; otherwise OnEnable
        // applies it later.
        if (Animator.gameObject.activeInHierarchy)
        {
            Animator.SetBool(sAnimatorIsAutoFire, FireType == FireTypeEnum.Auto);
        }
    }

    public void FireUser()
    {
        // Only raises the flag. Without a user, DoFireUser does nothing, and SetUser clears the
        // flag before the next capture.
        mShouldFire = true;
    }

    private void DoFireUser()
    {
        if ((bool)mUser)
        {
            Quaternion fireRotation = GetFireRotation();
            ObjectEventDispatcher component = mUser.GetComponent<ObjectEventDispatcher>();
            if ((bool)component)
            {
                // The exit direction is the snapped rotation applied to forward, and is sent only
                // if the user has its own dispatcher.
                mExitGrappleCannonEvent.ExitDirection = fireRotation * Vector3.forward;
                component.Dispatch(mExitGrappleCannonEvent);
            }
            mUserExitGrappleCannonEvent.ExitRotation = fireRotation;
            ObjectEventDispatcher.Dispatch(mUserExitGrappleCannonEvent);
            // The user is released after both dispatches, so handlers still see this cannon
            // occupied.
            ClearUser(playVisibleChangedVFX: true);
        }
    }

    private void SetUser(RigidbodyMover rigidbodyMover, bool playVisibleChangedVFX)
    {
        mUser = rigidbodyMover;
        // The user must carry an OnDisableNotifier. If the user is disabled while inside,
        // OnUserDisabled releases it.
        OnDisableNotifier componentWithAssert = mUser.GetComponentWithAssert<OnDisableNotifier>();
        componentWithAssert.Subscribe(mOnDisableNotifierCallback);
        ObjectEventDispatcher component = mUser.GetComponent<ObjectEventDispatcher>();
        if ((bool)component)
        {
            component.Dispatch(mEnterGrappleCannonEvent);
        }
        // The user's own dispatcher is notified before the cannon's listeners.
        ObjectEventDispatcher.Dispatch<UserEnterGrappleCannonEvent>();
        if (FireType == FireTypeEnum.Auto)
        {
            mDelayTimer.ResetAndStartTimer();
        }
        base.enabled = true;
        // Only cannons that hide when idle show their renderers here, with optional VFX.
        if (!VisibleWhenNotInUse)
        {
            ToggleRenderers(enable: true);
            if (playVisibleChangedVFX)
            {
                OnVisibleVFX.VisualEffects.PlayOneShotEffect(OnVisibleVFX.Identifier);
            }
        }
        // Discards any FireUser call made before this capture, so the new user is not fired at
        // once.
        mShouldFire = false;
    }

    private void AlignUser()
    {
        // Moves the user by the gap between its rigidbody and the cannon, so it sits at the
        // cannon's position.
        mUser.AddToPosition(base.transform.position - mUser.Rigidbody.position);
    }

    private void ToggleRenderers(bool enable)
    {
        for (int i = 0; i < Renderers.Length; i++)
        {
            Renderers[i].enabled = enable;
        }
    }

    private void ClearUser(bool playVisibleChangedVFX)
    {
        if ((bool)mUser)
        {
            OnDisableNotifier componentWithAssert = mUser.GetComponentWithAssert<OnDisableNotifier>();
            componentWithAssert.Unsubscribe(mOnDisableNotifierCallback);
            mUser = null;
        }
        // Disabling stops FixedUpdate, so nothing touches the now-null mUser.
        base.enabled = false;
        if (!VisibleWhenNotInUse)
        {
            ToggleRenderers(enable: false);
            if (playVisibleChangedVFX)
            {
                OnHiddenVFX.VisualEffects.PlayOneShotEffect(OnHiddenVFX.Identifier);
            }
        }
    }

    private Quaternion GetFireRotation()
    {
        Vector3 eulerAngles = base.transform.eulerAngles;
        // The current angles go to RoundToNearestMultiple with FireAngleIncrementDegrees and the
        // Awake rotation; the result is both the exit direction and the reported exit rotation.
        eulerAngles = eulerAngles.RoundToNearestMultiple(FireAngleIncrementDegrees, mStartRotation);
        return Quaternion.Euler(eulerAngles);
    }

    private void OnUserDisabled(OnDisableNotifier onDisableNotifier)
    {
        // A disabled user is released with the hide VFX, so the cannon does not keep moving a body
        // that is switched off.
        if ((bool)mUser)
        {
            ClearUser(playVisibleChangedVFX: true);
        }
    }
}
