/*
 * Runs save and load work as coroutines for one profile record, stored under slot -1, and for up
 * to five save slots. Each slot can hold a current save or a base-game save. Most storage
 * coroutines wait for the shared mBusy flag and then hold it, so calls to SystemManager.Storage
 * run one at a time. SaveProfile and SaveSlot also keep waiting flags, so a repeat request made
 * while one is already queued only waits instead of saving again. Before a slot is written,
 * SavegameWillSaveEvent lets listeners push their state into the savegame, and after a load
 * SavegameLoadedEvent lets them pull it back.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class SavegameManagerBase<T> : MonoBehaviourSingleton<T> where T : MonoBehaviourSingleton<T>
{
	/// <summary>
	/// Sets the size of both cache arrays and the number of slots ImportDemoSaveData imports.
	/// </summary>
	public const int MaxSlotCount = 5;

	/// <summary>
	/// Stays -1 until NewGame or LoadSlot picks a slot; SaveSlot writes to this slot and uses it to
	/// index the caches.
	/// </summary>
	[NonSerialized] public int CurrentSlot = -1;

	public DevBool IsSavegameLoadingDisabled = (DevBool)false;

	private Savegame mSavegame = null;
	private bool mBusy = false;

	/// <summary>
	/// Set while a SaveProfile call waits for mBusy, so a later SaveProfile call knows a profile
	/// save is already queued.
	/// </summary>
	private bool mWaitingProfile = false;
	/// <summary>
	/// Same role as mWaitingProfile, but for SaveSlot.
	/// </summary>
	private bool mWaitingSlot = false;

	/// <summary>
	/// Rounded Time.time, in seconds, when play time was last added to the savegame; UpdateSave and
	/// GetPlayTime add the seconds elapsed since then.
	/// </summary>
	private int mLoadTime = 0;

	/// <summary>
	/// Per slot, whether a current save exists, as last found by CacheSaveSlotsState and then
	/// changed by NewGame, SaveSlot and DeleteSlot.
	/// </summary>
	private bool[] mCachedSaveSlotsState = new bool[MaxSlotCount];
	/// <summary>
	/// Per slot, whether a base-game save exists; CacheSaveSlotsState sets it false whenever the
	/// current save is present.
	/// </summary>
	private bool[] mCachedSaveSlotsStateBase = new bool[MaxSlotCount];

	public bool IsBusy { get { return mBusy; } }
	/// <summary>
	/// Asserts when no savegame is held; the four serialised-data accessors below go through this
	/// property.
	/// </summary>
	public Savegame savegame { get { DevDebug.Assert(mSavegame != null, "no savegame"); return mSavegame; } }

	/// <summary>
	/// For each slot, checks for the current save first and checks for the base-game save only when
	/// the current one is missing, so at most one of the two cached flags ends up true per slot.
	/// </summary>
	public IEnumerator CacheSaveSlotsState()
	{
		while(mBusy) yield return null;
		mBusy = true;

		for(int i = 0; i < mCachedSaveSlotsState.Length; i++)
		{
			bool result = false;
			yield return SystemManager.Storage.CheckData(i, false, (_result) => { result = _result; });
			mCachedSaveSlotsState[i] = result;

			if(result == false)
			{
				yield return SystemManager.Storage.CheckData(i, true, (_result) => { result = _result; });
				mCachedSaveSlotsStateBase[i] = result;
			}
			else
			{
				mCachedSaveSlotsStateBase[i] = false;
			}
		}

		mBusy = false;

		yield break;
	}

	/// <summary>
	/// Starts a new play-time interval; calling it after a savegame is created or loaded keeps
	/// earlier time from being added.
	/// </summary>
	public void ResetTime()
	{
		mLoadTime = Mathf.RoundToInt(Time.time);
	}

	public void UnloadGame()
	{
		mSavegame = null;
	}

	/// <summary>
	/// Replaces any held savegame with a fresh one and marks the slot as used in the cache; nothing
	/// is written to storage until SaveSlot runs.
	/// </summary>
	public void NewGame(
		int slot
		)
	{
		CurrentSlot = slot;

		mSavegame = Savegame.Create();

		mCachedSaveSlotsState[slot] = true;

		ResetTime();
	}

	/// <summary>
	/// Reads only the cache, so the result reflects the last CacheSaveSlotsState run plus any later
	/// NewGame, SaveSlot or DeleteSlot changes.
	/// </summary>
	public bool CheckCachedSlots()
	{
		for(int i = 0; i < mCachedSaveSlotsState.Length; i++)
		{
			if(CheckCachedSlot(i) == true)
			{
				return true;
			}
		}

		return false;
	}

	public bool CheckCachedSlot(int slot)
	{
		return mCachedSaveSlotsState[slot] || mCachedSaveSlotsStateBase[slot];
	}

	public virtual float GetGameProgress()
	{
		return 0.0f;
	}

	/// <summary>
	/// Adds elapsed play time, records it as a game stat and dispatches SavegameWillSaveEvent so
	/// listeners write their state before serialisation. Example: mLoadTime is 100 and Time.time is
	/// 160.4, which rounds to 160, so 60 seconds are added and mLoadTime becomes 160.
	/// </summary>
	private void UpdateSave()
	{
		if(mSavegame != null)
		{
			int time = Mathf.RoundToInt(Time.time);

			mSavegame.player.playtime += (time - mLoadTime);
			mLoadTime = time;

			GameStatManager gameStatManager = DestroyableMonoBehaviourSingleton<GameStatManager>.instance;
			if(gameStatManager != null)
			{
				gameStatManager.SetGameStat(EGameStats.PlayTimeSecondsLastSave, mSavegame.player.playtime);
			}

			EventDispatcher<SavegameWillSaveEvent>.Dispatch();
		}
	}

	/// <summary>
	/// Also folds the elapsed time into the savegame, so two calls in a row do not count the same
	/// seconds twice; a savegame must be held because mSavegame is used without a check.
	/// </summary>
	public int GetPlayTime()
	{
		int time = Mathf.RoundToInt(Time.time);

		mSavegame.player.playtime += time - mLoadTime;
		mLoadTime = time;

		return mSavegame.player.playtime;
	}

	/// <summary>
	/// Pushes the profile's volumes, controller presets, rumble and vsync into the audio engine and
	/// systems; LoadProfile calls it once a profile is loaded or created.
	/// </summary>
	protected virtual void RestoreSettingsFromProfile()
	{
		SystemManager systemManager = SystemManager.instance;

		Profile profile = systemManager.profile;

		AudioEngine.SetRTPCValue(AK.GAME_PARAMETERS.SFX_VOLUME, profile.sfxVolume);
		AudioEngine.SetRTPCValue(AK.GAME_PARAMETERS.MUSIC_VOLUME, profile.musicVolume);
		AudioEngine.SetRTPCValue(AK.GAME_PARAMETERS.SPEECH_VOLUME, profile.speechVolume);


		int layout = systemManager.GetActiveLayout();
		int profileId = 0;

		// Applies preset 0 for the active layout to each of the four player types.
		for(int playerType = 0; playerType < 4; playerType++)
		{
			systemManager.SetControllerPreset(profileId, layout, (PlayerType)playerType);
		}

		EventDispatcher<ControllerMapperChangeEvent>.Dispatch();

		if(MonoBehaviourSingleton<RumbleManager>.instance != null)
		{
			for(int playerType = 0; playerType < 4; playerType++)
			{
				// A vibration value of 0 means off; any other value turns rumble on.
				MonoBehaviourSingleton<RumbleManager>.instance.SetRumbleEnabled(playerType, (profile.GetVibrationOn(playerType) == 0) ? false : true);
			}
		}

		ApplicationSettings applicationSettings = MonoBehaviourSingleton<ApplicationSettings>.instance;
		if(applicationSettings != null)
		{
			applicationSettings.SetVSyncCount(profile.vSync);
		}
	}

	/// <summary>
	/// These pass-throughs go through savegame, so they assert when no savegame is held; the
	/// serialised-data classes call them from Apply and Update.
	/// </summary>
	public bool GetSerialisedObjectData(SerialisedObjectStateData targetData)
	{
		return savegame.serialisedObjects.GetData(targetData);
	}
	public void SetSerialisedObjectData(SerialisedObjectStateData sourceData)
	{
		savegame.serialisedObjects.SetData(sourceData);
	}
	public bool GetSerialisedBlackboardData(SerialisedBlackboardVariablesData targetData)
	{
		return savegame.serialisedBlackboardVariables.GetData(targetData);
	}
	public void SetSerialisedBlackboardData(SerialisedBlackboardVariablesData sourceData)
	{
		savegame.serialisedBlackboardVariables.SetData(sourceData);
	}

	/// <summary>
	/// Reports through the callback whether profile data (slot -1) exists; the callback runs after
	/// mBusy is cleared.
	/// </summary>
	public IEnumerator CheckProfile(Action<bool> callback)
	{
		while(mBusy) yield return null;
		mBusy = true;

		bool result = false;
		yield return SystemManager.Storage.CheckData(-1, (_result) => { result = _result; });

		mBusy = false;

		callback(result);

		yield break;
	}

	/// <summary>
	/// Shows the HUD save icon while it keeps a stored profile that loads and parses, else an
	/// existing one, else a new one, then applies its settings and dispatches ProfileLoadedEvent.
	/// </summary>
	public IEnumerator LoadProfile()
	{
		while(mBusy) yield return null;
		mBusy = true;

		HudController hudController = DestroyableMonoBehaviourSingleton<HudController>.exists ? DestroyableMonoBehaviourSingleton<HudController>.instance : null;

		if(hudController != null)
		{
			hudController.savegameIconController.SetVisible(true);
		}

		SystemManager systemManager = SystemManager.instance;

		bool checkResult = false;
		yield return SystemManager.Storage.CheckData(-1, (_result) => { checkResult = _result; });
		if(checkResult == true)
		{
			bool loadResult = false;
			byte[] data = null;
			yield return SystemManager.Storage.LoadData(-1, (_result, _data) => { loadResult = _result; data = _data; });

			// A failed load or empty data leaves the current profile in place.
			if(loadResult == true && data.Length > 0)
			{
				Profile profile = ProfileBase.LoadFromString(data);

				if(profile != null)
				{
					systemManager.profile = profile;
				}
			}
		}

		if(systemManager.profile == null)
		{
			systemManager.NewProfile();
		}

		RestoreSettingsFromProfile();

		EventDispatcher<ProfileLoadedEvent>.Dispatch();

		if(hudController != null)
		{
			hudController.savegameIconController.SetVisible(false);
		}

		mBusy = false;

		yield break;
	}

	/// <summary>
	/// Tries the slot's current save, then its base-game save, and loads whichever one exists.
	/// </summary>
	public IEnumerator LoadSlot(int slot)
	{
		while(mBusy) yield return null;
		mBusy = true;

		CurrentSlot = slot;

		HudController hudController = DestroyableMonoBehaviourSingleton<HudController>.exists ? DestroyableMonoBehaviourSingleton<HudController>.instance : null;

		if(hudController != null)
		{
			hudController.savegameIconController.SetVisible(true);
		}

		bool isBaseGameSlot = false;

		bool checkResult = false;
		yield return SystemManager.Storage.CheckData(slot, isBaseGameSlot, (_result) => { checkResult = _result; });
		if(checkResult == false)
		{
			isBaseGameSlot = true;
			yield return SystemManager.Storage.CheckData(slot, isBaseGameSlot, (_result) => { checkResult = _result; });
		}

		if(checkResult == true)
		{
			bool loadResult = false;
			byte[] data = null;
			yield return SystemManager.Storage.LoadData(slot, isBaseGameSlot, (_result, _data) => { loadResult = _result; data = _data; });

			if(loadResult == true && data.Length > 0)
			{
				mSavegame = Savegame.LoadFromString(data);

				if(mSavegame != null)
				{
					ResetTime();
				}
			}
		}

		// Creates a savegame only when none is held after the attempt, so a savegame held from
		// before stays when no data could be read; play time is reset only after a successful
		// parse.
		if(mSavegame == null)
		{
			mSavegame = Savegame.Create();
		}

		if(hudController != null)
		{
			hudController.savegameIconController.SetVisible(false);
		}

		mBusy = false;

		// Dispatched after mBusy is cleared; SerialisedDataComponentManager applies the stored
		// object and blackboard data in response.
		EventDispatcher<SavegameLoadedEvent>.Dispatch();

		yield break;
	}

	public IEnumerator SaveProfile()
	{
		if(mBusy == true && mWaitingProfile == true)
		{
			// Already marked to save.
			while(mBusy) yield return null;
			yield break;
		}

		mWaitingProfile = true;

		// Wait for any save operations to complete.
		while(mBusy) yield return null;
		mBusy = true;

		mWaitingProfile = false;

		HudController hudController = DestroyableMonoBehaviourSingleton<HudController>.exists ? DestroyableMonoBehaviourSingleton<HudController>.instance : null;
		
		if(hudController != null)
		{
			hudController.savegameIconController.SetVisible(true);
		}

		// Runs inside this method's own mBusy hold, since SaveProfileInt does not take the flag
		// itself.
		yield return SaveProfileInt();

		if(hudController != null)
		{
			hudController.savegameIconController.SetVisible(false);
		}

		mBusy = false;

		yield break;
	}

	/// <summary>
	/// Leaves mBusy alone, so the caller must already hold it; creates a profile if none exists,
	/// refreshes it from the savegame when one is held, and ignores the storage result.
	/// </summary>
	private IEnumerator SaveProfileInt()
	{
		SystemManager systemManager = SystemManager.instance;

		Profile profile = systemManager != null ? systemManager.profile : null;

		if(profile == null)
		{
			systemManager.NewProfile();
			profile = systemManager.profile;
		}

		if(mSavegame != null)
		{
			profile.UpdateFromSavegame();
		}

		bool result = false;
		yield return SystemManager.Storage.SaveData(-1, profile.SaveToString(), (_result) => { result = _result; });

		yield break;
	}

	/// <summary>
	/// After a successful write, marks the slot as having a current save and deletes any base-game
	/// copy, so later loads and cache checks find only the new save.
	/// </summary>
	public IEnumerator SaveSlot()
	{
		if(mBusy == true && mWaitingSlot == true)
		{
			// Already marked to save.
			while(mBusy) yield return null;
			yield break;
		}

		mWaitingSlot = true;

		// Wait for any save operations to complete.
		while(mBusy) yield return null;
		mBusy = true;

		mWaitingSlot = false;

		HudController hudController = DestroyableMonoBehaviourSingleton<HudController>.exists ? DestroyableMonoBehaviourSingleton<HudController>.instance : null;

		if(hudController != null)
		{
			hudController.savegameIconController.SetVisible(true);
		}

		bool result = false;
		yield return SaveSlotInt(
			(_result) => { result = _result; }
			);

		if(result == true)
		{
			mCachedSaveSlotsState[CurrentSlot] = true;
			if(mCachedSaveSlotsStateBase[CurrentSlot])
			{
				yield return SystemManager.Storage.DeleteData(CurrentSlot, true, (_result) => { result = _result; });
				mCachedSaveSlotsStateBase[CurrentSlot] = false;
			}
		}

		if(hudController != null)
		{
			hudController.savegameIconController.SetVisible(false);
		}

		mBusy = false;

		yield break;
	}

	/// <summary>
	/// Requires CurrentSlot to be set and a savegame to be held; the callback gets the slot write
	/// result, not the result of the profile save that follows.
	/// </summary>
	private IEnumerator SaveSlotInt(Action<bool> callback)
	{
		UpdateSave();

		bool result = false;
		yield return SystemManager.Storage.SaveData(CurrentSlot, mSavegame.SaveToString(), (_result) => { result = _result; });

		SystemManager systemManager = SystemManager.instance;

		Profile profile = systemManager != null ? systemManager.profile : null;
		if(profile == null)
		{
			systemManager.NewProfile();
			profile = systemManager.profile;
		}
		// Records in the profile which slot was saved last, then writes the profile as well.
		profile.saveSlot = CurrentSlot;
		yield return SaveProfileInt();

		callback(result);

		yield break;
	}

	/// <summary>
	/// Deletes the base-game copy when the cache shows no current save for the slot, otherwise the
	/// current one, then clears both cached flags whatever the result.
	/// </summary>
	public IEnumerator DeleteSlot(int slot)
	{
		while(mBusy) yield return null;

		HudController hudController = DestroyableMonoBehaviourSingleton<HudController>.exists ? DestroyableMonoBehaviourSingleton<HudController>.instance : null;

		if(hudController != null)
		{
			hudController.savegameIconController.SetVisible(true);
		}

		bool isBaseGameSlot = mCachedSaveSlotsState[slot] == true ? false : true;

		bool result = false;
		yield return SystemManager.Storage.DeleteData(slot, isBaseGameSlot, (_result) => { result = _result; });

		mCachedSaveSlotsState[slot] = false;
		mCachedSaveSlotsStateBase[slot] = false;

		if(hudController != null)
		{
			hudController.savegameIconController.SetVisible(false);
		}

		yield break;
	}

	/// <summary>
	/// Lets callers wait until no storage coroutine holds mBusy.
	/// </summary>
	public IEnumerator YieldWhileBusy()
	{
		while(mBusy) yield return null;

		yield break;
	}

	/// <summary>
	/// The callback gets false at once when no demo id is set; otherwise it gets true if the
	/// profile import or any slot import succeeded.
	/// </summary>
	public IEnumerator ImportDemoSaveData(Action<bool> callback)
	{
		string demoApplicationId = SystemManager.instance.DemoApplicationId;

		if(string.IsNullOrEmpty(demoApplicationId))
		{
			callback(false);
			yield break;
		}

		while(mBusy) yield return null;

		mBusy = true;
		bool didImportSaveData = false;

		StorageImpl storageImpl = SystemManager.Storage;

		bool beginResult = false;
		yield return storageImpl.BeginImport(demoApplicationId, (_result) => { beginResult = _result; });
		if(beginResult == true)
		{
			// Import the profile data.
			yield return storageImpl.ImportSaveSlot(-1, demoApplicationId, (_result) => { didImportSaveData |= _result; });

			// Import all the save slots.
			for(int i = 0; i < MaxSlotCount; i++)
			{
				yield return storageImpl.ImportSaveSlot(i, demoApplicationId, (_result) => { didImportSaveData |= _result; });
			}
		}
		// Called even when BeginImport failed.
		storageImpl.EndImport();

		mBusy = false;

		callback(didImportSaveData);

		yield break;
	}
}
