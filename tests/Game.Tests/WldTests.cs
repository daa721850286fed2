using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WldTests : TestScene
	{
		static StateToggled Toggled(string name, LevelState states)
		{
			GameObject root = new GameObject(name);
			root.SetActive(false);
			StateToggled toggled = root.AddComponent<StateToggled>();
			toggled.ValidLevelStates = states;
			for (int i = 0; i < 2; i++)
			{
				GameObject child = new GameObject(name + " content " + i);
				child.transform.SetParent(root.transform, false);
				child.SetActive(false);
			}
			return toggled;
		}

		[Fact]
		public void WLD_11_LevelStateToggledContent()
		{
			MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState = LevelState.State2;
			StateToggled flooded = Toggled("Flooded", LevelState.State2 | LevelState.State3);
			StateToggled dry = Toggled("Dry", LevelState.State1);
			StateToggled always = Toggled("Always", LevelState.None);
			dry.transform.GetChild(0).gameObject.SetActive(true);

			flooded.gameObject.SetActive(true);
			dry.gameObject.SetActive(true);
			always.gameObject.SetActive(true);
			Assert.True(flooded.IsToggled());
			Assert.True(always.IsToggled());
			Assert.False(dry.transform.GetChild(0).gameObject.activeSelf);
			Assert.False(dry.transform.GetChild(1).gameObject.activeSelf);

			dry.gameObject.SetActive(false);
			MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState = LevelState.State1;
			dry.gameObject.SetActive(true);
			Assert.True(dry.IsToggled());
		}

		[Fact]
		public void WLD_14_SecretExitTakenIsNotifiedAndRemembered()
		{
			LevelInstanceInfo info = MonoBehaviourSingleton<LevelInstanceInfo>.instance;
			FSMOwner level = Add<FSMOwner>("Level flow");
			FSM flow = ScriptableObject.CreateInstance<FSM>();
			ActionState playing = flow.AddActionState("Playing");
			playing.repeatStateActions = true;
			ActionState secret = flow.AddActionState("SecretExit");
			secret.repeatStateActions = true;
			playing.AddTransition(secret, new CheckScrenExitTakenEvent());
			level.behaviour = flow;
			Frames(2);
			Assert.Equal("Playing", level.currentRootStateName);
			Assert.Equal(LevelSecretExit.None, info.SecretExitTaken);

			FSMOwner exit = Add<FSMOwner>("Secret exit");
			FSM notify = ScriptableObject.CreateInstance<FSM>();
			notify.AddActionState("Taken").AddAction(new NotifySecretExitTaken());
			exit.behaviour = notify;
			Frames(2);
			Assert.Equal(LevelSecretExit.SecretExit1, info.SecretExitTaken);
			Assert.Equal("SecretExit", level.currentRootStateName);
		}

		// The boot scene's save services on the PC build with two 2D worlds, the first one open, and a new game started.
		static SavegameManager NewGame()
		{
			SavegameManager saves = TestSaves.Services(TestSaves.World(1), TestSaves.World(1));
			saves.NewGame(0);
			saves.SetWorldLocked(0, WorldData.ChallengeType.None, false);
			return saves;
		}

		[Fact]
		public void WLD_15_HubInfoHoldsEachWorldsUnlocksFromTheSave()
		{
			NewGame();
			HubInfo hub = Add<HubInfo>("HubInfo");
			Frames(1);
			string world = WorldUnlockState.WorldUnlockVarNames[(int)WorldUnlockState.WorldUnlockType.World];
			string extension = WorldUnlockState.WorldUnlockVarNames[(int)WorldUnlockState.WorldUnlockType.WorldExtension];
			Assert.Same(hub, HubInfo.Instance);
			Assert.True(hub.HasUnlocked(world, 0));
			Assert.False(hub.HasUnlocked(world, 1));
			Assert.False(hub.HasUnlocked(extension, 0));

			hub.PerformUnlock(extension, 0);
			Assert.True(hub.HasUnlocked(extension, 0));
			Assert.False(hub.HasUnlocked(extension, 1));
			Assert.Contains(extension, hub.GetBBDataForWorld(0));
			Assert.Equal(string.Empty, hub.GetBBDataForWorld(2));
		}

		[Fact]
		public void WLD_07_PerformUnlockOpensTheWorldInTheSaveAndTheHub()
		{
			SavegameManager saves = NewGame();
			HubInfo hub = Add<HubInfo>("HubInfo");
			GameObject gate = new GameObject("World 2 gate");
			gate.SetActive(false);
			gate.AddComponent<UnlockHelper>().WorldIndex = 1;
			FSMOwner owner = gate.AddComponent<FSMOwner>();
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState unlock = fsm.AddActionState("Unlock");
			unlock.AddAction(new PerformUnlock { UnlockType = WorldUnlockState.WorldUnlockType.World, Cost = 50 });
			owner.behaviour = fsm;
			Frames(1);
			Assert.True(saves.savegame.Worlds2D[1].IsLocked);

			gate.SetActive(true);
			Frames(2);
			Assert.False(saves.savegame.Worlds2D[1].IsLocked);
			Assert.True(hub.HasUnlocked(WorldUnlockState.WorldUnlockVarNames[0], 1));
		}

		[Fact]
		public void WLD_08_OverworldBeeRescuedIsCheckedFromTheSave()
		{
			SavegameManager saves = NewGame();
			GameObject hub = new GameObject("WorldInfo");
			hub.SetActive(false);
			WorldInfo info = hub.AddComponent<WorldInfo>();
			info.IsScene2D = false;
			info.showWorldSplash = false;
			hub.SetActive(true);
			BeeGuardData bee = saves.BeeGuardDataListOverworld.beeGuards[3];

			FSMOwner npc = Add<FSMOwner>("Queen B");
			FSM talk = ScriptableObject.CreateInstance<FSM>();
			ActionState waiting = talk.AddActionState("Waiting");
			waiting.repeatStateActions = true;
			ActionState thanks = talk.AddActionState("Thanks");
			thanks.repeatStateActions = true;
			waiting.AddTransition(thanks, new CheckOverworldBeeRescued { BeeGuardData = bee });
			npc.behaviour = talk;
			Frames(3);
			Assert.Equal("Waiting", npc.currentRootStateName);

			FSMOwner cage = Add<FSMOwner>("Bee cage");
			FSM open = ScriptableObject.CreateInstance<FSM>();
			open.AddActionState("Open").AddAction(new SetOverworldBeeRescued { BeeGuardData = bee });
			cage.behaviour = open;
			Frames(3);
			Assert.True(saves.GetOverworldBeeGuardRescued(bee));
			Assert.False(saves.GetOverworldBeeGuardRescued(saves.BeeGuardDataListOverworld.beeGuards[2]));
			Assert.Equal("Thanks", npc.currentRootStateName);
		}

		[Fact]
		public void WLD_09_LevelStatsHelperCountsTheCurrent2DLevel()
		{
			SavegameManager saves = NewGame();
			MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState = LevelState.State1;
			GameObject level = new GameObject("WorldInfo");
			level.SetActive(false);
			WorldInfo info = level.AddComponent<WorldInfo>();
			info.worldID.worldSetup = saves.WorldSetup2DLevels;
			info.showWorldSplash = false;
			LevelStatsHelper stats = level.AddComponent<LevelStatsHelper>();
			level.SetActive(true);

			stats.LevelAttempts = 1;
			stats.LevelAttempts = 1;
			stats.LevelSuccessfulAttempts = 1;
			Assert.Equal(2, stats.LevelAttempts);
			Assert.Equal(1, stats.LevelSuccessfulAttempts);
			Assert.Equal(2, saves.GetLevelAttempts(WorldData.ChallengeType.None, 0, 0));
			Assert.True(stats.IsNormal2DLevel);
			Assert.False(stats.IsChallengeLevel);
		}
		[Fact]
		public void WLD_04_LevelGraphCountsASuccessAndReadsTheStrengthTest()
		{
			SavegameManager saves = NewGame();
			GameObject level = new GameObject("WorldInfo");
			level.SetActive(false);
			WorldInfo info = level.AddComponent<WorldInfo>();
			info.worldID.worldSetup = saves.WorldSetup2DLevels;
			info.showWorldSplash = false;
			level.SetActive(true);
			saves.savegame.Worlds2D[0].IsStrengthTestDefeated = true;

			FSMOwner owner = Add<FSMOwner>("Level end");
			Blackboard blackboard = owner.gameObject.AddComponent<Blackboard>();
			blackboard.AddVariable("Beaten", false);
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState won = fsm.AddActionState("Won");
			won.AddAction(new IncrementLevelSuccessfulAttempts { LevelState = new BBParameter<LevelState> { value = LevelState.State1 } });
			won.AddAction(new GetWorldStrengthTestDefeated { SaveAs = new BBParameter<bool> { name = "Beaten" } });
			won.AddTransition(fsm.AddActionState("Done"));
			owner.behaviour = fsm;
			Frames(2);
			Assert.Equal(1, saves.GetLevelSuccessfulAttempts(WorldData.ChallengeType.None, 0, 0));
			Assert.True(blackboard.GetVariable<bool>("Beaten").value);
		}
		[Fact]
		public void WLD_12_ChallengeCounterCountsKillsWhileEnabledUntilReset()
		{
			EnemyChallengeCounter counter = Add<EnemyChallengeCounter>("Challenge counter");
			EventDispatcher<EnemyKilledEvent>.Dispatch(new EnemyKilledEvent());
			EventDispatcher<EnemyKilledEvent>.Dispatch(new EnemyKilledEvent());
			Assert.Equal(2, counter.EnemiesKilledCount);

			counter.enabled = false;
			EventDispatcher<EnemyKilledEvent>.Dispatch(new EnemyKilledEvent());
			Assert.Equal(2, counter.EnemiesKilledCount);

			counter.DoReset();
			counter.enabled = true;
			EventDispatcher<EnemyKilledEvent>.Dispatch(new EnemyKilledEvent());
			Assert.Equal(1, counter.EnemiesKilledCount);
		}

		static StrengthTest StrengthTest(Vector3 position)
		{
			GameObject go = new GameObject("Strength test");
			go.SetActive(false);
			go.transform.position = position;
			go.AddComponent<Rigidbody>().isKinematic = true;
			go.AddComponent<ObjectEventDispatcher>();
			Health health = go.AddComponent<Health>();
			health.MaxHealth = 3;
			StrengthTest test = go.AddComponent<StrengthTest>();
			test.Animator = go.AddComponent<Animator>();
			test.HitPointCollider = go.AddComponent<BoxCollider>();
			GameObject hitFloor = new GameObject("Hit floor");
			hitFloor.layer = Layers.LayerOnlyCollidesWithDefault.ID;
			hitFloor.transform.SetParent(go.transform, false);
			BoxCollider hitFloorBox = hitFloor.AddComponent<BoxCollider>();
			hitFloorBox.isTrigger = true;
			hitFloorBox.size = new Vector3(1f, 1.2f, 1f);
			hitFloor.AddComponent<StrengthTestHitFloorTrigger>();
			test.HitFloorCollider = hitFloorBox;
			GameObject alert = new GameObject("Alert area");
			alert.transform.SetParent(go.transform, false);
			BoxCollider alertBox = alert.AddComponent<BoxCollider>();
			alertBox.isTrigger = true;
			alertBox.size = new Vector3(12f, 10f, 4f);
			alert.AddComponent<StrengthTestAlertArea>();
			alert.layer = Layers.LayerOnlyCollidesWithPlayer.ID;
			test.SecretHintDetectionTrigger = new GameObject("Secret hint").AddComponent<SecretHintDetectionTrigger>();
			test.SecretHintDetectionTrigger.transform.SetParent(go.transform, false);
			test.PickupPrefab = PckTests.QuillPrefab<BasePickup>(5, false);
			test.PickupData = new GameObject("Pickup spot").AddComponent<PickupData>();
			test.PickupData.transform.position = position - Vector3.up * 3.5f;
			test.PickupData.Identifier = 7;
			go.SetActive(true);
			return test;
		}

		[Fact]
		public void WLD_10_StrengthTestLaughsOrIsScaredFallsWhenBeatenDropsAPickupAndSavesTheDefeat()
		{
			SavegameManager saves = PckTests.Level2D();
			GameObject ground = new GameObject("Floor");
			BoxCollider floor = ground.AddComponent<BoxCollider>();
			floor.size = new Vector3(40f, 1f, 4f);
			ground.transform.position = new Vector3(0f, -0.5f, 0f);
			StrengthTest test = StrengthTest(new Vector3(0f, 4f, 0f));
			PlayerLogic player = TestPlayer.Build(new Vector3(-4f, 1f, 0f));
			Frames(3);
			Assert.True(test.Animator.GetBool("Laugh"));
			Assert.False(test.Animator.GetBool("Scared"));
			player.MyPlayerAsk.ForcePosition(new Vector3(-4f, 6f, 0f));
			Frames(1);
			Assert.True(test.Animator.GetBool("Scared"));
			Assert.False(test.Animator.GetBool("Laugh"));
			player.MyPlayerAsk.ForcePosition(new Vector3(-4f, 1f, 0f));

			test.GetComponent<Health>().SubtractHealth(3);
			Frames(1);
			Assert.True(test.Animator.GetCurrentAnimatorStateInfo(0).IsName("Hit"));
			BasePickup pickup = test.PickupData.GetComponentInChildren<BasePickup>(true);
			Assert.Equal(7, pickup.PickupData.Identifier);
			Assert.False(pickup.gameObject.activeSelf);
			Seconds(1f);
			Assert.True(test.Animator.GetCurrentAnimatorStateInfo(0).IsName("HitFloor"));
			Assert.True(pickup.gameObject.activeSelf);
			Assert.Null(pickup.transform.parent);
			Seconds(1.2f);
			Assert.False(test.gameObject.activeSelf);
			Assert.False(saves.savegame.Worlds2D[0].IsStrengthTestDefeated);
			EventDispatcher<LevelEndSequenceStartedEvent>.Dispatch(new LevelEndSequenceStartedEvent { LevelState = LevelState.State1 });
			Assert.True(saves.savegame.Worlds2D[0].IsStrengthTestDefeated);

			StrengthTest beaten = StrengthTest(new Vector3(20f, 4f, 0f));
			Frames(2);
			Assert.True(beaten.gameObject.activeSelf);
			player.MyPlayerAsk.ForcePosition(new Vector3(18f, 1f, 0f));
			Frames(2);
			Assert.False(beaten.gameObject.activeSelf);
			Assert.True(beaten.PickupData.GetComponentInChildren<BasePickup>(true) == null);
		}

		static T Costing<T>(string name, int cost) where T : MonoBehaviour
		{
			T helper = Add<T>(name);
			typeof(T).GetField("mUnlockCost", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(helper, cost);
			return helper;
		}

		[Fact]
		public void WLD_06_PaywallTakesTokensQuillUnlockRefusesTooFewAndFliesQuillsQueenBFollowsTheTowers()
		{
			SavegameManager saves = PckTests.Hub();
			HudController hud = PckTests.Hud();
			saves.savegame.player.TrowzaTokenCount = 4;
			saves.CollectOverworldQuills(30);
			PaywallUnlockHelper paywall = Costing<PaywallUnlockHelper>("Trowzer paywall", 3);
			paywall.Identifier = 2;
			QuillUnlockHelper dear = Costing<QuillUnlockHelper>("Dear unlock", 50);
			QuillUnlockHelper cheap = Costing<QuillUnlockHelper>("Cheap unlock", 20);
			cheap.ValuePerQuill = 5;
			cheap.QuillieDestinationTransform = new GameObject("Unlock spot").transform;
			GameObject queen = new GameObject("Queen B");
			queen.AddComponent<SetQueenBActive>();
			Frames(2);
			Assert.False(paywall.IsPaywallUnlocked);

			paywall.IsPaywallUnlocked = true;
			Assert.True(paywall.IsPaywallUnlocked);
			Assert.True(saves.IsPaywallUnlocked(2));
			Assert.False(saves.IsPaywallUnlocked(1));
			Assert.Equal(1, saves.GetAllTrowzaTokenCount());
			Assert.True(hud.trowzaTokenCounterController.gameObject.activeSelf);

			Assert.False(dear.CanUnlock);
			Assert.True(cheap.CanUnlock);
			cheap.UnlockStarted = true;
			Assert.Equal(10, saves.GetAllQuillCount());
			Assert.False(cheap.CanUnlock);
			Frames(2);
			Assert.False(cheap.UnlockFinished);
			Assert.NotEmpty(Object.FindObjectsOfType<CollectibleHUDTween>());
			Seconds(2f);
			Assert.True(cheap.UnlockFinished);
			Assert.Equal("10", hud.quillCounterController.GetComponentInChildren<TMPro.TMP_Text>(true).text);

			EventDispatcher<TurnQueenBOffHivoryTowers>.Dispatch(new TurnQueenBOffHivoryTowers { TurnOff = true });
			Assert.False(queen.activeSelf);
			EventDispatcher<TurnQueenBOffHivoryTowers>.Dispatch(new TurnQueenBOffHivoryTowers { TurnOff = false });
			Assert.True(queen.activeSelf);
		}

		[Fact]
		public void WLD_13_BackInTheHubWithANewBeeTheRescueSequencePlaysAfterTheFadeIn()
		{
			SavegameManager saves = PckTests.Hub();
			MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState = LevelState.State1;
			LevelInstanceInfo levels = MonoBehaviourSingleton<LevelInstanceInfo>.instance;
			GameObject tents = new GameObject("Bee tents");
			tents.SetActive(false);
			tents.transform.SetParent(WorldInfo.instance.transform, false);
			FSM tentGraph = ScriptableObject.CreateInstance<FSM>();
			tentGraph.AddActionState("Tents").repeatStateActions = true;
			tents.AddComponent<FSMOwner>().behaviour = tentGraph;
			BeeRescuedHandler handler = tents.AddComponent<BeeRescuedHandler>();
			handler.BeeRescuedPrefab = new GameObject("Bee rescued");
			handler.WaitForBeeAnimSeconds = 1f;
			tents.SetActive(true);
			PlayerLogic player = TestPlayer.Build(new Vector3(2f, 0f, 0f));
			int opened = 0;
			EventDispatcher<PauseMenuBeeRescueStartedEvent>.Subscribe(e => opened++);
			Frames(2);
			Assert.True(handler.HasSequenceFinished);

			saves.SetOverworldBeeGuardRescued(saves.BeeGuardDataListOverworld.beeGuards[0]);
			PlayLevel(saves, null, true);
			Frames(2);
			Assert.Equal(LevelState.State1, levels.CompletedLevelState);
			Assert.False(handler.HasSequenceFinished);
			Assert.Empty(Object.FindObjectsOfType<PoolableGameObject>());

			EventDispatcher<FadeInEnd>.Dispatch(new FadeInEnd());
			Frames(2);
			Assert.Equal(player.transform.position.x, Assert.Single(Object.FindObjectsOfType<PoolableGameObject>()).transform.position.x);
			Assert.Equal(0, opened);
			Seconds(1f);
			Assert.Equal(1, opened);
			Assert.False(handler.HasSequenceFinished);
			EventDispatcher<PauseMenuBeeRescueFinishedEvent>.Dispatch(new PauseMenuBeeRescueFinishedEvent());
			Frames(1);
			Assert.True(handler.HasSequenceFinished);
			Assert.Equal("Tents", tents.GetComponent<FSMOwner>().currentRootStateName);
		}

		internal static OverworldAreaData Area(string ambience, string music, params int[] paywalls)
		{
			OverworldAreaData area = ScriptableObject.CreateInstance<OverworldAreaData>();
			area.OverworldAreaAmbience = new AK.Wwise.Event { Name = ambience };
			area.OverworldAreaMusic = new AK.Wwise.State { GroupName = "Music_Area", Name = music };
			area.IsAlwaysUnlocked = paywalls.Length == 0;
			area.PaywallIdentifiers = paywalls;
			return area;
		}

		internal static LevelEntrance Entrance(string name, WorldSetup worlds, OverworldAreaData area)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			LevelEntrance entrance = go.AddComponent<LevelEntrance>();
			entrance.WorldID.worldSetup = worlds;
			LevelEntranceWarpData warp = go.AddComponent<LevelEntranceWarpData>();
			warp.OverworldArea = area;
			warp.TransformPositionOverride = new GameObject("Warp spot").transform;
			warp.TransformPositionOverride.position = new Vector3(1f, 0f, 4f);
			go.SetActive(true);
			return entrance;
		}

		[Fact]
		public void WLD_05_AreaTriggersSetAmbienceAndMusicPaywallsOpenAreasAndTheTrackerFindsWarps()
		{
			SavegameManager saves = PckTests.Hub();
			OverworldAreaData meadow = Area("Play_Amb_Meadow", "Meadow");
			OverworldAreaData tower = Area("Play_Amb_Tower", "Tower", 2, 3);
			List<OverworldAreaData> entered = new List<OverworldAreaData>();
			EventDispatcher<OverworldAreaEntranceEvent>.Subscribe(e => entered.Add(e.OverworldArea));
			foreach (OverworldAreaData area in new[] { meadow, tower })
			{
				OverworldAreaEntrance gate = Add<OverworldAreaEntrance>(area.OverworldAreaMusic.Name + " gate");
				gate.OverworldArea = area;
				gate.gameObject.layer = Layers.LayerOnlyCollidesWithPlayer.ID;
				gate.gameObject.AddComponent<BoxCollider>().isTrigger = true;
				gate.transform.position = area == meadow ? new Vector3(5f, 0f, 0f) : new Vector3(10f, 0f, 0f);
			}
			WorldSetup bossWorlds = ScriptableObject.CreateInstance<WorldSetup>();
			bossWorlds.worlds = new[] { TestSaves.World(1) };
			bossWorlds.worlds[0].challengeType = WorldData.ChallengeType.FinalBoss;
			LevelEntrance level = Entrance("Level entrance", saves.WorldSetup2DLevels, meadow);
			LevelEntrance boss = Entrance("Boss entrance", bossWorlds, tower);
			LevelEntranceTracker tracker = Add<LevelEntranceTracker>("Level entrance tracker");
			tracker.LevelEntranceList = new[] { level, boss };
			tracker.LevelEntranceWarpDataList = new[] { level.GetComponent<LevelEntranceWarpData>(), boss.GetComponent<LevelEntranceWarpData>() };
			Frames(2);
			EventDispatcher<StartLevelEvent>.Dispatch(new StartLevelEvent());
			PlayerLogic player = TestPlayer.Build(new Vector3(0f, 0f, 0f));
			Assert.Same(boss, tracker.GetBossLevelEntrance());
			LevelEntranceWarpData warp = tracker.GetLevelEntranceWarpData(level.WorldID);
			Assert.Same(level.GetComponent<LevelEntranceWarpData>(), warp);
			Assert.Equal(new Vector3(1f, 0f, 4f), warp.WarpPosition);
			Assert.Same(meadow, warp.OverworldArea);

			player.transform.position = new Vector3(5f, 0f, 0f);
			Frames(2);
			Assert.Equal(new[] { meadow }, entered);
			Assert.Same(CameraManager.instance.Camera.gameObject, Assert.Single(AkSoundEngine.GetPostedEvents("Play_Amb_Meadow")).gameObject);
			Assert.Equal(AkSoundEngine.GetIDFromString("Meadow"), AkSoundEngine.GetState("Music_Area"));
			Assert.True(meadow.IsAreaUnlocked);
			Assert.False(tower.IsAreaUnlocked);

			saves.SetPaywallLocked(3, 0, false, false, EAchievements.Invalid);
			player.transform.position = new Vector3(10f, 0f, 0f);
			Frames(2);
			Assert.Equal(new[] { meadow, tower }, entered);
			Assert.Equal(AkSoundEngine.GetIDFromString("Tower"), AkSoundEngine.GetState("Music_Area"));
			Assert.True(tower.IsAreaUnlocked);
			Assert.Equal(1, tower.PaywallsUnlockedCount);
		}

		// The player leaves the hub for the entrance's level, finishes it (or not) and the hub comes back.
		static void PlayLevel(SavegameManager saves, LevelEntrance entrance, bool finish)
		{
			GameObject hub = WorldInfo.instance.gameObject;
			EventDispatcher<EnterLevelEntranceEvent>.Dispatch(new EnterLevelEntranceEvent { LevelEntrance = entrance });
			EventDispatcher<SceneTransitionExitedHubWorld>.Dispatch(new SceneTransitionExitedHubWorld());
			hub.SetActive(false);
			WorldInfo level = LevelInfo(saves.WorldSetup2DLevels);
			if (finish)
				EventDispatcher<LevelEndSequenceStartedEvent>.Dispatch(new LevelEndSequenceStartedEvent { LevelState = LevelState.State1 });
			Object.Destroy(level.gameObject);
			Frames(1);
			hub.SetActive(true);
			EventDispatcher<SceneTransitionEnteredHubWorld>.Dispatch(new SceneTransitionEnteredHubWorld());
			EventDispatcher<PlayerSpawnedEvent>.Dispatch(new PlayerSpawnedEvent());
		}

		[Fact]
		public void WLD_03_ChallengeEntranceReopensAfterAFailAndShowsItsWinBossEntranceMovesItsSpawn()
		{
			SavegameManager saves = PckTests.Hub();
			MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState = LevelState.State1;
			LevelInstanceInfo levels = MonoBehaviourSingleton<LevelInstanceInfo>.instance;
			GameObject go = new GameObject("Challenge entrance");
			go.SetActive(false);
			LevelEntrance challenge = go.AddComponent<LevelEntrance>();
			challenge.WorldID.worldSetup = saves.WorldSetup2DLevels;
			BoxCollider trigger = go.AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			challenge.DisableCollidersOnLevelEnter = new Collider[] { trigger };
			go.AddComponent<LevelStatsHelper>().LevelEntrance = challenge;
			ChallengeLevelCompleteHandler handler = go.AddComponent<ChallengeLevelCompleteHandler>();
			handler.ChallengeLevelVisual = new GameObject("Challenge visual");
			handler.LevelCompleteVisual = new GameObject("Complete visual");
			handler.LevelCompleteVisual.SetActive(false);
			handler.LevelEntranceTrigger = trigger;
			FSMOwner exitPath = Add<FSMOwner>("Exit path");
			exitPath.enableAction = GraphOwner.EnableAction.DoNothing;
			FSM path = ScriptableObject.CreateInstance<FSM>();
			path.AddActionState("Open").repeatStateActions = true;
			exitPath.behaviour = path;
			handler.PostLevelCompleteStartFSM = new[] { exitPath };
			go.SetActive(true);
			GameObject bossSwitch = new GameObject("Boss entrance switch");
			bossSwitch.AddComponent<EnableBossLevelEntranceSwitch>();
			Frames(2);

			challenge.ToggleActiveOnLevelEnter(false);
			PlayLevel(saves, challenge, false);
			Assert.True(trigger.enabled);
			Assert.True(handler.ChallengeLevelVisual.activeSelf);
			Assert.False(exitPath.isRunning);
			Assert.False(bossSwitch.activeSelf);

			saves.SetOverworldBeeGuardRescued(saves.BeeGuardDataListOverworld.beeGuards[0]);
			PlayLevel(saves, challenge, true);
			Frames(1);
			Assert.False(handler.ChallengeLevelVisual.activeSelf);
			Assert.True(handler.LevelCompleteVisual.activeSelf);
			Assert.False(trigger.enabled);
			Assert.Equal("Open", exitPath.currentRootStateName);
			Assert.Equal(1, go.GetComponent<LevelStatsHelper>().LevelBeatenHandledCount);
			Assert.True(bossSwitch.activeSelf);

			GameObject bossObject = new GameObject("Boss entrance");
			BossLevelEntrance boss = bossObject.AddComponent<BossLevelEntrance>();
			boss.WorldID.worldSetup = saves.WorldSetup2DLevels;
			boss.BeatFinalBossLevelSpawnPoint = Add<SpawnPoint>("Beat boss spawn");
			boss.BeatFinalBossLevelFirstAttemptSpawnPoint = Add<SpawnPoint>("Beat boss first time spawn");
			PlayLevel(saves, boss, false);
			Assert.Same(bossObject.GetComponent<SpawnPoint>(), levels.GetOverworldSpawnPoint());
			PlayLevel(saves, boss, true);
			Assert.Same(boss.BeatFinalBossLevelFirstAttemptSpawnPoint, levels.GetOverworldSpawnPoint());
		}

		[Fact]
		public void WLD_02_HoldingLevelEnterFillsThePromptCountsAnAttemptAndLoadsTheLevel()
		{
			BootTests.AddScenes((EScenes._LoadingScreen, "_LoadingScreen"), (BootTests.Hub, "Hub"), (BootTests.Level, "Level_01"));
			SavegameManager saves = PckTests.Hub();
			saves.WorldSetup2DLevels.worlds[0].scene = BootTests.Level;
			Add<SceneLoader>("SceneLoader");
			Add<CoroutineHelper>("CoroutineHelper");
			BootTests.AddSceneTransitionController();
			Add<LevelLoader>("LevelLoader").MainHubScene = BootTests.Hub;
			UiTests.HudSilhouette();
			GameObject door = new GameObject("Level entrance");
			door.SetActive(false);
			door.transform.position = new Vector3(4f, 0f, 0f);
			door.AddComponent<BoxCollider>().isTrigger = true;
			door.AddComponent<ObjectEventDispatcher>();
			LevelEntrance entrance = door.AddComponent<LevelEntrance>();
			entrance.WorldID.worldSetup = saves.WorldSetup2DLevels;
			door.AddComponent<LevelEntranceInteractionController>().EnableEnterLevelAnim = false;
			GameObject prompt = new GameObject("Prompt");
			prompt.SetActive(false);
			prompt.transform.SetParent(door.transform, false);
			prompt.AddComponent<LevelEntrancePrompt>();
			door.AddComponent<LevelEntranceInteractionTrigger>().Prompt = prompt.transform;
			door.SetActive(true);
			PlayerLogic player = TestPlayer.Spawn(new Vector3(-4f, 0f, 0f), false);
			float filled = 0f;
			int entered = 0;
			EventDispatcher<LevelEntrancePromptUpdated>.Subscribe(e => filled = e.Progress);
			EventDispatcher<EnterLevelEntranceEvent>.Subscribe(e => entered++);
			Frames(2);
			Assert.False(prompt.activeSelf);

			player.transform.position = door.transform.position;
			Frames(2);
			Assert.True(prompt.activeSelf);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.LevelEnter, true);
			Seconds(0.3f);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.LevelEnter, false);
			Assert.InRange(filled, 0.3f, 0.9f);
			Seconds(0.5f);
			Assert.Equal(0f, filled);
			Assert.Equal(0, entered);

			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.LevelEnter, true);
			Seconds(0.7f);
			Assert.Equal(1, entered);
			Assert.Equal(1, saves.GetLevelAttempts(entrance.WorldID, LevelState.State1));
			Assert.Same(saves.WorldSetup2DLevels.worlds[0], SceneStartParameters.instance.WorldData);
			Assert.True(SceneLoader.instance.IsRunningTasks);
			int left = 0;
			EventDispatcher<SceneTransitionExitedHubWorld>.Subscribe(e => left++);
			BootTests.RunUntil(() => left == 1);
		}

		// A 2D level scene's world info for the first world of the given setup.
		internal static WorldInfo LevelInfo(WorldSetup worlds, bool splash = false)
		{
			GameObject level = new GameObject("WorldInfo");
			level.SetActive(false);
			WorldInfo info = level.AddComponent<WorldInfo>();
			info.worldID.worldSetup = worlds;
			info.showWorldSplash = splash;
			level.SetActive(true);
			return info;
		}

		static WorldInfo LoadLevel(WorldData world, bool splash)
		{
			WorldSetup setup = ScriptableObject.CreateInstance<WorldSetup>();
			setup.worlds = new[] { world };
			setup.text = ScriptableObject.CreateInstance<TextData>();
			setup.text.data = new[] { new TextData.Item { index = 1 } };
			return LevelInfo(setup, splash);
		}

		[Fact]
		public void WLD_01_EachSceneWorldInfoSetsItsRulesAndALevelShowsItsWorldName()
		{
			PckTests.Hub();
			WorldInfo hub = WorldInfo.instance;
			BootTests.AddTextManager((SystemLanguage.English, "en_gb", new[] { "Hivory Towers", "Glitterglaze Glacier" }));
			HudController hud = PckTests.Hud();
			GameObject splashObject = new GameObject("Level splash");
			splashObject.SetActive(false);
			HudTests.ViewAnimator(splashObject);
			HudSplashController splash = splashObject.AddComponent<HudSplashController>();
			splash.TitleText = new GameObject("Title").AddComponent<UITextController>();
			splash.TitleText.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
			splash.TitleText.transform.SetParent(splashObject.transform, false);
			splash.SubtitleText = new GameObject("Subtitle").AddComponent<UITextController>();
			hud.levelSplashController = splash;
			splashObject.SetActive(true);
			MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState = LevelState.State2;
			Frames(2);
			Assert.False(hub.IsScene2D);
			Assert.False(splash.gameObject.activeSelf);

			hub.gameObject.SetActive(false);
			WorldInfo level = LoadLevel(TestSaves.World(2), true);
			FSMOwner graph = Add<FSMOwner>("Level graph");
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			fsm.AddActionState("Hardcore").AddAction(new SetWorldInfoPlayerDeathType { OnPlayerDeath = new BBParameter<WorldInfo.OnPlayerDeathType> { value = WorldInfo.OnPlayerDeathType.GameOver } });
			graph.behaviour = fsm;
			Frames(2);
			Assert.Same(level, WorldInfo.instance);
			Assert.Equal(LevelState.State2, level.levelState);
			Assert.True(level.IsTonicActivationSupported);
			Assert.True(level.AllowLayleeRecollection);
			Assert.Equal(WorldInfo.OnPlayerDeathType.GameOver, level.OnPlayerDeath);
			Assert.True(splash.gameObject.activeSelf);
			Assert.Equal("Glitterglaze Glacier", splash.GetComponentInChildren<TMPro.TMP_Text>(true).text);
			Seconds(4f);
			Assert.False(splash.gameObject.activeSelf);

			UnityEngine.Object.Destroy(level.gameObject);
			UnityEngine.Object.Destroy(graph.gameObject);
			WorldData baddies = TestSaves.World(1);
			baddies.challengeType = WorldData.ChallengeType.KillBaddies;
			WorldInfo challenge = LoadLevel(baddies, false);
			Frames(2);
			Assert.Equal(WorldInfo.OnPlayerDeathType.ResetPlayer, challenge.OnPlayerDeath);
			Assert.False(challenge.IsTonicActivationSupported);
			Assert.False(challenge.AllowLayleeRecollection);
			Assert.False(splash.gameObject.activeSelf);

			UnityEngine.Object.Destroy(challenge.gameObject);
			Frames(1);
			hub.gameObject.SetActive(true);
			Assert.Same(hub, WorldInfo.instance);
		}
	}
}
