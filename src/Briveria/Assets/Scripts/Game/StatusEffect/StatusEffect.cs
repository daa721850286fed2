/*
 * Runtime instance of a status effect, driven by its StatusEffectData. Activate binds it to an
 * owner and caches that owner's Animator and ObjectEventDispatcher. Update counts elapsed time and
 * deactivates the effect once Duration is reached. Deactivate notifies the owner's dispatcher and
 * the data, then unbinds. StatusEffects calls these every frame and drops effects that are no
 * longer active.
 */
using UnityEngine;

public class StatusEffect
{
	/// <summary>
	/// Reused for every deactivation notice instead of allocating a new event.
	/// </summary>
	private StatusEffectStateChangedEvent mStatusEffectStateChangedEvent = new StatusEffectStateChangedEvent();

	private bool mActive;

	private bool mInterrupted;

	private bool mIsPaused;

	protected float mElapsedTime;

	protected StatusEffects mOwner;

	protected Animator mAnimatorComponent;

	protected StatusEffectData mBaseData;

	protected ObjectEventDispatcher mOwnerEventDispatcher;

	public bool Interrupted
	{
		get
		{
			return mInterrupted;
		}
		set
		{
			mInterrupted = value;
		}
	}

	public bool IsPaused
	{
		get
		{
			return mIsPaused;
		}
		set
		{
			mIsPaused = value;
		}
	}

	public StatusEffect(StatusEffectData data)
	{
		mBaseData = data;
	}

	public virtual void Update()
	{
		// A duration of zero or less never expires. With Duration 2 and 0.5 s frames, the fourth
		// Update reaches 2 and deactivates the effect.
		if (mActive && mBaseData.Duration > 0.0)
		{
			mElapsedTime += Time.deltaTime;
			if (mElapsedTime >= mBaseData.Duration)
			{
				Deactivate();
			}
		}
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		// Fails if the effect is already active, so a shared instance must be Reset before reuse.
		if (!mActive && (bool)owner)
		{
			mActive = true;
			mInterrupted = false;
			mIsPaused = false;
			mElapsedTime = 0f;
			mOwner = owner;
			mAnimatorComponent = owner.GetComponent<Animator>();
			mOwnerEventDispatcher = owner.GetComponent<ObjectEventDispatcher>();
			return true;
		}
		return false;
	}

	public virtual bool Deactivate()
	{
		if (mActive)
		{
			if ((bool)mOwnerEventDispatcher)
			{
				mStatusEffectStateChangedEvent.mEffectType = mBaseData.StatusEffectType;
				mStatusEffectStateChangedEvent.mActivated = false;
				mOwnerEventDispatcher.Dispatch(mStatusEffectStateChangedEvent);
			}
			mBaseData.OnStatusEffectFinish(this);
			mActive = false;
			mOwner = null;
			mIsPaused = false;
			mOwnerEventDispatcher = null;
			return true;
		}
		return false;
	}

	public virtual void OnCollisionEnter()
	{
	}

	public bool IsActive()
	{
		return mActive;
	}

	public bool IsValid()
	{
		return mBaseData.StatusEffectType != StatusEffectType.None;
	}

	public bool Incapacitates()
	{
		return mBaseData.Incapacitate;
	}

	public StatusEffectType GetEffectType()
	{
		return mBaseData.StatusEffectType;
	}

	public float GetEffectDuration()
	{
		return mBaseData.Duration;
	}

	public void SetEffectDuration(float duration)
	{
		// Writes to the shared data object, so every effect created from it sees the new duration.
		mBaseData.Duration = duration;
	}

	public virtual StatusEffectData GetStatusEffectData()
	{
		return mBaseData;
	}

	public void Reset()
	{
		mActive = false;
		mInterrupted = false;
		mElapsedTime = 0f;
		mOwner = null;
		mOwnerEventDispatcher = null;
		mAnimatorComponent = null;
	}
}
