/*
 * Component that owns and drives the active status effects of one object. ApplyStatusEffect
 * creates an effect from its data, activates it on this object and keeps it only if activation
 * succeeded. Update and FixedUpdate tick the kept effects and drop those that have become
 * inactive, while a count of incapacitating effects is adjusted on each add and removal. The
 * component disables itself when the list is empty and clears everything when returned to a pool
 * or disabled outside a game pause.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class StatusEffects : MonoBehaviour, IPoolableResponder
{
	public VisualEffects VisualEffects;

	private List<StatusEffect> mStatusEffects = new List<StatusEffect>();

	/// <summary>
	/// Must equal the number of listed effects whose Incapacitates() is true; every add or removal
	/// below adjusts it.
	/// </summary>
	private int mNumIncapacitatingEffects;

	public List<StatusEffect> ActiveStatusEffects
	{
		get
		{
			return mStatusEffects;
		}
	}

	public AkGameObj AudioObject { get; private set; }

	private void Awake()
	{
		if (!VisualEffects)
		{
			VisualEffects = GetComponentInChildren<VisualEffects>();
		}
		AudioObject = GetComponentInChildren<AkGameObj>(true);
		if (!AudioObject)
		{
			AudioObject = GetComponentInParent<AkGameObj>();
		}
		// Starts disabled so Update and FixedUpdate run only while effects exist;
		// ApplyStatusEffect re-enables it.
		base.enabled = false;
	}

	private void Update()
	{
		for (int i = 0; i < mStatusEffects.Count; i++)
		{
			StatusEffect statusEffect = mStatusEffects[i];
			// Paused effects neither advance nor get removed this frame.
			if (statusEffect.IsPaused)
			{
				continue;
			}
			statusEffect.Update();
			if (!statusEffect.IsActive())
			{
				if (statusEffect.Incapacitates())
				{
					mNumIncapacitatingEffects--;
				}
				mStatusEffects.RemoveAt(i);
				// Step back so the element shifted into index i is not skipped.
				i--;
			}
		}
		// When the list empties this disables the component, which runs OnDisable on an empty
		// list.
		base.enabled = mStatusEffects.Count > 0;
	}

	private void FixedUpdate()
	{
		for (int i = 0; i < mStatusEffects.Count; i++)
		{
			StatusEffect statusEffect = mStatusEffects[i];
			if (statusEffect.IsPaused)
			{
				continue;
			}
			statusEffect.FixedUpdate();
			if (!statusEffect.IsActive())
			{
				if (statusEffect.Incapacitates())
				{
					mNumIncapacitatingEffects--;
				}
				mStatusEffects.RemoveAt(i);
				i--;
			}
		}
		base.enabled = mStatusEffects.Count > 0;
	}

	public bool ApplyStatusEffect(StatusEffectData statusEffectData, bool overrideCurrentEffect = false)
	{
		return ApplyStatusEffect(statusEffectData, null, overrideCurrentEffect);
	}

	public bool ApplyStatusEffect(StatusEffectData statusEffectData, Attack.AttackHitInfo? hitInfo, bool overrideCurrentEffect = false)
	{
		StatusEffectType statusEffectType = statusEffectData.StatusEffectType;
		if (statusEffectType == StatusEffectType.None)
		{
			return false;
		}
		for (int i = 0; i < mStatusEffects.Count; i++)
		{
			if (IsSameTypeOfEffect(mStatusEffects[i].GetEffectType(), statusEffectType))
			{
				// Without override, an existing effect of the same type blocks the new one.
				if (!overrideCurrentEffect)
				{
					return false;
				}
				InterruptEffect(mStatusEffects[i].GetEffectType());
			}
		}
		// SFX and VFX data return one shared, reset instance here, while base data returns a new
		// one.
		StatusEffect statusEffect = statusEffectData.CreateStatusEffect();
		if (statusEffect != null && statusEffect.IsValid())
		{
			// Effects whose Activate returns false, such as the SFX, VFX and rumble ones, do their
			// work inside Activate and are not stored, yet the method still returns true.
			if (statusEffect.Activate(this, hitInfo))
			{
				mStatusEffects.Add(statusEffect);
				if (statusEffect.Incapacitates())
				{
					mNumIncapacitatingEffects++;
				}
				base.enabled = true;
			}
		}
		else
		{
			return false;
		}
		return true;
	}

	public bool ExtendStatusEffect(StatusEffectType statusEffectType, float amountToExtend)
	{
		if (statusEffectType != StatusEffectType.None)
		{
			for (int i = 0; i < mStatusEffects.Count; i++)
			{
				if (mStatusEffects[i].GetEffectType() == statusEffectType)
				{
					// Extends the first matching effect by raising the duration on its data
					// object.
					mStatusEffects[i].SetEffectDuration(mStatusEffects[i].GetEffectDuration() + amountToExtend);
					return true;
				}
			}
		}
		return false;
	}

	public void PauseEffect(StatusEffectType statusEffectType)
	{
		SetPauseStatus(statusEffectType, true);
	}

	public void UnpauseEffect(StatusEffectType statusEffectType)
	{
		SetPauseStatus(statusEffectType, false);
	}

	private void SetPauseStatus(StatusEffectType statusEffectType, bool isPauseWantEnabled)
	{
		for (int i = 0; i < mStatusEffects.Count; i++)
		{
			StatusEffect statusEffect = mStatusEffects[i];
			if (statusEffect.GetEffectType() == statusEffectType)
			{
				if (isPauseWantEnabled != statusEffect.IsPaused)
				{
					statusEffect.IsPaused = isPauseWantEnabled;
				}
				// Only the first effect of the type is changed.
				break;
			}
		}
	}

	public void InterruptEffect(StatusEffectType statusEffectType)
	{
		for (int i = 0; i < mStatusEffects.Count; i++)
		{
			StatusEffect statusEffect = mStatusEffects[i];
			if (statusEffect.GetEffectType() == statusEffectType)
			{
				if (statusEffect.Incapacitates())
				{
					mNumIncapacitatingEffects--;
				}
				statusEffect.Interrupted = true;
				// Deactivate sends the deactivation event before the effect leaves the list.
				statusEffect.Deactivate();
				mStatusEffects.RemoveAt(i);
				break;
			}
		}
	}

	private void RemoveAllStatusEffect()
	{
		int count = mStatusEffects.Count;
		for (int i = 0; i < count; i++)
		{
			// Each effect is deactivated before the clear, so owners get their events and the data
			// gets its finish callbacks.
			mStatusEffects[i].Deactivate();
		}
		mNumIncapacitatingEffects = 0;
		mStatusEffects.Clear();
		base.enabled = false;
	}

	public bool IsStatusEffectActive(StatusEffectType effectType)
	{
		for (int i = 0; i < mStatusEffects.Count; i++)
		{
			if (mStatusEffects[i].GetEffectType() == effectType)
			{
				return true;
			}
		}
		return false;
	}

	public bool GetStatusEffect(StatusEffectType effectType, out StatusEffect statusEffect)
	{
		for (int i = 0; i < mStatusEffects.Count; i++)
		{
			if (mStatusEffects[i].GetEffectType() == effectType)
			{
				statusEffect = mStatusEffects[i];
				return true;
			}
		}
		statusEffect = null;
		return false;
	}

	public bool StopStatusEffect(StatusEffectType effectType)
	{
		StatusEffect statusEffect;
		if (GetStatusEffect(effectType, out statusEffect))
		{
			// The effect stays listed until the next unpaused Update or FixedUpdate removes it and
			// lowers the incapacitation count.
			statusEffect.Deactivate();
			return true;
		}
		return false;
	}

	public bool IsOwnerIncapacitated()
	{
		return mNumIncapacitatingEffects > 0;
	}

	public void OnReturnedToPool()
	{
		RemoveAllStatusEffect();
	}

	public void OnDisable()
	{
		// During a game pause the effects are kept, so they survive the component being disabled.
		if (!Singleton<PauseController>.instance.IsPaused)
		{
			RemoveAllStatusEffect();
		}
	}

	public void OnCollisionEnter()
	{
		for (int i = 0; i < mStatusEffects.Count; i++)
		{
			mStatusEffects[i].OnCollisionEnter();
		}
	}

	private bool IsSameTypeOfEffect(StatusEffectType lhs, StatusEffectType rhs)
	{
		return lhs == rhs;
	}
}
