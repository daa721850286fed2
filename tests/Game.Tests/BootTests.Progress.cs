using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public partial class BootTests : TestScene
	{
		// The boot scene's SavegameManager with its setup assets: one world of two levels, the overworld's bee guards, no tonics.
		static SavegameManager AddSavegameManager()
		{
			GameObject holder = new GameObject("SavegameManager");
			holder.SetActive(false);
			SavegameManager saves = holder.AddComponent<SavegameManager>();
			WorldData world = ScriptableObject.CreateInstance<WorldData>();
			world.levels = new[] { new LevelData { trowzaTokenMaximum = 3 }, new LevelData { trowzaTokenMaximum = 3 } };
			saves.WorldSetup2DLevels = Worlds(world);
			saves.WorldSetupKillBaddies = Worlds();
			saves.WorldSetupEscapePuzzles = Worlds();
			saves.WorldSetupCollection = Worlds();
			saves.WorldSetupFinalBoss = Worlds();
			saves.BeeGuardDataListOverworld = ScriptableObject.CreateInstance<BeeGuardDataList>();
			for (int i = 0; i < BeeGuardData.MaxOverworldBees; i++)
			{
				BeeGuardData bee = ScriptableObject.CreateInstance<BeeGuardData>();
				bee.name = "Bee" + i;
				saves.BeeGuardDataListOverworld.beeGuards[i] = bee;
			}
			saves.TonicLookup = ScriptableObject.CreateInstance<TonicLookup>();
			saves.TonicLookup.Tonics = new Tonic[0];
			holder.SetActive(true);
			return saves;
		}

		// The boot scene's save services on the PC build: the system manager with the game's own Steam storage, the stat and tonic managers.
		static SavegameManager AddSaveServices()
		{
			Add<SystemManager>("SystemManager");
			Add<GameStatManager>("GameStatManager");
			SystemManager.Storage = new SteamStorageImpl();
			SavegameManager saves = AddSavegameManager();
			GameObject tonics = new GameObject("TonicManager");
			tonics.SetActive(false);
			tonics.AddComponent<TonicManager>().TonicLookup = saves.TonicLookup;
			tonics.SetActive(true);
			return saves;
		}

		static WorldSetup Worlds(params WorldData[] worlds)
		{
			WorldSetup setup = ScriptableObject.CreateInstance<WorldSetup>();
			setup.worlds = worlds;
			return setup;
		}

		static void Run(IEnumerator routine)
		{
			while (routine != null && routine.MoveNext())
			{
				if (routine.Current is IEnumerator inner)
					Run(inner);
			}
		}

		[Fact]
		public void BOOT_09_SavegameRoundTripsItsProgress()
		{
			SavegameManager saves = AddSavegameManager();
			saves.NewGame(2);
			WorldID world = new WorldID { worldSetup = saves.WorldSetup2DLevels };
			saves.CollectOverworldQuills(40);
			saves.CollectButterfly(7);
			saves.IncrementLevelAttempts(world, LevelState.State2);
			saves.SetWorldLocked(0, WorldData.ChallengeType.None, false);
			saves.EquipTonic(0, "tonic-guid");

			byte[] data = saves.savegame.SaveToString();
			Savegame loaded = Savegame.LoadFromString(data);

			Assert.Equal(0x8b1f, System.BitConverter.ToUInt16(data, 0));
			Assert.Equal(40, loaded.player.QuillCount);
			Assert.Equal(40, loaded.OverWorldData.TotalQuills);
			Assert.Equal(7, loaded.player.ButterflyCount);
			Assert.Equal(1, loaded.Worlds2D[0].Levels[1].CommonData.Attempts);
			Assert.False(loaded.Worlds2D[0].IsLocked);
			Assert.Equal("tonic-guid", loaded.player.EquippedTonicGuids[0]);
			Assert.True(saves.CheckCachedSlot(2));
			Assert.False(saves.CheckCachedSlot(1));
			Assert.Null(Savegame.LoadFromString(new byte[0]));
		}

		[Fact]
		public void BOOT_09_SlotSavedOutsideSteamLoadsBackAsANewGame()
		{
			SavegameManager saves = AddSaveServices();
			saves.NewGame(1);
			saves.CollectOverworldQuills(40);

			Run(saves.SaveSlot());
			Run(saves.CacheSaveSlotsState());
			Assert.False(saves.CheckCachedSlot(1));
			Run(saves.LoadSlot(1));

			Assert.Equal(1, saves.CurrentSlot);
			Assert.Equal(40, saves.GetAllQuillCount());
			saves.UnloadGame();
			Run(saves.LoadSlot(1));
			Assert.Equal(0, saves.GetAllQuillCount());
			Assert.Equal(1, SystemManager.instance.profile.saveSlot);
		}

		[Fact]
		public void BOOT_10_ProgressApiCountsAndSpends()
		{
			SavegameManager saves = AddSavegameManager();
			saves.NewGame(0);
			WorldID world = new WorldID { worldSetup = saves.WorldSetup2DLevels };

			saves.CollectOverworldQuills(10);
			saves.SpendQuills(4);
			saves.SpendQuills(100);
			saves.CollectButterfly(5);
			saves.DropButterflies(2);
			saves.IncrementLevelAttempts(world, LevelState.State1);
			saves.IncrementLevelAttempts(world, LevelState.State1);
			saves.SetLevelUnlocked(world, LevelState.State1 | LevelState.State2);
			saves.SetOverworldBeeGuardViewed(saves.BeeGuardDataListOverworld.beeGuards[3]);

			Assert.Equal(6, saves.GetAllQuillCount());
			Assert.Equal(3, saves.GetAllButterflyCount());
			Assert.Equal(2, saves.GetLevelAttempts(world, LevelState.State1));
			Assert.Equal(0, saves.GetLevelAttempts(world, LevelState.State2));
			Assert.True(saves.IsLevelUnlocked(world, LevelState.State2));
			Assert.False(saves.IsWorldUnlocked(world));
			Assert.False(saves.IsPaywallUnlocked(0));
			Assert.True(saves.GetOverworldBeeGuardViewed(saves.BeeGuardDataListOverworld.beeGuards[3]));
			Assert.False(saves.GetOverworldBeeGuardRescued(saves.BeeGuardDataListOverworld.beeGuards[3]));
			Assert.Equal(0f, saves.GetGameProgress());
		}

		[Fact]
		public void BOOT_11_SteamStorageAnswersFalseWithSteamNotRunning()
		{
			SteamStorageImpl storage = new SteamStorageImpl();
			bool? found = null, saved = null, loaded = null, deleted = null;
			byte[] data = new byte[1];

			Run(storage.CheckData(0, false, r => found = r));
			Run(storage.SaveData(0, new byte[] { 1, 2, 3 }, r => saved = r));
			Run(storage.LoadData(0, false, (r, d) => { loaded = r; data = d; }));
			Run(storage.DeleteData(0, false, r => deleted = r));

			Assert.False(SteamSystemManager.Initialized);
			Assert.False(found);
			Assert.False(saved);
			Assert.False(loaded);
			Assert.Null(data);
			Assert.False(deleted);
			Assert.False(storage.IsBusy());
		}

		[Fact]
		public void BOOT_12_SavedObjectStateIsRestoredOnLoad()
		{
			SavegameManager saves = AddSavegameManager();
			saves.NewGame(0);
			GameObject gate = new GameObject("Gate");
			SerialisedObjectState state = gate.AddComponent<SerialisedObjectState>();
			typeof(SerialisedDataComponentBase<SerialisedObjectStateData>).GetField("mID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(state, "gate-1");
			SerialisedDataComponentManager manager = Add<SerialisedDataComponentManager>("SerialisedDataComponentManager");
			manager.SerialisedObjectStateList = new[] { state };
			EventDispatcher<SceneLoaderFinishedLoadingEvent>.Dispatch();
			Assert.True(manager.SerialisedDataCanBeRead);

			gate.transform.localPosition = new Vector3(4f, 2f, 0f);
			gate.SetActive(false);
			EventDispatcher<SavegameWillSaveEvent>.Dispatch();
			gate.transform.localPosition = Vector3.zero;
			gate.SetActive(true);
			EventDispatcher<SavegameLoadedEvent>.Dispatch();

			Assert.False(gate.activeSelf);
			Assert.Equal(new Vector3(4f, 2f, 0f), gate.transform.localPosition);
		}
	}
}
