/*
 * Owns the player's abilities, keyed by PlayerAbilityID asset. Each added ability is a runtime
 * copy of its asset, initialised with this component and announced through the
 * ObjectEventDispatcher. Activation is tracked separately in a list. Awake needs an
 * ObjectEventDispatcher and adds DefaultAbilities in array order. OnDestroy removes every ability,
 * deactivating active ones first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[DisallowMultipleComponent]
public class PlayerAbilities : MonoBehaviour
{
	public ModelHookLookup ModelHookLookup;

	public Transform DefaultAttackParent;
	public DefaultAbility[] DefaultAbilities;

	private ObjectEventDispatcher mObjectEventDispatcher;

	private Dictionary<PlayerAbilityID, PlayerAbility> mAbilities = new Dictionary<PlayerAbilityID, PlayerAbility>();
	/// <summary>
	/// ActivateAbility does not check for duplicates, so an ID activated twice appears twice, and
	/// one DeactivateAbility call leaves it reported as active.
	/// </summary>
	private List<PlayerAbilityID> mActiveAbilities = new List<PlayerAbilityID>();

	/// <summary>
	/// One event object per type is reused, with AbilityID overwritten before each dispatch, so a
	/// listener that keeps the object sees later IDs.
	/// </summary>
	private PlayerAbilityAddedEvent mPlayerAbilityAddedEvent = new PlayerAbilityAddedEvent();
	private PlayerAbilityRemovedEvent mPlayerAbilityRemovedEvent = new PlayerAbilityRemovedEvent();

	private void Awake()
	{
		mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();

		for (int i = 0; i < DefaultAbilities.Length; i++)
		{
			DefaultAbility defaultAbility = DefaultAbilities[i];
			AddAbility(defaultAbility.AbilityID, defaultAbility.Ability);
		}
	}

	private void OnDestroy()
	{
		// Walks indices downward because each RemoveAbility shrinks the dictionary; i stays below
		// Count on every pass.
		for (int i = mAbilities.Count - 1; i >= 0; i--)
		{
			RemoveAbility(mAbilities.ElementAt(i).Key);
		}
	}

	public void AddAbility(PlayerAbilityID abilityID, PlayerAbility ability)
	{
		// A repeated ID is ignored, so among DefaultAbilities the first entry for an ID wins.
		if (mAbilities.ContainsKey(abilityID))
			return;

		// Instantiating copies the asset, so per-player state set in Initialise never touches the
		// shared asset.
		PlayerAbility instance = Instantiate(ability);
		instance.Initialise(this);
		mAbilities.Add(abilityID, instance);

		mPlayerAbilityAddedEvent.AbilityID = abilityID;
		mObjectEventDispatcher.Dispatch(mPlayerAbilityAddedEvent);
	}

	public void RemoveAbility(PlayerAbilityID abilityID)
	{
		PlayerAbility ability;
		if (!mAbilities.TryGetValue(abilityID, out ability))
			return;

		// Deactivates first, so the ability's Deactivate runs before the instance is destroyed.
		if (IsAbilityActive(abilityID))
			DeactivateAbility(abilityID);

		mAbilities.Remove(abilityID);
		// Destroying the copy triggers its OnDestroy, where subclasses release what they created.
		Destroy(ability);

		mPlayerAbilityRemovedEvent.AbilityID = abilityID;
		mObjectEventDispatcher.Dispatch(mPlayerAbilityRemovedEvent);
	}

	public bool HasAbility(PlayerAbilityID abilityID)
	{
		return mAbilities.ContainsKey(abilityID);
	}

	public bool IsAbilityActive(PlayerAbilityID abilityID)
	{
		return mActiveAbilities.Contains(abilityID);
	}

	public void ActivateAbility(PlayerAbilityID abilityID)
	{
		PlayerAbility ability;
		// Unknown IDs are ignored, and the active list is left unchanged.
		if (!mAbilities.TryGetValue(abilityID, out ability))
			return;

		ability.Activate();
		mActiveAbilities.Add(abilityID);
	}

	public void DeactivateAbility(PlayerAbilityID abilityID)
	{
		PlayerAbility ability;
		if (!mAbilities.TryGetValue(abilityID, out ability))
			return;

		ability.Deactivate();
		mActiveAbilities.Remove(abilityID);
	}

	[Serializable]
	public class DefaultAbility
	{
		public PlayerAbilityID AbilityID;
		public PlayerAbility Ability;
	}
}
