/*
 * Player version of Attackable that adds a recovery window after being hit. During the window,
 * incoming attacks are stored by attack instance ID instead of handled, unless AttackDataManager
 * says the attack type ignores the window. When the window closes, the stored attacks are replayed
 * through OnAttacked. Update advances the window timer and closes it after the current duration
 * unless it was forced open. OnAttackedResponse opens the window for damaging or
 * invulnerability-granting hits and dispatches a PlayerAttackedEvent carrying the window length.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerAttackable : Attackable
{
	public PlayerLogic PlayerLogic;

	public DevBool DevIsInvulnerable;

	public DevBool IsLoggingSetRecoveryWindowDurations;

	public DevBool IsLoggingSetRecoveryWindowModeExtended;

	public DevBool IsLoggingUpdate;

	private bool mRecoveryWindowIsActive;

	private float mRecoveryWindowElapsed;

	private bool mForcedRecoveryWindow;

	public float RecoveryWindowModeDefaultDuration = 1.5f;

	public float RecoveryWindowModeExtendedDuration = 2f;

	private bool mRecoveryWindowModeIsExtendedActive;

	/// <summary>
	/// Keyed by AttackInstanceID, so a repeat hit from the same attack replaces its earlier entry
	/// rather than adding a second one.
	/// </summary>
	private Dictionary<int, Attack.AttackHitInfo> mAttacksWhileRecovering = new Dictionary<int, Attack.AttackHitInfo>();

	private PlayerAttackedEvent mPlayerAttackedEvent = new PlayerAttackedEvent();

	public bool RecoveryWindowIsActive => mRecoveryWindowIsActive;

	private void OnEnable()
	{
		// The forced-window flag survives re-enabling only while the game is paused.
		if (!Singleton<PauseController>.instance.IsPaused)
		{
			mForcedRecoveryWindow = false;
		}
	}

	public void SetRecoveryWindowDurations(float newDefaultDuration, float newExtendedDuration)
	{
		if ((bool)IsLoggingSetRecoveryWindowDurations)
		{
		}
		RecoveryWindowModeDefaultDuration = newDefaultDuration;
		RecoveryWindowModeExtendedDuration = newExtendedDuration;
	}

	public void SetRecoveryWindowModeExtended(bool isWantingModeExtended)
	{
		if ((bool)IsLoggingSetRecoveryWindowDurations)
		{
		}
		mRecoveryWindowModeIsExtendedActive = isWantingModeExtended;
	}

	public float GetRecoveryWindowDurationCurrent()
	{
		return mRecoveryWindowModeIsExtendedActive ? RecoveryWindowModeExtendedDuration : RecoveryWindowModeDefaultDuration;
	}

	private void EndAnyAttacksWhileRecoveringWhereColliderIsDisabled()
	{
		// Stored attacks whose attackable collider has been disabled are ended now rather than
		// replayed later.
		for (int i = 0; i < mAttacksWhileRecovering.Count; i++)
		{
			Attack.AttackHitInfo value = mAttacksWhileRecovering.ElementAt(i).Value;
			if (!value.AttackableCollider.GetCollider().enabled)
			{
				OnAttackedEnd(value);
			}
		}
	}

	public void Update()
	{
		if (mRecoveryWindowIsActive)
		{
			if ((bool)IsLoggingUpdate)
			{
			}
			EndAnyAttacksWhileRecoveringWhereColliderIsDisabled();
			mRecoveryWindowElapsed += Time.deltaTime;
			// Example: with defaults of 1.5 and 2, the window closes once 1.5 s have elapsed, or 2
			// s if extended mode is on. A forced window never closes here.
			if (mRecoveryWindowElapsed >= GetRecoveryWindowDurationCurrent() && !mForcedRecoveryWindow)
			{
				SetRecoveryWindowActive(false);
			}
		}
	}

	private bool IsResistantToAttack(AttackTypes attackType)
	{
		// The attack type is not consulted; resistance depends only on whether the current player
		// state has any flag of this mask set.
		if (((PlayerState)PlayerLogic.StateLogic.GetState()).IsMaskFlagAnySet((StateFlagMask.Flags)81920))
		{
			return true;
		}
		return false;
	}

	public override void OnAttacked(Attack.AttackHitInfo attackHitInfo)
	{
		bool isResistant = IsResistantToAttack(attackHitInfo.AttackType);
		if (mIsInvulnerable || (bool)DevIsInvulnerable || isResistant)
		{
			return;
		}
		// Invulnerability and resistance are checked first, so only attacks that would otherwise
		// land get stored.
		if (mRecoveryWindowIsActive && !DestroyableMonoBehaviourSingleton<AttackDataManager>.instance.IgnoreRecoveryWindowForAttack(attackHitInfo.AttackType))
		{
			mAttacksWhileRecovering[attackHitInfo.AttackInstanceID] = attackHitInfo;
		}
		else
		{
			base.OnAttacked(attackHitInfo);
		}
	}

	public override void OnAttackedEnd(Attack.AttackHitInfo attackHitInfo)
	{
		mAttacksWhileRecovering.Remove(attackHitInfo.AttackInstanceID);
		base.OnAttackedEnd(attackHitInfo);
	}

	private void SetRecoveryWindowActive(bool active)
	{
		mRecoveryWindowIsActive = active;
		// The timer restarts on both opening and closing, so reopening an active window counts its
		// full duration again.
		mRecoveryWindowElapsed = 0f;
		if (!mRecoveryWindowIsActive)
		{
			// The active flag is cleared before the replay, so each stored hit goes through
			// OnAttacked to the base handler instead of being stored again.
			for (int i = 0; i < mAttacksWhileRecovering.Count; i++)
			{
				OnAttacked(mAttacksWhileRecovering.ElementAt(i).Value);
			}
		}
	}

	public void ForceRecoveryWindow(bool active)
	{
		mForcedRecoveryWindow = active;
		// Forcing true holds the window open regardless of elapsed time. Forcing false closes it
		// immediately and replays stored attacks.
		SetRecoveryWindowActive(active);
	}

	protected override void OnAttackedResponse(Attack.AttackHitInfo attackHitInfo)
	{
		base.OnAttackedResponse(attackHitInfo);
		bool hasInvulnerability = false;
		int i = 0;
		while (i < attackHitInfo.AttackData.AttackedStatusEffectsData.Count)
		{
			AttackDataManager.AttackData attackData = attackHitInfo.AttackData;
			if (attackData.AttackedStatusEffectsData[i].HasInvunerability)
			{
				hasInvulnerability = true;
				break;
			}
			i++;
		}
		// A zero-damage hit with no invulnerability effect leaves the window closed, but the event
		// below is still dispatched.
		if (attackHitInfo.AttackData.Damage > 0 || hasInvulnerability)
		{
			SetRecoveryWindowActive(true);
		}
		mPlayerAttackedEvent.AttackHitInfo = attackHitInfo;
		// The duration is read after the window may have opened, so it reflects the current
		// extended or default mode.
		mPlayerAttackedEvent.mInvulnerabilityPeriod = GetRecoveryWindowDurationCurrent();
		mEventDispatcher.Dispatch(mPlayerAttackedEvent);
	}
}
