/*
 * Keeps a running total of collected pickups for each pickup type and rolls that total back or
 * restores it when the level or player is reset. Awake creates one group for every PickupType
 * value. Pickups register into the group for their type, and OnPickupCollected adds each pickup's
 * value to the total and, where needed, to the progress recorded since the last checkpoint. Global
 * events drive the rest: starting a level zeroes the counts, setting a checkpoint commits the
 * progress so far, returning to a checkpoint subtracts that progress and respawns pickups, and a
 * level reset respawns everything. Each of these except level start dispatches PickupsReset. When
 * the end sequence starts in a 2D scene, the quill total, scaled by the tonic multiplier, is
 * handed to the save manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PickupManager : DestroyableMonoBehaviourSingleton<PickupManager>
{
	/// <summary>
	/// Holds the state for one pickup type. CollectedCount is the running total.
	/// CollectedSinceCheckpointCount is the part of that total which a return to checkpoint takes
	/// away.
	/// </summary>
	private class PickupGroup
	{
		private int mCollectedCount = 0;

		public int CollectedCount
		{
			get { return mCollectedCount; }
			set { mCollectedCount = value; }
		}

		/// <summary>
		/// This count grows only while SaveProgressImmediately is false, so pickups that are saved
		/// immediately stay counted after a return to checkpoint.
		/// </summary>
		public int CollectedSinceCheckpointCount = 0;

		public List<BasePickup> Pickups = new List<BasePickup>();
		/// <summary>
		/// These pickups get DoSpawn again on a return to checkpoint if they are Restorable. The
		/// list is cleared whenever a checkpoint is set, reached again or the level resets.
		/// </summary>
		public List<BasePickup> PickupsCollectedSinceLastCheckpoint = new List<BasePickup>();

		public float ValueMultiplier = 1.0f;

		/// <summary>
		/// When true, collecting a pickup updates its checkpoint state cache at once instead of
		/// adding to the since-checkpoint count.
		/// </summary>
		public bool SaveProgressImmediately = false;
	}

	private Dictionary<PickupType,PickupGroup> Pickups = new Dictionary<PickupType,PickupGroup>();

	PickupsReset mPickupsResetEventParams = new PickupsReset();

	protected override void Awake()
	{
		base.Awake();

		// Filling every enum value here means the dictionary indexer used by every later method
		// finds a group for any defined PickupType.
		foreach (PickupType pickupType in Enum.GetValues(typeof(PickupType)))
		{
			Pickups[pickupType] = new PickupGroup();
		}
	}

	void Start()
	{
		// OnDestroy removes these same six handlers.
		EventDispatcher<StartLevelEvent>.Subscribe(OnStartLevelEvent);
		EventDispatcher<LevelResetEvent>.Subscribe(OnLevelResetEvent);
		EventDispatcher<PlayerResetToCheckpointEvent>.Subscribe(OnPlayerResetToCheckpointEvent);
		EventDispatcher<PlayerSetCheckpointEvent>.Subscribe(OnPlayerSetCheckpointEvent);
		EventDispatcher<LevelEndSequenceStartedEvent>.Subscribe(OnLevelEndSequenceStarted);
		EventDispatcher<ActiveTonicsChangedEvent>.Subscribe(OnActiveTonicsChangedEvent);
	}

	protected override void OnDestroy()
	{
		EventDispatcher<StartLevelEvent>.Unsubscribe(OnStartLevelEvent);
		EventDispatcher<LevelResetEvent>.Unsubscribe(OnLevelResetEvent);
		EventDispatcher<PlayerSetCheckpointEvent>.Unsubscribe(OnPlayerSetCheckpointEvent);
		EventDispatcher<PlayerResetToCheckpointEvent>.Unsubscribe(OnPlayerResetToCheckpointEvent);
		EventDispatcher<LevelEndSequenceStartedEvent>.Unsubscribe(OnLevelEndSequenceStarted);
		EventDispatcher<ActiveTonicsChangedEvent>.Unsubscribe(OnActiveTonicsChangedEvent);

		base.OnDestroy();
	}

	/// <summary>
	/// A pickup is added without a duplicate check. Each entry gets its own ResetPickup and DoSpawn
	/// call during resets.
	/// </summary>
	public void RegisterPickup(BasePickup pickup)
	{
		var group = Pickups[pickup.PickupData.Type];
		group.Pickups.Add(pickup);
	}

	public void UnregisterPickup(BasePickup pickup)
	{
		var group = Pickups[pickup.PickupData.Type];

		// The since-checkpoint list is only touched when the pickup was actually registered.
		if (group.Pickups.Remove(pickup))
		{
			group.PickupsCollectedSinceLastCheckpoint.Remove(pickup);
		}
	}

	void OnStartLevelEvent(StartLevelEvent ev)
	{
		// Only the counts and the since-checkpoint list are cleared. Registered pickups,
		// multipliers and save flags stay as they are, and no PickupsReset is sent.
		for (int i = 0; i < Pickups.Count; ++i)
		{
			var group = Pickups.ElementAt(i).Value;

			group.CollectedCount = 0;
			group.CollectedSinceCheckpointCount = 0;
			group.PickupsCollectedSinceLastCheckpoint.Clear();
		}
	}

	void OnLevelResetEvent(LevelResetEvent eventParams)
	{
		RespawnAllRegisteredPickups();

		mPickupsResetEventParams.ReachedCheckpoint = false;
		EventDispatcher<PickupsReset>.Dispatch(mPickupsResetEventParams);

	}

	void OnPlayerResetToCheckpointEvent(PlayerResetToCheckpointEvent eventParams)
	{
		for (int i = 0; i < Pickups.Count; ++i)
		{
			var group = Pickups.ElementAt(i).Value;

			// First every registered pickup is reset. Then only the restorable pickups collected
			// since the checkpoint are spawned again, so pickups taken before the checkpoint stay
			// collected.
			for (int p = 0; p < group.Pickups.Count; ++p)
			{
				group.Pickups[p].ResetPickup();
			}

			for (int j = 0; j < group.PickupsCollectedSinceLastCheckpoint.Count; ++j)
			{
				var pickup = group.PickupsCollectedSinceLastCheckpoint[j];

				if (pickup.Restorable)
				{
					pickup.DoSpawn();
				}
			}

			// Example: with a total of 12 and 5 collected since the checkpoint, the total drops
			// back to 7.
			group.CollectedCount -= group.CollectedSinceCheckpointCount;
			group.CollectedSinceCheckpointCount = 0;
			group.PickupsCollectedSinceLastCheckpoint.Clear();
		}

		mPickupsResetEventParams.ReachedCheckpoint = false;
		EventDispatcher<PickupsReset>.Dispatch(mPickupsResetEventParams);
	}

	/// <summary>
	/// The totals are kept and only the since-checkpoint record is cleared, so a later return to
	/// checkpoint can no longer undo this progress.
	/// </summary>
	void OnPlayerSetCheckpointEvent(PlayerSetCheckpointEvent eventParams)
	{
		for (int i = 0; i < Pickups.Count; ++i)
		{
			var group = Pickups.ElementAt(i).Value;

			group.CollectedSinceCheckpointCount = 0;
			group.PickupsCollectedSinceLastCheckpoint.Clear();
		}

		// True here, and false after level or checkpoint resets, lets listeners tell a newly
		// reached checkpoint from a rollback.
		mPickupsResetEventParams.ReachedCheckpoint = true;
		EventDispatcher<PickupsReset>.Dispatch(mPickupsResetEventParams);
	}


	void OnLevelEndSequenceStarted(LevelEndSequenceStartedEvent ev)
	{
		if (SavegameManager.exists && WorldInfo.instance.IsScene2D)
		{
			//calculate the number of pickups awarded to the player, and pass them into the savegame manager for processing...
			var amount = Mathf.CeilToInt(GetAmountCollected(PickupType.Quill) * TonicManager.instance.QuillMultiplier);

			// Example: 7 quills with a 1.5 multiplier gives 10.5, which CeilToInt turns into 11. A
			// total of zero awards nothing.
			if (amount > 0)
			{
				SavegameManager.instance.CollectQuills(ev.LevelState, amount);
			}
		}
	}

	void OnActiveTonicsChangedEvent(ActiveTonicsChangedEvent eventParams)
	{
		SetValueMultiplierForPickupGroup(PickupType.Quill, eventParams.NewQuillMultiplier);
	}

	public void SetSaveImmediatelyForPickupGroup(PickupType pickupType, bool saveImmediately)
	{
		var group = Pickups[pickupType];
		group.SaveProgressImmediately = saveImmediately;
	}
	

	void SetValueMultiplierForPickupGroup(PickupType pickupType, float multiplier)
	{
		var group = Pickups[pickupType];
		group.ValueMultiplier = multiplier;
	}

	/// <summary>
	/// Unlike a return to checkpoint, every registered restorable pickup is spawned again, whenever
	/// it was collected, and all counts go to zero.
	/// </summary>
	void RespawnAllRegisteredPickups()
	{
		for (int i = 0; i < Pickups.Count; ++i)
		{
			var group = Pickups.ElementAt(i).Value;
			for (int p = 0; p < group.Pickups.Count; ++p)
			{
				group.Pickups[p].ResetPickup();

				if (group.Pickups[p].Restorable)
					group.Pickups[p].DoSpawn();
			}

			//Clear
			group.CollectedCount = 0;
			group.CollectedSinceCheckpointCount = 0;

			group.PickupsCollectedSinceLastCheckpoint.Clear();
		}

		mPickupsResetEventParams.ReachedCheckpoint = false;
		EventDispatcher<PickupsReset>.Dispatch(mPickupsResetEventParams);
	}

	public int GetAmountCollected(PickupType pickupType)
	{
		var group = Pickups[pickupType];
		return group.CollectedCount;
	}

	/// <summary>
	/// The since-checkpoint list is left alone, so a later return to checkpoint still respawns
	/// those pickups.
	/// </summary>
	public void ResetAmountCollected(PickupType pickupType)
	{
		var group = Pickups[pickupType];
		group.CollectedSinceCheckpointCount = 0;
		group.CollectedCount = 0;
	}

	public int GetAmountCollectedSinceLastCheckpoint(PickupType pickupType)
	{
		var group = Pickups[pickupType];
		return group.CollectedSinceCheckpointCount;
	}

	public void OnPickupCollected(BasePickup pickup)
	{
		PickupType pickupType = pickup.PickupData.Type;

		var group = Pickups[pickup.PickupData.Type];
		// The full value always goes into the total, whatever the save mode.
		group.CollectedCount += pickup.PickupData.Value;

		// A pickup is left out of the respawn list only when its group saves immediately and its
		// type is TrowzaCoin or Gem.
		if (ShouldRespawnPickupsOnReturnToCheckpoint(group, pickupType))
		{
			group.PickupsCollectedSinceLastCheckpoint.Add(pickup);
		}

		if (group.SaveProgressImmediately)
		{
			ObjectStateCacheCheckpoint stateCache = pickup.GetComponent<ObjectStateCacheCheckpoint>();

			// Without an ObjectStateCacheCheckpoint component nothing is saved, but the value is
			// still kept out of the since-checkpoint count.
			if (stateCache)
			{
				stateCache.UpdateCheckpointState();	
			}
		}
		else
		{
			group.CollectedSinceCheckpointCount += pickup.PickupData.Value;
		}
	}

	/// <summary>
	/// Returns false only for a group that saves immediately and whose type must be unique. Every
	/// other case allows a respawn.
	/// </summary>
	private bool ShouldRespawnPickupsOnReturnToCheckpoint(PickupGroup pickupGroup, PickupType pickupType)
	{
		return !pickupGroup.SaveProgressImmediately || !PickupsOfTypeMustBeUnique(pickupType);
	}

	private bool PickupsOfTypeMustBeUnique(PickupType pickupType)
	{
		return pickupType == PickupType.TrowzaCoin || pickupType == PickupType.Gem;
	}
}
