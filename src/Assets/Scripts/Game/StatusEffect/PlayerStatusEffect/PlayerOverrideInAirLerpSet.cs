/*
 * While active, overrides one of the player's lerp sets with another, and ends itself when the
 * owner raises ExitAirEvent.
 */
using System;

public class PlayerOverrideInAirLerpSet : PlayerStatusEffect
{
	private PlayerOverrideInAirLerpSetData mStatusEffectData;

	private ObjectEventDispatcher mObjectEventDispatcher;

	public PlayerOverrideInAirLerpSet(StatusEffectData data) : base(data)
	{
	}

	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		if (!base.Activate(owner, hitInfo))
		{
			return false;
		}
		// Kept so that Deactivate removes the same override that Activate added.
		mStatusEffectData = (PlayerOverrideInAirLerpSetData)mBaseData;
		mPlayerLogic.LerpSets.AddOverride(mStatusEffectData.Original, mStatusEffectData.Override);
		mObjectEventDispatcher = owner.GetComponentWithAssert<ObjectEventDispatcher>();
		mObjectEventDispatcher.Subscribe<ExitAirEvent>(OnExitAirEvent);
		return true;
	}

	/// <summary>
	/// Cleanup runs only when the base deactivation succeeds; leaving the air deactivates through
	/// here too.
	/// </summary>
	public override bool Deactivate()
	{
		if (!base.Deactivate())
		{
			return false;
		}
		mPlayerLogic.LerpSets.RemoveOverride(mStatusEffectData.Original);
		mObjectEventDispatcher.Unsubscribe<ExitAirEvent>(OnExitAirEvent);
		return true;
	}

	private void OnExitAirEvent(ExitAirEvent eventParams)
	{
		Deactivate();
	}
}
