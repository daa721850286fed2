/*
 * Keeps the player's save progress in step with gameplay. It credits and spends quills, tokens,
 * butterflies and tonic ingredients, tracks per-level attempts, unlocks and collectibles, and
 * derives stats and achievements from the saved state. Most per-level calls turn a world and level
 * into array positions, taken from WorldInfo, a WorldID, or a LevelState via FirstValidStateIndex.
 * They then go through GetCommonLevelData, which picks the save array matching the world's
 * challenge type. Awake builds collectible totals and a name-to-index table for overworld bee
 * guards and subscribes to unlock and boss events, which OnDestroy removes again. A few mutators
 * start the SaveSlot coroutine so the change is written at once; the rest wait for a later save.
 */
using System.Collections.Generic;
using UnityEngine;

public class SavegameManager : SavegameManagerBase<SavegameManager>
{
	/// <summary>
	/// These setups are read-only level layouts per challenge type; the matching progress lives in
	/// savegame arrays read at the same world and level positions.
	/// </summary>
	public WorldSetup   WorldSetup2DLevels;
	public WorldSetup   WorldSetupKillBaddies;
	public WorldSetup   WorldSetupEscapePuzzles;
	public WorldSetup   WorldSetupCollection;
	public WorldSetup   WorldSetupFinalBoss;
	/// <summary>
	/// Awake reads the first MaxOverworldBees entries of this list, so it must hold at least that
	/// many.
	/// </summary>
	public BeeGuardDataList BeeGuardDataListOverworld;

	public TonicLookup	TonicLookup;
	/// <summary>
	/// InitialiseTonicSaveData creates a save entry for this extra tonic and hands it to the
	/// profile.
	/// </summary>
	public Tonic		SpecialGameEndingRewardTonic;

	// totals 
	private CollectiblesInfo m_collictiblesTotals = null;
	/// <summary>
	/// Null until Awake runs; after that it holds the summed collectibles of the four non-boss
	/// world setups.
	/// </summary>
	public  CollectiblesInfo collectiblesTotals { get { return m_collictiblesTotals; } }

	// savedgame data
	Dictionary<string, int> mBeeGuardDataToListIndexTable = null;

	//-------------------------------------------------------------------------
	// Awake
	protected override void Awake()
	{
		base.Awake();

		// Totals cover the 2D, kill-baddies, escape-puzzle and collection setups; the final boss
		// setup is not added.
		m_collictiblesTotals = new CollectiblesInfo();
		m_collictiblesTotals.AddCollectibleTotals(WorldSetup2DLevels);
		m_collictiblesTotals.AddCollectibleTotals(WorldSetupKillBaddies);
		m_collictiblesTotals.AddCollectibleTotals(WorldSetupEscapePuzzles);
		m_collictiblesTotals.AddCollectibleTotals(WorldSetupCollection);

		// Create lookup table of beeguard name to array index
		mBeeGuardDataToListIndexTable = new Dictionary<string, int>(BeeGuardData.MaxOverworldBees);
		// Maps each overworld bee's name to its slot in OverWorldData.BeeguardSaveData. If two
		// bees share a name, the later index wins, and GetOverworldBeeguardSaveData finds nothing
		// for a name missing here.
		for (int i = 0; i < BeeGuardData.MaxOverworldBees; ++i)
		{
			var bee = BeeGuardDataListOverworld.beeGuards[i];
			mBeeGuardDataToListIndexTable[bee.name] = i;
		}

		// These handlers keep world and level unlocks and boss completion in the savegame as the
		// events fire; OnDestroy removes the same three.
		EventDispatcher<LevelEntranceUnlockedEvent>.Subscribe(OnLevelEntranceUnlockedEvent);
		EventDispatcher<LevelEntranceStateChangedEvent>.Subscribe(OnLevelEntranceStateChangedEvent);
		EventDispatcher<BossKilledEvent>.Subscribe(OnBossKilledEvent);
	}

	protected override void OnDestroy()
	{
		// Handlers are removed before the base teardown, so no event reaches this object
		// afterwards.
		EventDispatcher<LevelEntranceUnlockedEvent>.Unsubscribe(OnLevelEntranceUnlockedEvent);
		EventDispatcher<LevelEntranceStateChangedEvent>.Unsubscribe(OnLevelEntranceStateChangedEvent);
		EventDispatcher<BossKilledEvent>.Unsubscribe(OnBossKilledEvent);
		base.OnDestroy();
	}

	protected override void RestoreSettingsFromProfile()
	{
		base.RestoreSettingsFromProfile();

		// Pushes three profile toggles to the audio engine as state switches. Each flag selects
		// one of two states in its group, so every call restores all three whatever they were
		// before.
		Profile profile = SystemManager.instance.profile;

		if (profile.ClassicDialogueEnabled)
		{
			AudioEngine.SetState(AK.STATES.DX_TYPE.GROUP, AK.STATES.DX_TYPE.STATE.CLASSIC);
		}
		else
		{
			AudioEngine.SetState(AK.STATES.DX_TYPE.GROUP, AK.STATES.DX_TYPE.STATE.NEW);
		}

		if (profile.TextScrollSFX)
		{
			AudioEngine.SetState(AK.STATES.DX_TEXT_SCROLL.GROUP, AK.STATES.DX_TEXT_SCROLL.STATE.ON);
		}
		else
		{
			AudioEngine.SetState(AK.STATES.DX_TEXT_SCROLL.GROUP, AK.STATES.DX_TEXT_SCROLL.STATE.OFF);
		}

		if (profile.Enable8BitSound)
		{
			AudioEngine.SetState(AK.STATES.MUS_8BIT.GROUP, AK.STATES.MUS_8BIT.STATE.ENABLED);
		}
		else
		{
			AudioEngine.SetState(AK.STATES.MUS_8BIT.GROUP, AK.STATES.MUS_8BIT.STATE.DISABLED);
		}
	}

	//-------------------------------------------------------------------------
	// Save data functions
	public void CollectOverworldQuills(int amount)
	{
		Savegame sgData = savegame;
		// Overworld quills raise both the lifetime overworld total, which UpdateQuillStat reads,
		// and the spendable wallet; DropOverworldQuills later lowers only the wallet.
		sgData.OverWorldData.TotalQuills += amount;
		sgData.player.QuillCount += amount;
	}

	public void DropOverworldQuills(int amount)
	{
		Savegame sgData = savegame;
		// Only the wallet falls; collected totals stay as they are, so the quill stat is not
		// lowered.
		sgData.player.QuillCount -= amount;
	}

	public void CollectQuills(LevelState levelState, int amount)
	{
		Savegame sgData = savegame;
		sgData.player.QuillCount += amount;

		// The world index comes from the loaded WorldInfo, so this has to run while a level is
		// loaded.
		int  worldIndex = DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldIndex;
		int  levelIndex = levelState.FirstValidStateIndex();

		// Only ordinary and collection worlds keep a per-level quill total; in other challenge
		// types the quills go to the wallet alone.
		switch (DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldData.challengeType)
		{
			case WorldData.ChallengeType.None:
				sgData.Worlds2D[worldIndex].Levels[levelIndex].TotalQuills += amount;
				break;
			case WorldData.ChallengeType.Collection:
				sgData.CollectionChallengeWorlds2D[worldIndex].Levels[levelIndex].TotalQuills += amount;
				break;
		}

		// The stat is recomputed from the saved totals after every pickup.
		UpdateQuillStat();
	}

	private void UpdateQuillStat()
	{
		// The stat is built from lifetime totals rather than QuillCount, so spending or dropping
		// quills never lowers it. Example: overworld 40 plus level totals of 10 and 5 gives 55.
		int totalQuills = 0;

		totalQuills += savegame.OverWorldData.TotalQuills;

		// Normal worlds.
		for (int i = 0; i != savegame.Worlds2D.Length; ++i)
		{
			Savegame.World2D world2D = savegame.Worlds2D[i];
			for (int j = 0; j != world2D.Levels.Length; ++j)
			{
				totalQuills += world2D.Levels[j].TotalQuills;
			}
		}

		// Collection Challenges
		for (int i = 0; i != savegame.CollectionChallengeWorlds2D.Length; ++i)
		{
			Savegame.CollectionChallengeWorld2D world2d = savegame.CollectionChallengeWorlds2D[i];
			for (int j = 0; j != world2d.Levels.Length; ++j)
			{
				totalQuills += world2d.Levels[j].TotalQuills;
			}
		}

		StatsImpl stats = SystemManager.Stats;
		stats.SetStat(EStats.STAT_QUILLS, totalQuills);
	}

	public int GetAllQuillCount()
	{
		return savegame.player.QuillCount;
	}

	public void CollectTrowzaToken(int index, LevelState levelState, int value, Savegame.CollectionStatus status = Savegame.CollectionStatus.Collected)
	{
		var worldIndex = DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldIndex;
		var levelIndex = levelState.FirstValidStateIndex();
		// The save slot is resolved from the loaded world's challenge type, so this must run
		// inside a level.
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldData.challengeType, worldIndex, levelIndex);

		Savegame.CollectionData collectionData = sgLevelData.TrowzaTokensCollected;
		Savegame.CollectionStatus oldStatus = collectionData.ItemsCollectionStatus[index];
		collectionData.ItemsCollectionStatus[index] = status;
		// Value is added only when the status changes to Collected. Writing Collected again adds
		// nothing, and moving away from Collected subtracts nothing. Example: a slot going from
		// another status to Collected with value 5 raises both the level total and the wallet by
		// 5; a second identical call leaves both unchanged.
		if (status != oldStatus && status == Savegame.CollectionStatus.Collected)
		{
			collectionData.TotalValue += value;
			savegame.player.TrowzaTokenCount += value;
		}

		// Achievements are re-checked on every call, even when nothing was added.
		CheckTrowzerAchievements();
	}

	private void CheckTrowzerAchievements()
	{
		// Uses per-level collected totals across the four non-boss setups rather than the wallet,
		// so spending tokens never drops the count below a reached threshold.
		int trowzerTokensCollected = GetTotalTrowzerTokensCollected();

		StatsImpl stats = SystemManager.Stats;

		// The thresholds are cumulative: 30 tokens sets the 1, 10 and 25 achievements in one pass,
		// and achievements already reached are set again on each call.
		if (trowzerTokensCollected >= 1)     { stats.SetAchievement(EAchievements.ACHIEVEMENT_COINS_1); }
		if (trowzerTokensCollected >= 10)    { stats.SetAchievement(EAchievements.ACHIEVEMENT_COINS_10); }
		if (trowzerTokensCollected >= 25)    { stats.SetAchievement(EAchievements.ACHIEVEMENT_COINS_25); }
		if (trowzerTokensCollected >= 50)    { stats.SetAchievement(EAchievements.ACHIEVEMENT_COINS_50); }
		if (trowzerTokensCollected >= 100)   { stats.SetAchievement(EAchievements.ACHIEVEMENT_COINS_100); }
		if (trowzerTokensCollected >= 200)   { stats.SetAchievement(EAchievements.ACHIEVEMENT_COINS_200); }

		stats.SetStat(EStats.STAT_COINS, trowzerTokensCollected);
	}

	public void CollectTonicIngredients(int index, int value, Savegame.CollectionStatus status = Savegame.CollectionStatus.Collected)
	{
		// Same rule as tokens, but the data sits in one overworld collection with no level: value
		// is added only on a change to Collected.
		Savegame.CollectionData collectionData = savegame.OverWorldData.TonicIngredientsCollected;

		Savegame.CollectionStatus oldStatus = collectionData.ItemsCollectionStatus[index];
		collectionData.ItemsCollectionStatus[index] = status;
		if (status != oldStatus && status == Savegame.CollectionStatus.Collected)
		{
			collectionData.TotalValue += value;
			savegame.player.TonicIngredientsCount += value;
		}
	}

	public Savegame.CollectionStatus GetCollectTrowzaToken(int index, LevelState levelState)
	{
		// Reads from the currently loaded world; the overload below takes an explicit WorldID.
		return GetCollectTrowzaToken(index, DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldID, levelState);
	}

	public Savegame.CollectionStatus GetCollectTrowzaToken(int index, WorldID worldID, LevelState levelState)
	{
		var worldIndex = worldID.worldIndex;
		var levelIndex = levelState.FirstValidStateIndex();
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(worldID.worldData.challengeType, worldIndex, levelIndex);

		// The index must fall within the level's status array; nothing here checks the range.
		return sgLevelData.TrowzaTokensCollected.ItemsCollectionStatus[index];
	}

	public Savegame.CollectionStatus GetCollectTonicIngredients(int index)
	{
		return savegame.OverWorldData.TonicIngredientsCollected.ItemsCollectionStatus[index];
	}

	public int GetAllTrowzaTokenCount()
	{
		return savegame.player.TrowzaTokenCount;
	}

	public int GetTotalTrowzerTokensCollected()
	{
		// Sums the four non-boss setups; each setup's own challenge type selects the save array to
		// read.
		var count = GetTotalTrowzerTokensCollected(WorldSetup2DLevels, WorldData.ChallengeType.None);
		count += GetTotalTrowzerTokensCollected(WorldSetupCollection, WorldData.ChallengeType.Collection);
		count += GetTotalTrowzerTokensCollected(WorldSetupEscapePuzzles, WorldData.ChallengeType.EscapePuzzle);
		count += GetTotalTrowzerTokensCollected(WorldSetupKillBaddies, WorldData.ChallengeType.KillBaddies);

		return count;
	}

	private int GetTotalTrowzerTokensCollected(WorldSetup worldSetup, WorldData.ChallengeType challengeType)
	{
		var count = 0;

		// Walks the world and level positions of the setup data and reads save data at the same
		// positions, so the save arrays must be at least as long as the setup arrays.
		for (int worldIndex = 0; worldIndex < worldSetup.worlds.Length; worldIndex++)
		{
			WorldData worldData = worldSetup.worlds[worldIndex];
			for (int levelIndex = 0; levelIndex < worldData.levels.Length; levelIndex++)
			{
				count += GetLevelTrowzaTokenCount(challengeType, worldIndex, levelIndex);
			}
		}

		return count;
	}

	public int GetLevelTrowzaTokenCount(WorldID worldID, LevelState levelState)
	{
		return GetLevelTrowzaTokenCount(worldID.worldData.challengeType, worldID.worldIndex, levelState.FirstValidStateIndex());
	}

	public int GetLevelTrowzaTokenCount(WorldData.ChallengeType challengeType, int worldIndex, int levelIndex)
	{
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(challengeType, worldIndex, levelIndex);
		// Save data is null only when no savegame is loaded or the challenge type has no save
		// array; the level then counts as zero.
		if (sgLevelData == null)
		{
			return 0;
		}
		return sgLevelData.TrowzaTokensCollected.TotalValue;
	}

	public void CollectButterfly(int value)
	{
		Savegame sgData = savegame;
		// Butterflies, like overworld quills, raise both the spendable count and a lifetime total
		// that dropping does not touch.
		sgData.player.ButterflyCount += value;
		sgData.OverWorldData.TotalButterfliesCollected += value;
	}

	public int GetAllTonicIngredientsCount()
	{
		return savegame.player.TonicIngredientsCount;
	}

	public void SpendTonicIngredients(int amount)
	{
		savegame.player.TonicIngredientsCount -= amount;
	}

	public void EquipTonic(int slotIndex, string guid)
	{
		savegame.player.EquippedTonicGuids[slotIndex] = guid;
	}

	public void DropButterflies(int amount)
	{
		Savegame sgData = savegame;
		sgData.player.ButterflyCount -= amount;
	}

	public int GetAllButterflyCount()
	{
		return savegame.player.ButterflyCount;
	}

	public int GetAllBeeGuardCount()
	{
		int count = 0;

		// Counts bee guards rescued in levels of the four non-boss setups, then adds the overworld
		// rescues.
		count += GetWorldsBeeGuardCount(WorldSetup2DLevels.worlds);
		count += GetWorldsBeeGuardCount(WorldSetupKillBaddies.worlds);
		count += GetWorldsBeeGuardCount(WorldSetupEscapePuzzles.worlds);
		count += GetWorldsBeeGuardCount(WorldSetupCollection.worlds);

		count += GetOverworldBeeGuardCount();
		return count;
	}

	private int GetWorldsBeeGuardCount(WorldData[] worldDataList)
	{
		int count = 0;
		for (int w = 0; w < worldDataList.Length; ++w)
		{
			WorldData worldData = worldDataList[w];
			for (int l = 0, lenl = worldData.levels.Length; l < lenl; ++l)
			{
				// Each world's own challenge type picks the save array, and w and l are positions
				// within this list.
				if (GetBeeGuardRescued(worldData.challengeType, w, l))
				{
					++count;
				}
			}
		}
		return count;
	}

	public bool PerformUnlock(string unlockVarName, int worldIndex, int cost)
	{
		HubInfo hubDoor = HubInfo.Instance;
		// Without a hub in the scene nothing changes and false is returned. The savegame unlock
		// always targets the ordinary 2D world array, whatever the world's challenge type.
		if (hubDoor)
		{
			HubInfo.Instance.PerformUnlock(unlockVarName, worldIndex);

			savegame.Worlds2D[worldIndex].IsLocked = false;

			return true;
		}

		return false;
	}

	public void SetWorldLocked(int worldIndex, WorldData.ChallengeType challengeType, bool locked)
	{
		// Challenge types outside the five listed leave the savegame untouched.
		switch (challengeType)
		{
			case WorldData.ChallengeType.None:
				savegame.Worlds2D[worldIndex].IsLocked = locked;
				break;
			case WorldData.ChallengeType.Collection:
				savegame.CollectionChallengeWorlds2D[worldIndex].IsLocked = locked;
				break;
			case WorldData.ChallengeType.EscapePuzzle:
				savegame.EscapePuzzleChallengeWorlds2D[worldIndex].IsLocked = locked;
				break;
			case WorldData.ChallengeType.KillBaddies:
				savegame.KillBaddiesChallengeWorlds2D[worldIndex].IsLocked = locked;
				break;
			case WorldData.ChallengeType.FinalBoss:
				savegame.FinalBossChallengeWorlds2D[worldIndex].IsLocked = locked;
				break;
		}
	}

	public void SpendQuills(int cost)
	{
		// A cost above the balance is ignored and the count stays as it was; for example, a cost
		// of 30 with 20 quills spends nothing. The caller gets no signal of which case happened.
		if (cost <= savegame.player.QuillCount)
		{
			savegame.player.QuillCount -= cost;
		}
	}

	public void SpendTrowzaTokens(int cost)
	{
		if(cost <= savegame.player.TrowzaTokenCount)
		{
			savegame.player.TrowzaTokenCount -= cost;
		}
	}

	private void SpendButterflies(int cost)
	{
		if (cost <= savegame.player.ButterflyCount)
		{
			savegame.player.ButterflyCount -= cost;
		}
	}

	public bool IsWorldUnlocked(WorldID worldID)
	{
		return IsWorldUnlocked(worldID.worldIndex, worldID.worldData.challengeType);
	}

	public bool IsWorldUnlocked(int worldIndex, WorldData.ChallengeType challengeType)
	{
		switch (challengeType)
		{
			case WorldData.ChallengeType.None:
				return !savegame.Worlds2D[worldIndex].IsLocked;
			case WorldData.ChallengeType.Collection:
				return !savegame.CollectionChallengeWorlds2D[worldIndex].IsLocked;
			case WorldData.ChallengeType.EscapePuzzle:
				return !savegame.EscapePuzzleChallengeWorlds2D[worldIndex].IsLocked;
			case WorldData.ChallengeType.KillBaddies:
				return !savegame.KillBaddiesChallengeWorlds2D[worldIndex].IsLocked;
			case WorldData.ChallengeType.FinalBoss:
				return !savegame.FinalBossChallengeWorlds2D[worldIndex].IsLocked;
			// Challenge types without a save array count as locked.
			default:
				return false;
		}
	}

	public bool IsLevelUnlocked(WorldID worldID, LevelState levelState)
	{
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(worldID, levelState);
		// Missing save data counts as locked.
		return (null != sgLevelData) && sgLevelData.IsUnlocked;
	}

	public void SetLevelUnlocked(WorldID worldID, LevelState levelState)
	{
		// Unlock all previous levels.
		WorldData worldData = worldID.worldData;
		for (int i = 0; i != worldData.levels.Length; ++i)
		{
			// Levels map to LevelState flags starting at Values[1], so level i is Values[i + 1].
			// Every level whose flag is set in levelState is unlocked, and none is relocked here.
			// Example: a state combining the first two flags unlocks levels 0 and 1.
			LevelState lvl = LevelStateExtensions.Values[i + 1];
			if ((levelState & lvl) == lvl)
			{
				Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(worldID, lvl);
				if (null != sgLevelData)
				{
					sgLevelData.IsUnlocked = true;
				}
			}
		}
	}

	public bool IsPaywallUnlocked(int id)
	{
		return !savegame.OverWorldData.PaywallsLocked[id];
	}

	public void SetPaywallLocked(int id, int cost, bool locked, bool saveAction, EAchievements achievement)
	{
		bool[] paywalls = savegame.OverWorldData.PaywallsLocked;

		// Acts only when the state really changes, so repeating a call never charges twice. A
		// change in either direction charges the cost and grants the achievement; if the balance
		// is short, SpendTrowzaTokens deducts nothing, yet the wall state still changes.
		if (paywalls[id] != locked)
		{
			paywalls[id] = locked;

			SpendTrowzaTokens(cost);
			SetTrowzerWallAchievements(achievement);

			if (saveAction)
			{
				// When saveAction is false, the change stays in memory until another save.
				StartCoroutine(SaveSlot());
			}
		}
	}

	/// <summary>
	/// Counts only entries equal to Collected; an empty array gives 0.
	/// </summary>
	public static int GetCollectedCount(Savegame.CollectionStatus[] collectibles)
	{
		var count = 0;

		for (int i = 0; i < collectibles.Length; i++)
		{
			if (collectibles[i] == Savegame.CollectionStatus.Collected)
			{
				count++;
			}
		}

		return count;
	}

	public int GetLevelAttempts(WorldID worldID, LevelState levelState)
	{
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(worldID, levelState);
		// Missing save data reads as zero attempts.
		return (null == sgLevelData) ? 0 : sgLevelData.Attempts;
	}

	public int GetLevelAttempts(WorldData.ChallengeType challengeType, int worldIndex, int levelIndex)
	{
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(challengeType, worldIndex, levelIndex);
		return (null == sgLevelData) ? 0 : sgLevelData.Attempts;
	}

	public void IncrementLevelAttempts(WorldID worldID, LevelState levelState)
	{
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(worldID, levelState);
		if(null != sgLevelData)
		{
			sgLevelData.Attempts++;
		}
	}

	public void UpdateSelectedBossLevelAttempts(int worldIndex)
	{
		// An attempt counted against world 1 is moved to the world actually chosen. Example:
		// choosing world 3 lowers world 1's attempts by one and raises world 3's by one, while
		// choosing world 1 returns before any change.
		var defaultSelectedWorldIndex = 1;

		if (worldIndex == defaultSelectedWorldIndex)
		{
			return;
		}

		// The challenge type and level come from the scene start parameters, not from WorldInfo.
		SceneStartParameters sceneStart = MonoBehaviourSingleton<SceneStartParameters>.instance;
		WorldData.ChallengeType challengeType = sceneStart.WorldData.challengeType;

		int levelIndex = sceneStart.LevelState.FirstValidStateIndex();

		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(challengeType, defaultSelectedWorldIndex, levelIndex);
		if (null != sgLevelData)
		{
			sgLevelData.Attempts--;
		}

		sgLevelData = GetCommonLevelData(challengeType, worldIndex, levelIndex);
		if (null != sgLevelData)
		{
			sgLevelData.Attempts++;
		}
	}

	public int GetLevelSuccessfulAttempts(WorldID worldID, LevelState levelState)
	{
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(worldID, levelState);
		return (null == sgLevelData) ? 0 : sgLevelData.SuccessfulAttempts;
	}

	public int GetLevelSuccessfulAttempts(WorldData.ChallengeType challengerType, int worldIndex, int levelIndex)
	{
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(challengerType, worldIndex, levelIndex);
		return (null == sgLevelData) ? 0 : sgLevelData.SuccessfulAttempts;
	}

	public void IncrementLevelSuccessfulAttempts(WorldID worldID, LevelState levelState)
	{
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(worldID, levelState);
		if (null != sgLevelData)
		{
			sgLevelData.SuccessfulAttempts++;

			/// Trigger some analytics
			MonoBehaviourSingleton<AnalyticsEngine>.instance.Trigger(AnalyticsEngine.EventTrigger.LevelComplete);

			int levelIndex = levelState.FirstValidStateIndex();
			// The bee achievement check runs only on the first success of a level that has a bee
			// guard, because GetBeeGuardRescued counts such a level from its first success onward.
			if ((sgLevelData.SuccessfulAttempts == 1) &&
				(null != worldID.worldData.levels[levelIndex].beeGuardData))
			{
				/// The first time bub beats a level, check the bee rescue achievement
				CheckBeeGuardAchievements();
			}

			// Every success in a kill-baddies level refreshes the baddie room stat.
			if (worldID.worldData.challengeType == WorldData.ChallengeType.KillBaddies)
			{
				CheckBaddieLevelAchievements();
			}
		}
	}

	public bool DidCompleteAllBossLevelsOnFirstAttempt(LevelState levelState)
	{
		WorldData[] worldDataList = WorldSetupFinalBoss.worlds;
		int levelIndex = levelState.FirstValidStateIndex();

		// Every boss world from index 0 must show exactly one attempt and one success at this
		// level; any other pair, such as 2 attempts and 1 success, fails the check.
		for (int w = 0; w < worldDataList.Length; ++w)
		{
			WorldData worldData = worldDataList[w];

			int attempts = GetLevelAttempts(worldData.challengeType, w, levelIndex);
			int successes = GetLevelSuccessfulAttempts(worldData.challengeType, w, levelIndex);
			if (attempts != 1 || successes != 1)
			{
				return false;
			}
		}

		return true;
	}

	public int GetTotalBossLevelAttempts(LevelState levelState)
	{
		int totalAttempts = 0;

		WorldData[] worldDataList = WorldSetupFinalBoss.worlds;
		const int firstSelectableLevel = 1;
		int levelIndex = levelState.FirstValidStateIndex();
		int deductInvalidAttempts = 0;

		// Starts at world 1 and subtracts from each world's attempts the successes of the previous
		// world. Example: world 1 with 3 attempts and 1 success adds 3; world 2 with 2 attempts
		// then adds 2 - 1 = 1, for a total of 4. A world with no attempts adds nothing but still
		// sets the deduction for the next world.
		for (int w = firstSelectableLevel; w < worldDataList.Length; ++w)
		{
			WorldData worldData = worldDataList[w];

			int attempts = GetLevelAttempts(worldData.challengeType, w, levelIndex);
			if (attempts > 0)
			{
				int validAttempts = attempts - deductInvalidAttempts;
				totalAttempts += validAttempts;
			}

			// A restart due to a puzzle failure or death counts as a failure on that world
			// this number is used in analytics data and we don't want to look at attempts
			// on levels that were successfully completed given the player can resume their
			// last attempt.
			deductInvalidAttempts = GetLevelSuccessfulAttempts(worldData.challengeType, w, levelIndex);
		}

		return totalAttempts;
	}

	private void CheckBaddieLevelAchievements()
	{
		var totalUnlocked = 0;

		WorldData.ChallengeType challengeType = WorldData.ChallengeType.KillBaddies;
		// Counts kill-baddies levels with at least one success and publishes that count as a stat;
		// the loop bounds come from the save arrays, not from the setup.
		for (int worldIndex = 0; worldIndex < savegame.KillBaddiesChallengeWorlds2D.Length; worldIndex++)
		{
			var worldData = savegame.KillBaddiesChallengeWorlds2D[worldIndex];
			for (int levelIndex = 0; levelIndex < worldData.Levels.Length; levelIndex++)
			{
				Savegame.Level2DSaveData worldLevelSaveData = GetCommonLevelData(challengeType, worldIndex, levelIndex);

				if (worldLevelSaveData != null && worldLevelSaveData.SuccessfulAttempts > 0)
				{
					totalUnlocked++;
				}
			}
		}

		StatsImpl stats = SystemManager.Stats;
		stats.SetStat(EStats.STAT_BADDIEROOM, totalUnlocked);
	}

	public bool IsLevel100PercentComplete(WorldID worldID, LevelState levelState)
	{
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(worldID, levelState);
		if (null != sgLevelData)
		{
			// Only ordinary 2D levels can be complete; other challenge types return false.
			// Complete means at least one success plus a collected token value equal to the
			// level's maximum, such as 12 of 12.
			switch (worldID.worldData.challengeType)
			{
				case WorldData.ChallengeType.None:
					int worldIndex = worldID.worldIndex;
					int levelIndex = levelState.FirstValidStateIndex();
					var level = WorldSetup2DLevels.worlds[worldIndex].levels[levelIndex];

					var completed = sgLevelData.SuccessfulAttempts > 0;
					var allCollected = sgLevelData.TrowzaTokensCollected.TotalValue == level.trowzaTokenMaximum;

					var perfectWorld = (completed && allCollected);
					return perfectWorld;
			}
		}

		return false;
	}

	public int GetLevelBeatenHandledCount(WorldID worldID, LevelState levelState)
	{
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(worldID, levelState);
		return (null == sgLevelData) ? 0 : sgLevelData.LevelBeatenHandledCount;
	}

	public void IncrementLevelBeatenHandledCount(WorldID worldID, LevelState levelState)
	{
		Savegame.Level2DSaveData sgLevelData = GetCommonLevelData(worldID, levelState);
		if (null != sgLevelData)
		{
			sgLevelData.LevelBeatenHandledCount++;
			// The raised count is written right away through SaveSlot.
			StartCoroutine(SaveSlot());
		}
	}

	//---------------------------------------------------------------------
	public bool GetWorldStrengthTestDefeated(WorldID worldID)
	{
		int worldIndex = worldID.worldIndex;
		// Only ordinary 2D worlds track the strength test; for other types the getter reads false
		// and the setter does nothing.
		switch (worldID.worldData.challengeType)
		{
			case WorldData.ChallengeType.None:
				return savegame.Worlds2D[worldIndex].IsStrengthTestDefeated;
		}
		return false;
	}

	public void SetWorldStrengthTestDefeated(WorldID worldID)
	{
		int worldIndex = worldID.worldIndex;
		switch (worldID.worldData.challengeType)
		{
			case WorldData.ChallengeType.None:
				savegame.Worlds2D[worldIndex].IsStrengthTestDefeated = true;
				break;
		}
	}

	//---------------------------------------------------------------------
	// Level

	private Savegame.Level2DSaveData GetCommonLevelData(WorldID worldID, LevelState levelState)
	{
		// Turns the WorldID and level flags into array positions for the index-based overload.
		int worldIndex = worldID.worldIndex;
		int levelIndex = levelState.FirstValidStateIndex();
		return GetCommonLevelData(worldID.worldData.challengeType, worldIndex, levelIndex);
	}

	private Savegame.Level2DSaveData GetCommonLevelData(WorldData.ChallengeType challengeType, int worldIndex, int levelIndex)
	{
		// Returning null when no savegame is loaded lets the read helpers report zero or locked.
		// Each challenge type has its own save array, but all of them expose the same CommonData
		// shape.
		if (null == savegame) return null;

		switch (challengeType)
		{
			case WorldData.ChallengeType.None:				return savegame.Worlds2D[worldIndex].Levels[levelIndex].CommonData;
			case WorldData.ChallengeType.FinalBoss:         return savegame.FinalBossChallengeWorlds2D[worldIndex].Levels[levelIndex].CommonData;
			case WorldData.ChallengeType.KillBaddies:       return savegame.KillBaddiesChallengeWorlds2D[worldIndex].Levels[levelIndex].CommonData;
			case WorldData.ChallengeType.EscapePuzzle:      return savegame.EscapePuzzleChallengeWorlds2D[worldIndex].Levels[levelIndex].CommonData;
			case WorldData.ChallengeType.Collection:		return savegame.CollectionChallengeWorlds2D[worldIndex].Levels[levelIndex].CommonData;
		}
		// Unmatched challenge types give null.
		return null;
	}

	public void SetFurthestPointData(WorldID worldID, LevelState levelState,
		Vector3 furthestPoint, int sequenceIndex, float timeValue, int totalSequences)
	{
		var fpData = GetFurthestPointData(worldID, levelState);
		var commonData = GetCommonLevelData(worldID, levelState);
		// The furthest point is replaced on the level's first attempt, when the new point is in a
		// later sequence, or when it is in the same sequence at a later time. Example: stored
		// sequence 2 at 4.0 is replaced by sequence 2 at 5.5 or sequence 3 at 0.1, but not by
		// sequence 1 at 9.0.
		if ((commonData.Attempts == 1) || (sequenceIndex > fpData.SequenceIndex) ||
			((sequenceIndex == fpData.SequenceIndex) && (timeValue > fpData.TimeValue)))
		{
			fpData.FurthestPoint = furthestPoint;
			fpData.SequenceIndex = sequenceIndex;
			fpData.TimeValue = timeValue;
			fpData.TotalSequences = totalSequences;
		}
	}

	public Savegame.FurthestPointSaveData GetFurthestPointData(WorldID worldID, LevelState levelState)
	{
		int worldIndex = worldID.worldIndex;
		int levelIndex = levelState.FirstValidStateIndex();
		return GetFurthestPointData(worldID.worldData.challengeType, worldIndex, levelIndex);
	}

	public Savegame.FurthestPointSaveData GetFurthestPointData(WorldData.ChallengeType challengeType, int worldIndex, int levelIndex)
	{
		// Only final boss levels store a furthest point; other types return null.
		switch (challengeType)
		{
			case WorldData.ChallengeType.FinalBoss:
				return savegame.FinalBossChallengeWorlds2D[worldIndex].Levels[levelIndex].FurthestPointData;
		}
		return null;
	}

	public bool GetBossEncounterCompleted(int worldIndex, int levelIndex)
	{
		return savegame.FinalBossChallengeWorlds2D[worldIndex].Levels[levelIndex].HasCompletedBossEncounter;
	}

	public void UpdateFinalBossLevelBestScore()
	{
		// Records this run's bee loss first, then sets the stored value to -1 so the next
		// GetFewestBeeGuardsLost call recomputes the sum.
		UpdateFewestBeesLostForStage();
		savegame.FewestBeeGuardsLost = -1;
	}

	public int GetFewestBeeGuardsLost()
	{
		// A value of zero or more is returned as stored; a negative value means nothing is stored.
		if (savegame.FewestBeeGuardsLost >= 0) return savegame.FewestBeeGuardsLost;

		// Passing the array length as the stage makes GetFewestBeesLostUntilStage sum every boss
		// world from 1 onward at the first level state.
		int worldIndex = savegame.FinalBossChallengeWorlds2D.Length;
		int levelIndex = LevelState.State1.FirstValidStateIndex();

		return GetFewestBeesLostUntilStage(WorldData.ChallengeType.FinalBoss, worldIndex, levelIndex);
	}

	private LevelData GetLevelSetupData(WorldData.ChallengeType challengeType, int worldIndex, int levelIndex)
	{
		// Setup counterpart of GetCommonLevelData: the same type-to-array switch, with null for
		// other types.
		switch (challengeType)
		{
			case WorldData.ChallengeType.None:
				return WorldSetup2DLevels.worlds[worldIndex].levels[levelIndex];
			case WorldData.ChallengeType.FinalBoss:
				return WorldSetupFinalBoss.worlds[worldIndex].levels[levelIndex];
			case WorldData.ChallengeType.KillBaddies:
				return WorldSetupKillBaddies.worlds[worldIndex].levels[levelIndex];
			case WorldData.ChallengeType.EscapePuzzle:
				return WorldSetupEscapePuzzles.worlds[worldIndex].levels[levelIndex];
			case WorldData.ChallengeType.Collection:
				return WorldSetupCollection.worlds[worldIndex].levels[levelIndex];
		}
		return null;
	}

	//---------------------------------------------------------------------

	public bool GetBeeGuardRescued(WorldData.ChallengeType challengeType, int worldIndex, int levelIndex)
	{
		// Rescue is not stored per level: a level counts once its setup has a bee guard and it has
		// at least one success.
		LevelData lvlData = GetLevelSetupData(challengeType, worldIndex, levelIndex);
		bool levelHasBeeGuard = (lvlData != null && lvlData.beeGuardData != null);
		int successfulAttempts = GetLevelSuccessfulAttempts(challengeType, worldIndex, levelIndex);
		return levelHasBeeGuard && successfulAttempts > 0;
	}

	public bool GetBeeGuardViewed(WorldData.ChallengeType challengeType, int worldIndex, int levelIndex)
	{
		// Only ordinary, collection and escape-puzzle levels keep a viewed flag; other types read
		// false here, and SetBeeGuardViewed ignores them.
		switch (challengeType)
		{
			case WorldData.ChallengeType.None:
				Savegame.World2D world = savegame.Worlds2D[worldIndex];
				Savegame.Level2D level = world.Levels[levelIndex];
				return level.HasViewedBee;
			
			case WorldData.ChallengeType.Collection:
				Savegame.CollectionChallengeWorld2D collectionWorld = savegame.CollectionChallengeWorlds2D[worldIndex];
				Savegame.CollectionChallengeLevel2D collectionLevel = collectionWorld.Levels[levelIndex];
				return collectionLevel.HasViewedBee;

			case WorldData.ChallengeType.EscapePuzzle:
				Savegame.EscapePuzzleChallengeWorld2D escapeWorld = savegame.EscapePuzzleChallengeWorlds2D[worldIndex];
				Savegame.EscapePuzzleChallengeLevel2D escapeLevel = escapeWorld.Levels[levelIndex];
				return escapeLevel.HasViewedBee;
		}

		return false;
	}

	public void SetBeeGuardViewed(WorldData.ChallengeType challengeType, int worldIndex, int levelIndex)
	{
		switch (challengeType)
		{
			case WorldData.ChallengeType.None:
				Savegame.World2D world = savegame.Worlds2D[worldIndex];
				Savegame.Level2D level = world.Levels[levelIndex];
				level.HasViewedBee = true;
				break;

			case WorldData.ChallengeType.Collection:
				Savegame.CollectionChallengeWorld2D collectionWorld = savegame.CollectionChallengeWorlds2D[worldIndex];
				Savegame.CollectionChallengeLevel2D collectionLevel = collectionWorld.Levels[levelIndex];
				collectionLevel.HasViewedBee = true;
				break;

			case WorldData.ChallengeType.EscapePuzzle:
				Savegame.EscapePuzzleChallengeWorld2D escapeWorld = savegame.EscapePuzzleChallengeWorlds2D[worldIndex];
				Savegame.EscapePuzzleChallengeLevel2D escapeLevel = escapeWorld.Levels[levelIndex];
				escapeLevel.HasViewedBee = true;
				break;
		}
	}

	//---------------------------------------------------------------------
	// Overworld Bee Guards

	public bool GetOverworldBeeGuardRescued(BeeGuardData beeGuardData)
	{
		Savegame.BeeguardSaveData beeguardData = GetOverworldBeeguardSaveData(beeGuardData);
		return beeguardData.IsRescued;
	}

	public void SetOverworldBeeGuardRescued(BeeGuardData beeGuardData)
	{
		Savegame.BeeguardSaveData beeguardData = GetOverworldBeeguardSaveData(beeGuardData);
		// Only the first rescue saves and re-checks achievements, so repeated calls change
		// nothing.
		if (!beeguardData.IsRescued)
		{
			beeguardData.IsRescued = true;
			StartCoroutine(SaveSlot());

			CheckBeeGuardAchievements();
		}
	}

	public bool GetOverworldBeeGuardViewed(BeeGuardData beeGuardData)
	{
		Savegame.BeeguardSaveData beeguardData = GetOverworldBeeguardSaveData(beeGuardData);
		return beeguardData.HasViewedBee;
	}

	public void SetOverworldBeeGuardViewed(BeeGuardData beeGuardData)
	{
		Savegame.BeeguardSaveData beeguardData = GetOverworldBeeguardSaveData(beeGuardData);
		beeguardData.HasViewedBee = true;
	}

	private Savegame.BeeguardSaveData GetOverworldBeeguardSaveData(BeeGuardData beeGuardData)
	{
		int saveIndex;
		// Finds the slot by asset name in the table built in Awake; an unknown name yields null.
		if (mBeeGuardDataToListIndexTable.TryGetValue(beeGuardData.name, out saveIndex))
		{
			return savegame.OverWorldData.BeeguardSaveData[saveIndex];
		}
		return null;
	}

	public int GetOverworldBeeGuardCount()
	{
		int count = 0;

		// Counts every rescued entry in the overworld save list, not just the entries reachable
		// through the lookup table.
		foreach (Savegame.BeeguardSaveData beeguardData in savegame.OverWorldData.BeeguardSaveData)
		{
			if (beeguardData.IsRescued)
			{
				++count;
			}
		}
		return count;
	}

	private void CheckBeeGuardAchievements()
	{
		var stats = SystemManager.Stats;

		var beeGuardsRescued = GetAllBeeGuardCount();

		var firstRescueAchievement = EAchievements.ACHIEVEMENT_RESCUE_1;
		// Relies on the rescue achievements being consecutive enum values from RESCUE_1 to
		// RESCUE_25. The loop covers all of them except RESCUE_25, and RESCUE_1 + i needs 2 * (i +
		// 1) rescues. Example: 7 rescues sets offsets 0, 1 and 2, whose thresholds are 2, 4 and 6.
		var increments = EAchievements.ACHIEVEMENT_RESCUE_25 - firstRescueAchievement;

		var count = 0;
		for (int i = 0; i < increments; i++)
		{
			count += 2;

			if (beeGuardsRescued >= count)
			{
				stats.SetAchievement(firstRescueAchievement + i);
			}
		}

		// RESCUE_25 is granted separately, at 25 rescues.
		if (beeGuardsRescued >= 25)
		{
			stats.SetAchievement(EAchievements.ACHIEVEMENT_RESCUE_25);
		}

		if (beeGuardsRescued >= BeeGuardData.MaxBeeGuards)
		{
			stats.SetAchievement(EAchievements.ACHIEVEMENT_RESCUE_ALL);
		}

		// The stat is set on every check, whether or not an achievement changed.
		stats.SetStat(EStats.STAT_BEES, beeGuardsRescued);
	}

	#region Wallet events

	public void SetTrowzerWallAchievements(EAchievements achievement)
	{
		var stats = SystemManager.Stats;
		// Grants whichever achievement the paywall passed in to SetPaywallLocked.
		stats.SetAchievement(achievement);
	}

	#endregion


	public void OnLevelEntranceUnlockedEvent(LevelEntranceUnlockedEvent ev)
	{
		WorldID worldID = ev.LevelEntrance.WorldID;
		// Unlocks the entrance's world in the save array for its own challenge type.
		SetWorldLocked(worldID.worldIndex, worldID.worldData.challengeType, false);
	}

	public void OnLevelEntranceStateChangedEvent(LevelEntranceStateChangedEvent ev)
	{
		LevelEntrance entrance = ev.LevelEntrance;
		// Passes the entrance's level flags, so every flagged level is unlocked.
		SetLevelUnlocked(entrance.WorldID, entrance.State);
	}

	public void OnBossKilledEvent(BossKilledEvent ev)
	{
		WorldInfo worldInfo = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
		int worldIndex = worldInfo.worldIndex;
		int levelIndex = worldInfo.levelState.FirstValidStateIndex();
		// Uses the loaded world's positions but always writes to the final boss array, so this
		// must run while a boss world is loaded.
		savegame.FinalBossChallengeWorlds2D[worldIndex].Levels[levelIndex].HasCompletedBossEncounter = true;
	}

	public void UpdateFewestBeesLostForStage()
	{
		WorldInfo worldInfo = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
		int worldIndex = worldInfo.worldIndex;
		int levelIndex = worldInfo.levelState.FirstValidStateIndex();

		PlayerBeeGuardArmour playerArmour = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).MyPlayerBeeGuardArmour;
		// Loss is player 0's armour at stage start minus current armour, and Mathf.Min keeps the
		// best run. Example: a start of 10 and a current of 7 gives 3; a stored 5 becomes 3, while
		// a stored 2 stays.
		int numBeesLooseThisCompletion = playerArmour.NumBeesAtStartOfStage - playerArmour.CurrentArmour;
		savegame.FinalBossChallengeWorlds2D[worldIndex].Levels[levelIndex].FewestBeesLost = Mathf.Min(savegame.FinalBossChallengeWorlds2D[worldIndex].Levels[levelIndex].FewestBeesLost, numBeesLooseThisCompletion);
	}

	public int GetFewestBeesLostUntilStage()
	{
		WorldInfo worldInfo = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
		WorldData.ChallengeType challengeType = worldInfo.worldData.challengeType;
		int worldIndex = worldInfo.worldIndex;
		int levelIndex = worldInfo.levelState.FirstValidStateIndex();

		return GetFewestBeesLostUntilStage(challengeType, worldIndex, levelIndex);
	}

	public int GetFewestBeesLostUntilStage(WorldData.ChallengeType challengeType, int worldIndex, int levelIndex)
	{
		int totalBeesLost = 0;

		const int firstSelectableLevel = 1;

		// Sums the fewest bees lost in boss worlds from 1 up to, but not including, worldIndex, at
		// the same level. Example: worldIndex 3 adds worlds 1 and 2, and worldIndex 1 or less
		// gives 0.
		for (int w = firstSelectableLevel; w < worldIndex; ++w)
		{
			totalBeesLost += savegame.FinalBossChallengeWorlds2D[w].Levels[levelIndex].FewestBeesLost;
		}

		return totalBeesLost;
	}

	#region Tonics

	public void InitialiseTonicSaveData(Tonic[] allTonics)
	{
		var systemManager = SystemManager.instance;
		var profile = systemManager.profile;

		// Creates any missing entries and refreshes each tonic's DLC ownership and overworld flags
		// on every call.
		for (int i = 0; i < allTonics.Length; ++i)
		{
			var tonic = allTonics[i];
			var tonicData = GetTonicSaveData(tonic);

			// we no longer need a single source of truth for these values, 
			// as they are decided at the point the tonic is setup/awarded.
			tonicData.dlcUnlocked = systemManager.HasDLC(tonic.DLC);
			tonicData.overworldTonic = tonic.OverworldTonic;
		}

		// The reward tonic gets an entry too, which the profile then updates.
		var rewardData = GetTonicSaveData(SpecialGameEndingRewardTonic);
		profile.UpdateSavegameTonicData(rewardData);
	}

	public TonicSaveData GetTonicSaveData(Tonic tonic)
	{
		// Linear search by guid. A tonic without an entry gets one appended, starting unlocked and
		// purchased only if the tonic is unlocked initially. The returned object is the one held
		// in the list, so writing to it changes the savegame.
		var allTonics = savegame.Tonics;

		for (int i = 0; i < allTonics.Count; ++i)
		{
			var tonicData = allTonics[i];
			if (tonicData.guid == tonic.Guid)
			{
				return tonicData;
			}
		}

		TonicSaveData newTonic;
		{
			newTonic = new TonicSaveData();
			newTonic.guid = tonic.Guid;
			newTonic.unlocked = tonic.UnlockedInitially;
			newTonic.purchased = tonic.UnlockedInitially;
			newTonic.overworldTonic = tonic.OverworldTonic;
		}

		allTonics.Add(newTonic);

		return newTonic;
	}

	Tonic GetTonicFromSaveData(TonicSaveData tonicSaveData)
	{
		// Entries whose guid matches no lookup tonic are removed from the save list, so this
		// lookup can shrink savegame.Tonics.
		for (int i = 0; i < TonicLookup.Tonics.Length; ++i)
		{
			if (tonicSaveData.guid == TonicLookup.Tonics[i].Guid)
			{
				return TonicLookup.Tonics[i];
			}
		}

		// If hit this point, is an old save
		savegame.Tonics.Remove(tonicSaveData);

		return null;
	}

	public string GetEquippedTonicGuid(int index)
	{
		return savegame.player.EquippedTonicGuids[index];
	}

	public int GetAllUnlockedTonicsCount()
	{
		List<TonicSaveData> allTonics = savegame.Tonics;

		int count = 0;
		bool metVendiFirstScript = DestroyableMonoBehaviourSingleton<GameStatManager>.instance.GetCurrentValue(EGameStats.MetVendi) == 1;
		// Iterates backwards because GetTonicFromSaveData may remove the current entry; going from
		// the end keeps the indices still to visit valid.
		for (int i = allTonics.Count - 1; i >= 0; --i)
		{
			Tonic tonic = GetTonicFromSaveData(allTonics[i]);
			if (tonic)
			{
				// Non-DLC tonics count when unlocked; DLC tonics count when owned, but only once
				// the MetVendi stat equals 1.
				bool has1stPartyContent = tonic.DLC == EDlc.Invalid && allTonics[i].unlocked;
				bool has2ndPartyContentThatsUnlocked = metVendiFirstScript && allTonics[i].dlcUnlocked;
				if (has1stPartyContent || has2ndPartyContentThatsUnlocked)
				{
					count++;
				}
			}
		}

		return count;
	}

	public int GetOWUnlockedTonicsCount()
	{
		List<TonicSaveData> allTonics = savegame.Tonics;

		var count = 0;

		for (int i = 0; i < allTonics.Count; ++i)
		{
			// Counts overworld tonics that are unlocked; the purchased count below checks the
			// purchased flag instead.
			if (allTonics[i].overworldTonic && allTonics[i].unlocked)
			{
				count++;
			}
		}

		return count;
	}

	public int GetAllPurchasedTonicsCount()
	{
		List<TonicSaveData> allTonics = savegame.Tonics;

		var count = 0;

		for (int i = 0; i < allTonics.Count; ++i)
		{
			if (allTonics[i].purchased && allTonics[i].overworldTonic)
			{
				count++;
			}
		}

		return count;
	}

	#endregion

	public override float GetGameProgress()
	{
		// Progress is rescued bee guards as a percentage of MaxBeeGuards, and the float casts
		// avoid integer division. Example: 10 out of 40 gives 25.
		var beesFound = (float)GetAllBeeGuardCount();
		var beesTotal = (float)BeeGuardData.MaxBeeGuards;
		return (beesFound / beesTotal) * 100.0f;
	}
}
