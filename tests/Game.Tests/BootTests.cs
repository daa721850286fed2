using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using AssetBundles;
using NodeCanvas.Framework;
using Rewired;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class BootTests : TestScene
	{
		[Fact]
		public void BOOT_01_FirstLaunchGoesFullscreenThenCompletesStartup()
		{
			PlayerPrefs.DeleteKey(ProfileBase.PrefFirstLaunch);
			Screen.SetResolution(1280, 720, false);
			Add<ApplicationSettings>("ApplicationSettings");
			Add<AsyncLoader>("AsyncLoader");
			int completed = 0;
			EventDispatcher<StartupCompletedEvent>.EventCallback onCompleted = ev => completed++;
			EventDispatcher<StartupCompletedEvent>.Subscribe(onCompleted);
			Add<Startup>("Startup");
			Frames(1);
			Assert.Equal(0, completed);
			RunUntil(() => completed > 0);
			Frames(1);
			EventDispatcher<StartupCompletedEvent>.Unsubscribe(onCompleted);

			Assert.Equal(1, completed);
			Assert.True(Screen.fullScreen);
			Assert.Equal(0, PlayerPrefs.GetInt(ProfileBase.PrefFirstLaunch, 1));
			Assert.Equal(1, PlayerPrefs.GetInt(ProfileBase.PrefFullscreen, 0));
		}

		[Fact]
		public void BOOT_02_SplashLoadsTheNextSceneWhenItsAnimationEnds()
		{
			EScenes frontend = (EScenes)14;
			AddScenes((frontend, "_Bounce_Frontend"));
			Add<SceneLoader>("SceneLoader");
			SplashScreenController splash = Add<SplashScreenController>("Splash");
			splash.SceneToLoad = frontend;

			Frames(60);
			Assert.True(SceneLoader.instance.IsRunningTasks);
			Assert.False(SceneManager.GetSceneByName("_Bounce_Frontend").isLoaded);

			splash.AnimationEnd();
			RunUntil(() => !SceneLoader.instance.IsRunningTasks);
			Assert.Equal("_Bounce_Frontend", SceneManager.GetActiveScene().name);
			Assert.False(splash);
		}

		[Fact]
		public void BOOT_03_StartupLoadsTheSplashSceneThroughTheTransitionController()
		{
			AddScenes((EScenes._Bounce_Frontend_Splash, "_Bounce_Frontend_Splash"), (Level, "Level_01"));
			Add<SceneLoader>("SceneLoader");
			SceneTransitionController transitions = AddSceneTransitionController();

			EventDispatcher<StartupCompletedEvent>.Dispatch();
			Assert.True(SceneLoader.instance.IsRunningTasks);
			transitions.LoadScene(Level);
			RunUntil(() => !SceneLoader.instance.IsRunningTasks);

			Assert.Equal("_Bounce_Frontend_Splash", SceneManager.GetActiveScene().name);
			Assert.True(SceneManager.GetSceneByName("_Bounce_Frontend_Splash").isLoaded);
			Assert.False(SceneManager.GetSceneByName("Level_01").isLoaded);
			Assert.True(AkSoundEngine.IsBankLoaded("Frontend"));
		}

		[Fact]
		public void BOOT_04_SceneLoaderRunsItsTasks()
		{
			AddScenes((Level, "Level_01"));
			SceneLoader loader = Add<SceneLoader>("SceneLoader");
			List<string> steps = new List<string>();
			EventDispatcher<SceneLoaderBeginTasksEvent>.EventCallback begin = ev => steps.Add("begin");
			EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.EventCallback active = ev => steps.Add("active " + ev.Scene);
			EventDispatcher<SceneLoaderFinishedLoadingEvent>.EventCallback loaded = ev => steps.Add("loaded");
			EventDispatcher<SceneLoaderFinishedUnloadingEvent>.EventCallback unloaded = ev => steps.Add("unloaded");
			EventDispatcher<SceneLoaderFinishedTasksEvent>.EventCallback finished = ev => steps.Add("finished");
			EventDispatcher<SceneLoaderBeginTasksEvent>.Subscribe(begin);
			EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Subscribe(active);
			EventDispatcher<SceneLoaderFinishedLoadingEvent>.Subscribe(loaded);
			EventDispatcher<SceneLoaderFinishedUnloadingEvent>.Subscribe(unloaded);
			EventDispatcher<SceneLoaderFinishedTasksEvent>.Subscribe(finished);
			try
			{
				AudioBankSetupData banks = Banks(Level, "Level_01_Music");
				loader.RunTasks(new List<SceneLoader.SceneLoaderTask>
				{
					new SceneLoaderLoadTask { Scene = Level, LoadAudioBanks = true, AudioBankSetupData = banks },
				});
				Assert.True(loader.IsRunningTasks);
				RunUntil(() => !loader.IsRunningTasks);

				Assert.Equal(new[] { "begin", "active " + Level, "loaded", "finished" }, steps);
				Assert.Equal("Level_01", SceneManager.GetActiveScene().name);
				Assert.True(AkSoundEngine.IsBankLoaded("Level_01_Music"));
				Assert.True(AssetBundleManager.IsAssetBundleLoaded("level_01"));

				steps.Clear();
				loader.RunTasks(new List<SceneLoader.SceneLoaderTask>
				{
					new SceneLoaderUnloadTask { Scenes = new List<string> { "Level_01" } },
					new SceneLoaderUnloadAudioBanksForScene(banks) { Scene = Level },
				});
				RunUntil(() => !loader.IsRunningTasks);

				Assert.Equal(new[] { "begin", "unloaded", "finished" }, steps);
				Assert.False(SceneManager.GetSceneByName("Level_01").isLoaded);
				RunUntil(() => !AkSoundEngine.IsBankLoaded("Level_01_Music"));
			}
			finally
			{
				EventDispatcher<SceneLoaderBeginTasksEvent>.Unsubscribe(begin);
				EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Unsubscribe(active);
				EventDispatcher<SceneLoaderFinishedLoadingEvent>.Unsubscribe(loaded);
				EventDispatcher<SceneLoaderFinishedUnloadingEvent>.Unsubscribe(unloaded);
				EventDispatcher<SceneLoaderFinishedTasksEvent>.Unsubscribe(finished);
			}
		}

		[Fact]
		public void BOOT_05_MultiSceneLoaderWakesWaitingObjects()
		{
			AddScenes((Level, "Level_01"), ((EScenes)12, "Level_01_Art"), ((EScenes)13, "Level_01_Gameplay"));
			GameObject door = null;
			bool doorWaited = false;
			SceneManager.sceneContentBuilder = scene =>
			{
				if (scene.name != "Level_01")
					return;
				GameObject holder = new GameObject("MultiSceneLoader");
				holder.SetActive(false);
				MultiSceneLoader multi = holder.AddComponent<MultiSceneLoader>();
				multi.SceneNames.Add("Level_01_Art");
				multi.SceneNames.Add("Level_01_Gameplay");
				holder.SetActive(true);
				door = new GameObject("Door");
				door.AddComponent<WaitForAllScenesToLoad>();
			};
			SceneLoader loader = Add<SceneLoader>("SceneLoader");
			loader.RunTasks(new List<SceneLoader.SceneLoaderTask> { new SceneLoaderLoadTask { Scene = Level } });
			RunUntil(() =>
			{
				doorWaited |= door != null && !door.activeSelf;
				return !loader.IsRunningTasks;
			});

			Assert.True(doorWaited);
			Assert.True(door.activeSelf);
			Assert.True(MultiSceneLoader.instance.HasFinishedLoading);
			Assert.True(SceneManager.GetSceneByName("Level_01_Art").isLoaded);
			Assert.True(SceneManager.GetSceneByName("Level_01_Gameplay").isLoaded);
			Assert.True(Physics.autoSimulation);
		}

		[Fact]
		public void BOOT_06_ListenersSwitchBetweenHubAnd2DLevel()
		{
			AddScenes((EScenes._LoadingScreen, "_LoadingScreen"), (Hub, "Hub"), (Level, "Level_01"));
			SceneManager.sceneContentBuilder = scene =>
			{
				if (scene.name == "_LoadingScreen")
					AddLoadingScreen();
			};
			Add<SceneLoader>("SceneLoader");
			Add<CoroutineHelper>("CoroutineHelper");
			Add<TimeMachine>("TimeMachine");
			AddSaveServices().NewGame(0);
			AddTextManager((SystemLanguage.English, "en_gb", new[] { "Roll into snails" }));
			SceneTransitionController transitions = AddSceneTransitionController();
			GameObject levelHud = AddListener("LevelHud", false, true);
			GameObject hubMap = AddListener("HubMap", true, false);
			Frames(1);
			Assert.False(levelHud.activeSelf);
			Assert.True(hubMap.activeSelf);

			int started = 0;
			EventDispatcher<StartLevelEvent>.EventCallback onStart = ev => started++;
			EventDispatcher<StartLevelEvent>.Subscribe(onStart);
			transitions.LoadScene(Level);
			RunUntil(() => !SceneLoader.instance.IsRunningTasks);
			EventDispatcher<StartLevelEvent>.Unsubscribe(onStart);

			Assert.True(levelHud.activeSelf);
			Assert.False(hubMap.activeSelf);
			Assert.Equal(1, started);
			Assert.True(SceneManager.GetSceneByName("Level_01").isLoaded);
			Assert.False(SceneManager.GetSceneByName("_LoadingScreen").isLoaded);
		}

		[Fact]
		public void BOOT_07_LevelLoaderLoadsALevelWithItsBundleAndReturnsToTheHub()
		{
			AddScenes((EScenes._LoadingScreen, "_LoadingScreen"), (Hub, "Hub"), (Level, "Level_01"));
			SavegameManager saves = AddSaveServices();
			saves.NewGame(0);
			AddTextManager((SystemLanguage.English, "en_gb", new[] { "Roll into snails" }));
			WorldData world = saves.WorldSetup2DLevels.worlds[0];
			world.scene = Level;
			SceneManager.sceneContentBuilder = scene =>
			{
				if (scene.name == "_LoadingScreen")
					AddLoadingScreen();
				else
					AddWorldInfo(saves.WorldSetup2DLevels, scene.name == "Level_01");
			};
			Add<SceneLoader>("SceneLoader");
			Add<CoroutineHelper>("CoroutineHelper");
			Add<TimeMachine>("TimeMachine");
			SceneStartParameters start = Add<SceneStartParameters>("SceneStartParameters");
			start.WorldData = world;
			start.LevelState = LevelState.State1;
			AddSceneTransitionController();
			LevelLoader levels = Add<LevelLoader>("LevelLoader");
			levels.MainHubScene = Hub;
			Frames(1);

			levels.LoadLevel(Level);
			Assert.False(levels.enabled);
			RunUntil(() => !SceneLoader.instance.IsRunningTasks);

			Assert.True(levels.enabled);
			Assert.Equal("Level_01", SceneManager.GetActiveScene().name);
			Assert.True(AssetBundleManager.IsAssetBundleLoaded("level_01"));

			Assert.Equal(Status.Success, new ReturnToHub().ExecuteAction(levels, null));
			RunUntil(() => !SceneLoader.instance.IsRunningTasks);

			Assert.Equal("Hub", SceneManager.GetActiveScene().name);
			Assert.False(SceneManager.GetSceneByName("Level_01").isLoaded);
			Assert.True(levels.enabled);
		}

		[Fact]
		public void BOOT_07_LevelOutcomeAndSecretExitAreRemembered()
		{
			AddWorldInfo(null, true);
			LevelInstanceInfo info = Add<LevelInstanceInfo>("LevelInstanceInfo");

			EventDispatcher<SecretExitTakenEvent>.Dispatch(new SecretExitTakenEvent { SecretExit = LevelSecretExit.SecretExit1 });
			EventDispatcher<LevelEndSequenceStartedEvent>.Dispatch(new LevelEndSequenceStartedEvent { LevelState = LevelState.State2 });
			Assert.Equal(LevelState.State2, info.CompletedLevelState);
			Assert.Equal(LevelSecretExit.SecretExit1, info.SecretExitTaken);

			EventDispatcher<EnterLevelEntranceEvent>.Dispatch(new EnterLevelEntranceEvent());
			Assert.Equal(LevelState.None, info.CompletedLevelState);
			Assert.Equal(LevelSecretExit.None, info.SecretExitTaken);
		}

		[Fact]
		public void BOOT_08_AsyncLoaderCountsBundleAndBankUsers()
		{
			AddScenes((Level, "Level_01"));
			AsyncLoader loader = AsyncLoader.instance;
			AsyncLoaderAudioBankTask bank = new AsyncLoaderAudioBankTask(new AK.Wwise.Bank { Name = "Level_01_Music" });

			loader.AddRequiredAssetBundle("level_01");
			loader.AddRequiredAssetBundle("level_01");
			loader.AddLoadTask(bank);
			RunUntil(() => !loader.IsLoading);
			Assert.True(AssetBundleManager.IsAssetBundleLoaded("level_01"));
			Assert.True(AkSoundEngine.IsBankLoaded("Level_01_Music"));

			loader.RemoveRequiredAssetBundle("level_01");
			loader.AddUnloadTask(new AsyncLoaderAudioBankTask(new AK.Wwise.Bank { Name = "Level_01_Music" }));
			RunUntil(() => !loader.IsLoading);
			Assert.True(AssetBundleManager.IsAssetBundleLoaded("level_01"));
			RunUntil(() => !AkSoundEngine.IsBankLoaded("Level_01_Music"));

			loader.RemoveRequiredAssetBundle("level_01");
			RunUntil(() => !loader.IsLoading);
			Assert.False(AssetBundleManager.IsAssetBundleLoaded("level_01"));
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
		public void BOOT_09_SlotAndProfileRoundTripThroughSteamStorage()
		{
			SavegameManager saves = AddSaveServices(steamRunning: true);
			saves.NewGame(1);
			Frames(1);
			saves.CollectOverworldQuills(40);
			SystemManager.instance.profile.sfxVolume = 30;
			RunOnEngine(saves.SaveSlot());
			byte[] slot = saves.savegame.SaveToString();
			byte[] profile = SystemManager.instance.profile.SaveToString();

			SystemManager.instance.profile = null;
			saves.UnloadGame();
			RunOnEngine(saves.LoadProfile());
			RunOnEngine(saves.CacheSaveSlotsState());
			RunOnEngine(saves.LoadSlot(SystemManager.instance.profile.saveSlot));

			Assert.Equal(profile, SystemManager.instance.profile.SaveToString());
			Assert.Equal(slot, saves.savegame.SaveToString());
			Assert.Equal(30, SystemManager.instance.profile.sfxVolume);
			Assert.Equal(40, saves.GetAllQuillCount());
			Assert.True(saves.CheckCachedSlot(1));
			Assert.False(saves.CheckCachedSlot(0));

			RunOnEngine(saves.DeleteSlot(1));
			RunOnEngine(saves.CacheSaveSlotsState());
			saves.UnloadGame();
			RunOnEngine(saves.LoadSlot(1));
			Assert.False(saves.CheckCachedSlot(1));
			Assert.Equal(0, saves.GetAllQuillCount());

			SteamRemoteStorage.FileWriteAsync("slot1.dat", slot, (uint)slot.Length);
			RunOnEngine(saves.CacheSaveSlotsState());
			RunOnEngine(saves.LoadSlot(1));
			Assert.Equal(40, saves.GetAllQuillCount());
			RunOnEngine(saves.SaveSlot());
			Assert.True(saves.CheckCachedSlot(1));
			Assert.False(SteamRemoteStorage.FileExists("slot1.dat"));
			RunOnEngine(saves.DeleteSlot(1));
			Assert.False(SteamRemoteStorage.FileExists("slot-patch-1.dat"));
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
		public void BOOT_11_SteamStorageKeepsSlotsInRemoteStorage()
		{
			AddSteamSystemManager("english");
			StorageImpl storage = SystemManager.Storage;
			bool? saved = null, found = null, foundBase = null, loaded = null, deleted = null, deletedAgain = null, loadedMissing = null;
			byte[] data = null, missing = new byte[1];

			RunOnEngine(storage.SaveData(2, new byte[] { 1, 2, 3 }, r => saved = r));
			RunOnEngine(storage.CheckData(2, false, r => found = r));
			RunOnEngine(storage.CheckData(2, true, r => foundBase = r));
			RunOnEngine(storage.LoadData(2, false, (r, d) => { loaded = r; data = d; }));
			RunOnEngine(storage.DeleteData(2, false, r => deleted = r));
			RunOnEngine(storage.DeleteData(2, false, r => deletedAgain = r));
			RunOnEngine(storage.LoadData(2, false, (r, d) => { loadedMissing = r; missing = d; }));

			Assert.True(saved);
			Assert.True(found);
			Assert.False(foundBase);
			Assert.True(loaded);
			Assert.Equal(new byte[] { 1, 2, 3 }, data);
			Assert.True(deleted);
			Assert.False(deletedAgain);
			Assert.False(loadedMissing);
			Assert.Null(missing);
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

		[Fact]
		public void BOOT_13_KeyboardAndJoystickBindToPlayers()
		{
			GenericPlayerBindings bindings = new GenericPlayerBindings();
			bindings.Initialize();
			Assert.Equal(PlayerType.Max, bindings.GetKeyboardBinding());

			Assert.True(bindings.BindKeyboard(PlayerType.MainPlayer));
			Assert.True(bindings.BindJoystick(PlayerType.AnyInput, 2));
			Assert.False(bindings.BindJoystick(PlayerType.MainPlayer, 3));

			Assert.Equal(PlayerType.MainPlayer, bindings.GetKeyboardBinding());
			Assert.True(bindings.IsBoundToKeyboard(PlayerType.MainPlayer));
			Assert.False(bindings.IsBoundToJoystick(PlayerType.MainPlayer));
			Assert.Equal(new List<PlayerType> { PlayerType.AnyInput }, bindings.GetBoundPlayers(2));
			Assert.Empty(bindings.GetBoundPlayers(3));

			bindings.ClearBinding(PlayerType.MainPlayer);
			Assert.False(bindings.IsBound(PlayerType.MainPlayer));
			Assert.True(bindings.BindJoystick(PlayerType.MainPlayer, 3));
			Assert.Equal(new List<PlayerType> { PlayerType.MainPlayer }, bindings.GetBoundPlayers(3));
		}

		[Fact]
		public void BOOT_13_NoPlayerTypeIsNeverBound()
		{
			GenericPlayerBindings bindings = new GenericPlayerBindings();
			bindings.Initialize();

			Assert.False(bindings.BindKeyboard(PlayerType.Max));
			Assert.False(bindings.BindJoystick(PlayerType.Max, 0));
			Assert.False(bindings.IsBound(PlayerType.Max));
			Assert.Empty(bindings.GetBoundPlayers(-1));
		}

		[Fact]
		public void BOOT_14_SteamLaunchCheckQuitsOutsideSteam()
		{
			Add<SteamSystemManager>("SystemManager");

			Assert.True(Application.isQuitting);
			Assert.False(SteamSystemManager.Initialized);
			Assert.Null(SystemManager.Stats);
			Assert.Null(SystemManager.Storage);
			Assert.Null(SystemManager.userEngagement);
		}

		[Fact]
		public void BOOT_14_SteamSystemStartsBehindTheLaunchCheckAndFindsTheMainUser()
		{
			SteamSystemManager system = AddSteamSystemManager("german");
			AddSavegameManager();
			system.AchievementSetup = Achievements();
			system.PublicStatSetup = PublicStats();
			Assert.False(Application.isQuitting);
			Assert.True(SteamSystemManager.Initialized);
			Assert.IsType<SteamStatsImpl>(SystemManager.Stats);
			Assert.IsType<SteamStorageImpl>(SystemManager.Storage);
			UserEngagement engagement = Assert.IsType<UserEngagementSteam>(SystemManager.userEngagement);

			CoroutineHelper.instance.StartCoroutine(engagement.DiscoverMainUser());
			Frames(5);
			Assert.True(engagement.IsBusy());
			Assert.False(system.HasPlayer(PlayerType.MainPlayer));
			system.GetInput(PlayerType.AnyInput).SetButtonState(RewiredConsts.Action.MenuStart, true);
			RunUntil(() => !engagement.IsBusy());

			Assert.True(system.HasPlayer(PlayerType.MainPlayer));
			Assert.True(((SteamStatsImpl)SystemManager.Stats).StatsInitialised);
			Assert.Equal(SystemLanguage.German, system.GetProfileLanguage());
			Assert.True(SteamRemoteStorage.FileExists("profile.dat"));
		}

		[Fact]
		public void BOOT_14_PlayersAndInGameInputMaps()
		{
			SystemManager system = Add<SystemManager>("SystemManager");
			Player main = system.GetInput(PlayerType.MainPlayer);
			Player any = system.GetInput(PlayerType.AnyInput);
			Assert.Same(ReInput.players.GetPlayer(0), main);
			Assert.Same(ReInput.players.GetSystemPlayer(), any);
			Assert.Null(system.GetInput(PlayerType.Max));

			ControllerMap game = new ControllerMap(ControllerType.Joystick, 0, RewiredConsts.Category.Default, 0);
			ControllerMap menu = new ControllerMap(ControllerType.Joystick, 0, RewiredConsts.Category.Menu, 0);
			main.controllers.maps.AddMap(game);
			main.controllers.maps.AddMap(menu);
			system.EnableInGameInputMaps(false);
			Assert.False(game.enabled);
			Assert.True(menu.enabled);
			system.EnableAllInputMaps(true);
			Assert.True(game.enabled);

			Joystick pad = ReInput.ConnectJoystick("Pad");
			main.controllers.AddController(pad, false);
			any.controllers.AddController(pad, false);
			system.RemoveAllPlayers();
			Assert.Equal(0, main.controllers.joystickCount);
			Assert.Equal(1, any.controllers.joystickCount);
			Assert.False(system.RemovePlayer(PlayerType.AnyInput));
		}

		[Fact]
		public void BOOT_14_ConnectedPadJoinsTheKeyboardPlayer()
		{
			SystemManager system = Add<SystemManager>("SystemManager");
			Player main = system.GetInput(PlayerType.MainPlayer);
			GenericPlayerBindings bindings = new GenericPlayerBindings();
			bindings.Initialize();
			new UserEngagementSteam(bindings);

			Joystick first = ReInput.ConnectJoystick("Pad 1");
			Assert.False(main.controllers.ContainsController(first));
			Assert.True(system.GetInput(PlayerType.AnyInput).controllers.ContainsController(first));

			bindings.BindKeyboard(PlayerType.MainPlayer);
			Joystick second = ReInput.ConnectJoystick("Pad 2");
			Assert.True(main.controllers.ContainsController(second));
		}

		[Fact]
		public void BOOT_15_RescuedBeesReachSteamStatsAndAchievements()
		{
			SavegameManager saves = AddSaveServices(steamRunning: true);
			SystemManager system = SystemManager.instance;
			system.AchievementSetup = Achievements();
			system.PublicStatSetup = PublicStats();
			system.RichPresenceSetup = ScriptableObject.CreateInstance<RichPresenceSetup>();
			system.RichPresenceSetup.data = new[] { new RichPresenceSetup.Setup { SteamIdentifier = "#Hub" } };
			saves.NewGame(0);
			Frames(1);
			SteamStatsImpl stats = (SteamStatsImpl)SystemManager.Stats;
			Assert.False(stats.SetAchievement(EAchievements.ACHIEVEMENT_RESCUE_1));

			RunOnEngine(stats.DownloadStatsAndAchievements());
			saves.SetOverworldBeeGuardRescued(saves.BeeGuardDataListOverworld.beeGuards[0]);
			saves.SetOverworldBeeGuardRescued(saves.BeeGuardDataListOverworld.beeGuards[1]);
			RunUntil(() => system.profile.achievements[(int)EAchievements.ACHIEVEMENT_RESCUE_1].unlocked);
			Assert.True(stats.SetPresence((ERichPresence)0));

			Assert.True(SteamUserStats.GetAchievement("RESCUE_1", out bool rescue1) && rescue1);
			Assert.True(SteamUserStats.GetAchievement("RESCUE_25", out bool rescue25) && !rescue25);
			Assert.True(SteamUserStats.GetStat("BEES", out int bees));
			Assert.Equal(2, bees);
			Assert.Equal(2, system.profile.globalStats[(int)EStats.STAT_BEES]);
			Assert.Equal("#Hub", SteamFriends.GetRichPresenceForTest("steam_display"));

			WorldData world = TestSaves.World(17);
			foreach (LevelData level in world.levels)
				level.beeGuardData = ScriptableObject.CreateInstance<BeeGuardData>();
			saves.WorldSetup2DLevels.worlds = new[] { world };
			saves.savegame.Worlds2D = new[] { new Savegame.World2D(17) };
			foreach (Savegame.Level2D level in saves.savegame.Worlds2D[0].Levels)
				level.CommonData.SuccessfulAttempts = 1;
			for (int i = 2; i < BeeGuardData.MaxOverworldBees; i++)
				saves.SetOverworldBeeGuardRescued(saves.BeeGuardDataListOverworld.beeGuards[i]);
			RunUntil(() => system.profile.globalStats[(int)EStats.STAT_BEES] == 25);
			Assert.True(SteamUserStats.GetAchievement("RESCUE_25", out rescue25) && rescue25);
		}

		[Fact]
		public void BOOT_16_PcShowsItsOwnObjectsAndHidesTheCursor()
		{
			GameObject consolePrompt = new GameObject("ConsolePrompt");
			GameObject keyboardPrompt = new GameObject("KeyboardPrompt");
			keyboardPrompt.SetActive(false);

			GameObject holder = new GameObject("PlatformSetup");
			holder.SetActive(false);
			PlatformDependentSetEnabled setEnabled = holder.AddComponent<PlatformDependentSetEnabled>();
			SetInspectorField(setEnabled, "m_platform", PlatformDependentSetEnabled.EPlatform.PS4_And_XboxOne);
			SetInspectorField(setEnabled, "m_enabledOnPlatform", new[] { consolePrompt });
			SetInspectorField(setEnabled, "m_disabledOnPlatform", new[] { keyboardPrompt });
			holder.AddComponent<HideMouseCursor>();
			holder.SetActive(true);
			Frames(1);

			Assert.False(consolePrompt.activeSelf);
			Assert.True(keyboardPrompt.activeSelf);
			Assert.False(Cursor.visible);
		}

		[Fact]
		public void BOOT_17_SettingsApplyAndShadowsRestore()
		{
			ApplicationSettings settings = Add<ApplicationSettings>("ApplicationSettings");
			Frames(1);
			ShadowQuality shadows = QualitySettings.shadows;
			float distance = QualitySettings.shadowDistance;
			int cascades = QualitySettings.shadowCascades;
			int lights = QualitySettings.pixelLightCount;
			ScreenResolutionChangedEvent changed = null;
			EventDispatcher<ScreenResolutionChangedEvent>.EventCallback onChanged = e => changed = e;
			EventDispatcher<ScreenResolutionChangedEvent>.Subscribe(onChanged);

			settings.SetVSyncCount(0);
			settings.SetTargetFPS(30);
			settings.SetResolution(1280, 720, false);
			settings.SetShadows(ShadowQuality.Disable);
			settings.SetShadowDistance(5f);
			settings.SetShadowCascades(1);
			settings.SetPixelLightCount(0);
			EventDispatcher<ScreenResolutionChangedEvent>.Unsubscribe(onChanged);

			Assert.Equal(0, QualitySettings.vSyncCount);
			Assert.Equal(30, Application.targetFrameRate);
			Assert.Equal(1280, Screen.width);
			Assert.False(Screen.fullScreen);
			Assert.Equal(720, changed.mNewHeight);
			Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);

			settings.RestoreOriginalShadows();
			settings.RestoreOriginalPixelLightCount();

			Assert.Equal(shadows, QualitySettings.shadows);
			Assert.Equal(distance, QualitySettings.shadowDistance);
			Assert.Equal(cascades, QualitySettings.shadowCascades);
			Assert.Equal(lights, QualitySettings.pixelLightCount);
		}

		[Fact]
		public void BOOT_18_TextLookedUpInTheProfileLanguage()
		{
			SystemManager system = Add<SystemManager>("SystemManager");
			system.NewProfile();
			system.SetProfileLanguage(SystemLanguage.French);

			AddTextManager((SystemLanguage.English, "en_gb", new[] { "Start", "Quit" }), (SystemLanguage.French, "fr_fr", new[] { "Jouer", "Quitter", "{Title:Plumes}" }));
			Frames(1);

			LocalisationGameUtility lines = new LocalisationGameUtility(Lines(1, 2), false);
			Assert.Equal("Quitter", lines.GetText(0));
			Assert.Equal("<style=\"Title\">Plumes</style>", lines.GetText(1));

			system.SetProfileLanguage(SystemLanguage.English);
			system.ReloadText();
			Assert.Equal("Quit", lines.GetText(0));
		}

		[Fact]
		public void BOOT_19_LevelStartOutsideA2DLevelIsTheOverworld()
		{
			AnalyticsEngine engine = Add<AnalyticsEngine>("AnalyticsEngine");
			AnalyticsHelper helper = Add<AnalyticsHelper>("AnalyticsHelper");
			engine.SetLevelDetails(true, "Level_01", LevelState.State2, 3);

			helper.LevelStartAttempt();
			engine.GetLevelDetails(out string name, out LevelState state);

			Assert.Equal("[Overworld]", name);
			Assert.Equal(LevelState.None, state);
		}

		// Scenes the project's data names (the code names only the loading screen and the splash): values without a name in code.
		internal static readonly EScenes Hub = (EScenes)10;

		internal static readonly EScenes Level = (EScenes)11;

		static GameObject AddListener(string name, bool inHub, bool in2DLevel)
		{
			GameObject holder = new GameObject(name);
			holder.SetActive(false);
			SceneTransitionListener listener = holder.AddComponent<SceneTransitionListener>();
			listener.ActiveInHubWorld = inHub;
			listener.ActiveIn2DLevel = in2DLevel;
			holder.SetActive(true);
			return holder;
		}

		internal static SceneTransitionController AddSceneTransitionController()
		{
			GameObject holder = new GameObject("SceneTransitionController");
			holder.SetActive(false);
			SceneTransitionController transitions = holder.AddComponent<SceneTransitionController>();
			transitions.LoadingSplashScene = EScenes._Bounce_Frontend_Splash;
			transitions.MainHubScene = Hub;
			transitions.TutorialScene = (EScenes)15;
			transitions.CommonScene = (EScenes)16;
			transitions.AudioBankSetupData = Banks(EScenes._Bounce_Frontend_Splash, "Frontend");
			holder.SetActive(true);
			return transitions;
		}

		// The loading screen scene's objects: its controller with the spinning icon, the tip box and the tips (lines of the text manager).
		static void AddLoadingScreen()
		{
			GameObject holder = new GameObject("LoadingScreen");
			holder.SetActive(false);
			LoadingScreenController screen = holder.AddComponent<LoadingScreenController>();
			screen.LoadingIcon = new GameObject("LoadingIcon");
			LoadingScreenTipController tips = new GameObject("Tips").AddComponent<LoadingScreenTipController>();
			tips.TipText = new GameObject("TipText").AddComponent<UITextController>();
			SetInspectorField(screen, "m_tipController", tips);
			SetInspectorField(screen, "m_tipConversationData", Lines(0));
			holder.SetActive(true);
		}

		static void AddWorldInfo(WorldSetup worlds, bool is2DLevel)
		{
			GameObject holder = new GameObject("WorldInfo");
			holder.SetActive(false);
			WorldInfo info = holder.AddComponent<WorldInfo>();
			info.IsScene2D = is2DLevel;
			info.worldID.worldSetup = is2DLevel ? worlds : null;
			info.showWorldSplash = false;
			holder.SetActive(true);
		}

		// The achievement and public stat setup assets: each entry's Steam name is its enum name without the prefix.
		static AchievementSetup Achievements()
		{
			AchievementSetup setup = ScriptableObject.CreateInstance<AchievementSetup>();
			setup.data = new AchievementSetup.Setup[(int)EAchievements.Count];
			for (int i = 0; i < setup.data.Length; i++)
				setup.data[i] = new AchievementSetup.Setup { AchievementType = (EAchievements)i, SteamIdentifier = ((EAchievements)i).ToString().Replace("ACHIEVEMENT_", "") };
			return setup;
		}

		static PublicStatSetup PublicStats()
		{
			PublicStatSetup setup = ScriptableObject.CreateInstance<PublicStatSetup>();
			setup.data = new PublicStatSetup.Setup[(int)EStats.STAT_BADDIEROOM + 1];
			for (int i = 0; i < setup.data.Length; i++)
				setup.data[i] = new PublicStatSetup.Setup { steamIdentifier = ((EStats)i).ToString().Replace("STAT_", "") };
			return setup;
		}

		// The boot scene's text manager: its language setup and each locale's lines.
		internal static void AddTextManager(params (SystemLanguage language, string locale, string[] lines)[] tables)
		{
			GameObject textObject = new GameObject("TextManager");
			textObject.SetActive(false);
			TextManager text = textObject.AddComponent<TextManager>();
			text.languageSetup = ScriptableObject.CreateInstance<LanguageSetup>();
			text.languageSetup.data = Array.ConvertAll(tables, t => new LanguageSetup.Setup { language = t.language, locale = t.locale });
			text.locStringsForPlatform = ScriptableObject.CreateInstance<TextLocaleTable>();
			text.locStringsForPlatform.localeData = Array.ConvertAll(tables, t => new TextLocaleData { Locale = t.locale, StringData = Strings(t.lines) });
			textObject.SetActive(true);
		}

		static StringData Strings(string[] lines)
		{
			StringData data = ScriptableObject.CreateInstance<StringData>();
			data.data = lines;
			return data;
		}

		// A TextData asset naming lines of the string tables by index.
		static TextData Lines(params int[] indices)
		{
			TextData data = ScriptableObject.CreateInstance<TextData>();
			data.data = Array.ConvertAll(indices, i => new TextData.Item { index = i });
			return data;
		}

		static void SetInspectorField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}

		// The boot scene's SavegameManager with its setup assets: one world of two levels, the overworld's bee guards, no tonics.
		static SavegameManager AddSavegameManager()
		{
			return TestSaves.Manager(TestSaves.World(2));
		}

		// The boot scene's save services on the PC build: the system manager (Steam's, hooking its own storage, when the test
		// starts Steam), the stat and tonic managers, the savegame manager with the game-ending reward tonic (one of the tonics); a profile loaded.
		static SavegameManager AddSaveServices(bool steamRunning = false)
		{
			if (steamRunning)
				AddSteamSystemManager("english");
			else
			{
				Add<SystemManager>("SystemManager");
				SystemManager.Storage = new SteamStorageImpl();
			}
			SystemManager.instance.NewProfile();
			Add<GameStatManager>("GameStatManager");
			SavegameManager saves = AddSavegameManager();
			saves.SpecialGameEndingRewardTonic = ScriptableObject.CreateInstance<Tonic>();
			saves.SpecialGameEndingRewardTonic.Guid = "ending-reward";
			saves.TonicLookup.Tonics = new[] { saves.SpecialGameEndingRewardTonic };
			GameObject tonics = new GameObject("TonicManager");
			tonics.SetActive(false);
			tonics.AddComponent<TonicManager>().TonicLookup = saves.TonicLookup;
			tonics.SetActive(true);
			return saves;
		}

		// Steam running with the game launched through it, in the given language; then the boot scene's system manager.
		internal static SteamSystemManager AddSteamSystemManager(string steamLanguage)
		{
			SteamAPI.SetRunningForTest(SteamSystemManager.AppID, steamLanguage);
			Add<CoroutineHelper>("CoroutineHelper");
			return Add<SteamSystemManager>("SystemManager");
		}

		// Runs one of the game's coroutines on the engine's frames, where Steam's answers arrive through SteamAPI.RunCallbacks.
		static void RunOnEngine(IEnumerator routine)
		{
			bool done = false;
			CoroutineHelper.instance.StartCoroutine(Then(routine, () => done = true));
			RunUntil(() => done);
		}

		static IEnumerator Then(IEnumerator routine, Action done)
		{
			yield return routine;
			done();
		}

		// The build's scenes, each in its asset bundle, as ScenesInfo's SceneData lists them; AsyncLoader readies the bundles.
		internal static ScenesInfo AddScenes(params (EScenes scene, string name)[] scenes)
		{
			SceneData data = ScriptableObject.CreateInstance<SceneData>();
			data.LookupTable = new SceneInfo[scenes.Length];
			List<string> names = new List<string>();
			for (int i = 0; i < scenes.Length; i++)
			{
				data.LookupTable[i] = new SceneInfo { HashID = scenes[i].scene.ToString().GetHashCode(), SceneName = scenes[i].name };
				AssetBundle bundle = new AssetBundle(scenes[i].name.ToLowerInvariant());
				bundle.AddScene(scenes[i].name);
				AssetBundleManager.RegisterBuiltBundle(scenes[i].name.ToLowerInvariant(), bundle);
				names.Add(scenes[i].name);
			}
			SceneManager.SetBuildScenes(names.ToArray());
			ScenesInfo info = Add<ScenesInfo>("ScenesInfo");
			info.ScenesData = data;
			AsyncLoader loader = Add<AsyncLoader>("AsyncLoader");
			RunUntil(() => loader.IsReadyToLoadAssetBundles);
			return info;
		}

		static AudioBankSetupData Banks(EScenes scene, params string[] bankNames)
		{
			AudioBankSetupData data = ScriptableObject.CreateInstance<AudioBankSetupData>();
			AK.Wwise.Bank[] banks = new AK.Wwise.Bank[bankNames.Length];
			for (int i = 0; i < banks.Length; i++)
				banks[i] = new AK.Wwise.Bank { Name = bankNames[i] };
			data.SceneBankDataList = new[] { new AudioBankSetupData.SceneBankData { Scene = scene, Banks = banks } };
			return data;
		}

		internal static void RunUntil(Func<bool> done, int maxFrames = 600)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
				Engine.Tick();
			Assert.True(done());
		}
	}
}
