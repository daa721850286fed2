using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PckTests : TestScene
	{
		// The player prefab with the pickup collector it carries.
		static PlayerLogic AwakePlayer(Vector3 position)
		{
			PlayerLogic logic = TestPlayer.Build(position);
			TestPlayer.AddPickupCollector(logic, Layers.LayerPlayer.ID);
			return logic;
		}

		static BasePickup Quill(Vector3 position, int value, Transform parent = null)
		{
			BasePickup pickup = QuillPrefab<BasePickup>(value, false);
			pickup.transform.SetParent(parent, false);
			pickup.transform.position = position;
			pickup.gameObject.SetActive(true);
			return pickup;
		}

		internal static T QuillPrefab<T>(int value, bool dynamic) where T : BasePickup
		{
			GameObject go = new GameObject("Quill");
			go.SetActive(false);
			T pickup = go.AddComponent<T>();
			pickup.GetComponent<PickupData>().Value = value;
			pickup.Static = new GameObject("Static");
			pickup.Static.transform.SetParent(go.transform, false);
			if (dynamic)
			{
				pickup.Dynamic = new GameObject("Dynamic");
				pickup.Dynamic.SetActive(false);
				pickup.Dynamic.transform.SetParent(go.transform, false);
				pickup.Dynamic.AddComponent<Rigidbody>();
			}
			GameObject trigger = new GameObject("Collect trigger");
			trigger.transform.SetParent(go.transform, false);
			trigger.AddComponent<SphereCollider>().isTrigger = true;
			trigger.AddComponent<BasePickupCollectTriggerEventSender>();
			return pickup;
		}

		// The boot scene's save services on the PC build, a new game started with one 2D world and the given tonics.
		static SavegameManager NewGame(Tonic[] tonics)
		{
			Add<SystemManager>("SystemManager");
			SystemManager.Storage = new SteamStorageImpl();
			SystemManager.Stats = new SteamStatsImpl();
			SavegameManager saves = TestSaves.Manager(TestSaves.World(1));
			saves.SpecialGameEndingRewardTonic = ScriptableObject.CreateInstance<Tonic>();
			saves.TonicLookup.Tonics = tonics;
			saves.NewGame(0);
			Add<GameStatManager>("GameStatManager");
			return saves;
		}

		// A 2D level of the save's first world, as its scene holds it: world info, pickup and tonic managers, a pooler.
		internal static SavegameManager Level2D(params Tonic[] tonics)
		{
			SavegameManager saves = NewGame(tonics);
			MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState = LevelState.State1;
			WldTests.LevelInfo(saves.WorldSetup2DLevels);
			Add<PickupManager>("Pickup manager");
			Add<GameObjectPooler>("Pooler");
			GameObject manager = new GameObject("TonicManager");
			manager.SetActive(false);
			manager.AddComponent<TonicManager>().TonicLookup = saves.TonicLookup;
			manager.SetActive(true);
			return saves;
		}

		[Fact]
		public void PCK_01_BasePickupSpawnsAsARewardAndIsCollectedOnceWithFxAudioCountAndSave()
		{
			SavegameManager saves = Level2D();
			GameObject sparkle = new GameObject("Collect FX");
			GameObject pop = new GameObject("Reward FX");
			BasePickup still = QuillPrefab<BasePickup>(2, false);
			still.CollectFX = sparkle;
			still.AkEventName = "Play_Quill_Collect";
			still.transform.position = new Vector3(3f, 0f, 0f);
			BasePickup reward = QuillPrefab<BasePickup>(5, true);
			reward.SpawnAsRewardFX = pop;
			reward.transform.position = new Vector3(8f, 0f, 0f);
			reward.gameObject.AddComponent<FSMOwner>().behaviour = new FSM();
			((FSM)reward.GetComponent<FSMOwner>().behaviour).AddActionState("Reward").AddAction(new ExecuteFunction_BasePickup_SpawnAsReward());
			reward.Dynamic.GetComponent<Rigidbody>().isKinematic = true;
			still.gameObject.SetActive(true);
			reward.gameObject.SetActive(true);
			PlayerLogic player = AwakePlayer(new Vector3(-5f, 0f, 0f));
			Frames(2);
			Assert.True(still.gameObject.activeSelf);
			Assert.True(reward.Dynamic.activeSelf);
			Assert.False(reward.Static.activeSelf);
			Assert.Equal(new Vector3(8f, 0f, 0f), Assert.Single(UnityEngine.Object.FindObjectsOfType<PoolableGameObject>()).transform.position);

			player.transform.position = still.transform.position;
			Frames(2);
			Assert.False(still.gameObject.activeSelf);
			Assert.True(still.HasBeenCollected);
			Assert.Equal(2, PickupManager.instance.GetAmountCollected(PickupType.Quill));
			Assert.Same(player.gameObject, Assert.Single(AkSoundEngine.GetPostedEvents("Play_Quill_Collect")).gameObject);
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<PoolableGameObject>().Length);
			player.transform.position = new Vector3(-5f, 0f, 0f);
			Frames(2);
			player.transform.position = still.transform.position;
			Frames(2);
			Assert.Equal(2, PickupManager.instance.GetAmountCollected(PickupType.Quill));

			player.transform.position = reward.Dynamic.transform.position;
			Frames(2);
			Assert.Equal(7, PickupManager.instance.GetAmountCollected(PickupType.Quill));
			EventDispatcher<LevelEndSequenceStartedEvent>.Dispatch(new LevelEndSequenceStartedEvent { LevelState = LevelState.State1 });
			Assert.Equal(7, saves.savegame.Worlds2D[0].Levels[0].TotalQuills);
			Assert.Equal(7, saves.GetAllQuillCount());
		}

		// The hub as its scene holds it: the save services with the given tonics, world info, tonic manager, pooler, the
		// conversation manager and the main camera.
		internal static SavegameManager Hub(params Tonic[] tonics)
		{
			SavegameManager saves = NewGame(tonics);
			GameObject hub = new GameObject("WorldInfo");
			hub.SetActive(false);
			WorldInfo info = hub.AddComponent<WorldInfo>();
			info.IsScene2D = false;
			info.showWorldSplash = false;
			hub.SetActive(true);
			Add<GameObjectPooler>("Pooler");
			GameObject tonicsObject = new GameObject("TonicManager");
			tonicsObject.SetActive(false);
			tonicsObject.AddComponent<TonicManager>().TonicLookup = saves.TonicLookup;
			tonicsObject.SetActive(true);
			GameObject conversations = new GameObject("ConversationManager");
			conversations.SetActive(false);
			conversations.AddComponent<Canvas>();
			conversations.AddComponent<UICanvasSortOrderOverride>();
			ConversationManager manager = conversations.AddComponent<ConversationManager>();
			manager.reactionSprites = ScriptableObject.CreateInstance<SpriteList>();
			manager.actorSetup = ScriptableObject.CreateInstance<ActorSetup>();
			conversations.SetActive(true);
			CamTests.MainCamera();
			return saves;
		}

		static TonicIngredientsPickup TonicPickup(Tonic tonic, TonicLookup lookup, Vector3 position)
		{
			TonicIngredientsPickup pickup = QuillPrefab<TonicIngredientsPickup>(1, false);
			pickup.gameObject.AddComponent<TonicPickupData>().TonicReference = new TonicReference { TonicLookup = lookup, Tonic = tonic };
			pickup.transform.position = position;
			pickup.gameObject.SetActive(true);
			return pickup;
		}

		[Fact]
		public void PCK_12_TonicIngredientUnlocksItsTonicAndPlaysTheFoundSequence()
		{
			Tonic found = ScriptableObject.CreateInstance<Tonic>();
			found.Guid = "found";
			Tonic owned = ScriptableObject.CreateInstance<Tonic>();
			owned.Guid = "owned";
			owned.UnlockedInitially = true;
			SavegameManager saves = Hub(owned, found);
			TimeMachine time = Add<TimeMachine>("TimeMachine");
			GameObject screen = new GameObject("Tonic found");
			screen.SetActive(false);
			AnimationClip clip = new AnimationClip { name = "TonicFound" };
			clip.SetCurve("", typeof(Transform), "m_LocalScale.x", AnimationCurve.Linear(0f, 1f, 1f, 1f));
			clip.AddEvent(new AnimationEvent { time = 0.2f, functionName = "UpdateFlag", stringParameter = "FadeInEnd" });
			clip.AddEvent(new AnimationEvent { time = 0.99f, functionName = "EndFlag", stringParameter = "TonicFoundEnd" });
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("TonicFound", clip);
			Animator animator = screen.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			animator.updateMode = AnimatorUpdateMode.UnscaledTime;
			UIFoundTonicSequence sequence = screen.AddComponent<UIFoundTonicSequence>();
			sequence.AnimationEventHandler = screen.AddComponent<AnimationEventHandler>();
			sequence.TonicName = new GameObject("Name").AddComponent<UITextController>();
			sequence.TonicName.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
			sequence.TonicName.transform.SetParent(screen.transform, false);
			screen.SetActive(true);
			TonicIngredientsPickup spare = TonicPickup(owned, saves.TonicLookup, new Vector3(-8f, 0f, 0f));
			TonicIngredientsPickup pickup = TonicPickup(found, saves.TonicLookup, new Vector3(3f, 0f, 0f));
			PlayerLogic player = AwakePlayer(new Vector3(-3f, 0f, 0f));
			Frames(2);
			Assert.False(spare.gameObject.activeSelf);
			Assert.True(pickup.gameObject.activeSelf);
			Assert.Equal(1, pickup.PickupData.Identifier);
			Assert.False(screen.activeSelf);
			Assert.False(TonicManager.instance.IsTonicUnlocked(found));

			player.transform.position = pickup.transform.position;
			Frames(2);
			Assert.False(pickup.gameObject.activeSelf);
			Assert.True(TonicManager.instance.IsTonicUnlocked(found));
			Assert.Equal(Savegame.CollectionStatus.Collected, saves.GetCollectTonicIngredients(1));
			Assert.Equal(1, saves.GetAllTonicIngredientsCount());
			Assert.True(screen.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			Seconds(0.5f);
			Assert.True(CameraManager.instance.Camera.cullingMask == (Layers.LayerUI.Mask | Layers.LayerPlayer.Mask));
			Seconds(1f);
			Assert.False(screen.activeSelf);
			Assert.Equal(1f, Time.timeScale);
		}

		// A graph that waits in its first state until the condition holds.
		static FSMOwner WaitFor(ConditionTask condition)
		{
			FSMOwner owner = Add<FSMOwner>(condition.GetType().Name);
			FSM fsm = new FSM();
			ActionState waiting = fsm.AddActionState("Waiting");
			waiting.repeatStateActions = true;
			ActionState met = fsm.AddActionState("Met");
			met.repeatStateActions = true;
			waiting.AddTransition(met, condition);
			owner.behaviour = fsm;
			return owner;
		}

		[Fact]
		public void PCK_15_CollectibleConditionsReadTheBeeRescueThePickupAndTheTokenSaves()
		{
			Tonic tonic = ScriptableObject.CreateInstance<Tonic>();
			tonic.Guid = "tonic";
			SavegameManager saves = Level2D(tonic);
			GameObject tents = new GameObject("Bee tents");
			tents.AddComponent<FSMOwner>();
			BeeRescuedHandler handler = tents.AddComponent<BeeRescuedHandler>();
			TonicIngredientsPickup pickup = TonicPickup(tonic, saves.TonicLookup, new Vector3(3f, 0f, 0f));
			PlayerLogic player = AwakePlayer(new Vector3(-3f, 0f, 0f));
			Frames(1);
			EventDispatcher<SceneTransitionExitedHubWorld>.Dispatch(new SceneTransitionExitedHubWorld());
			FSMOwner bee = WaitFor(new CheckBeeRescuedSequenceFinished());
			FSMOwner found = WaitFor(new CheckPickUpStatus { PickUp = new BBParameter<BasePickup> { value = pickup }, Status = new BBParameter<Savegame.CollectionStatus> { value = Savegame.CollectionStatus.Collected } });
			FSMOwner open = WaitFor(new CheckPickUpStatus { PickUp = new BBParameter<BasePickup> { value = pickup }, Status = new BBParameter<Savegame.CollectionStatus> { value = Savegame.CollectionStatus.NotSpawned } });
			FSMOwner coin = WaitFor(new CheckTrowzerCoinCollected { Identifier = new BBParameter<int> { value = 2 } });
			Frames(3);
			Assert.True(pickup.gameObject.activeSelf);
			Assert.False(handler.HasSequenceFinished);
			Assert.Equal(new[] { "Waiting", "Waiting", "Met", "Waiting" }, new[] { bee.currentRootStateName, found.currentRootStateName, open.currentRootStateName, coin.currentRootStateName });

			tents.SetActive(false);
			tents.SetActive(true);
			player.transform.position = pickup.transform.position;
			saves.CollectTrowzaToken(1, LevelState.State1, 1);
			Frames(3);
			Assert.Equal(new[] { "Met", "Met", "Waiting" }, new[] { bee.currentRootStateName, found.currentRootStateName, coin.currentRootStateName });
			saves.CollectTrowzaToken(2, LevelState.State1, 1);
			Frames(2);
			Assert.Equal("Met", coin.currentRootStateName);
			Assert.True(handler.HasSequenceFinished);
		}

		// The HUD's quill and Trowzer token counters, and the quill tween controller that flies pooled icons to its counter.
		internal static HudController Hud()
		{
			GameObject hud = new GameObject("HUD");
			hud.SetActive(false);
			HudController controller = hud.AddComponent<HudController>();
			controller.quillCounterController = HudTests.Counter<HudCounterController>("Quill counter");
			controller.trowzaTokenCounterController = HudTests.Counter<HudCounterController>("Token counter");
			controller.bigBeeGuardCounterController = HudTests.Counter<HudCounterController>("Bee guard counter");
			GameObject icon = new GameObject("Quill tween");
			icon.SetActive(false);
			icon.AddComponent<PoolableGameObject>();
			icon.AddComponent<UnityEngine.UI.Image>();
			icon.AddComponent<UIImageController>();
			icon.AddComponent<CollectibleHUDTween>();
			GameObject tweens = new GameObject("Quill tweens");
			tweens.SetActive(false);
			tweens.transform.SetParent(hud.transform, false);
			HudTests.ViewAnimator(tweens);
			controller.quillTweenController = tweens.AddComponent<CollectibleTweenController>();
			controller.quillTweenController.CounterController = controller.quillCounterController;
			controller.quillTweenController.CollectibleTweenPrefab = icon;
			controller.quillTweenController.CollectibleHUDTweenParams = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear, Duration = 0.5f };
			controller.quillTweenController.ReturnToPoolDelay = 0f;
			tweens.SetActive(true);
			foreach (HudCounterController counter in new[] { controller.quillCounterController, controller.trowzaTokenCounterController, controller.bigBeeGuardCounterController })
			{
				counter.CounterImageRect = counter.gameObject.AddComponent<RectTransform>();
				counter.transform.SetParent(hud.transform, false);
				counter.gameObject.SetActive(true);
			}
			hud.SetActive(true);
			return controller;
		}

		[Fact]
		public void PCK_03_HubQuillsAreSavedAndTheirIconsFlyToTheHudCounter()
		{
			SavegameManager saves = Hub();
			Add<PickupManager>("Pickup manager");
			HudController hud = Hud();
			TMPro.TMP_Text text = hud.quillCounterController.GetComponentInChildren<TMPro.TMP_Text>(true);
			QuillPickup one = QuillPrefab<QuillPickup>(1, true);
			one.transform.position = new Vector3(3f, 0f, 0f);
			one.gameObject.SetActive(true);
			QuillPickup five = QuillPrefab<QuillPickup>(5, true);
			five.transform.position = new Vector3(6f, 0f, 0f);
			five.gameObject.SetActive(true);
			PlayerLogic player = AwakePlayer(new Vector3(-3f, 0f, 0f));
			Frames(3);
			Assert.False(hud.quillCounterController.gameObject.activeSelf);

			player.transform.position = one.transform.position;
			Frames(2);
			Assert.Equal(1, saves.GetAllQuillCount());
			CollectibleHUDTween icon = Assert.Single(UnityEngine.Object.FindObjectsOfType<CollectibleHUDTween>());
			Assert.Same(hud.quillTweenController.transform, icon.transform.parent);
			Assert.True(hud.quillCounterController.gameObject.activeSelf);
			Assert.Equal("0", text.text);
			Vector3 counterAt = hud.quillCounterController.GetTweenPosition();
			float flight = Vector3.Distance(icon.transform.position, counterAt);
			player.transform.position = five.transform.position;
			Frames(2);
			Assert.False(five.gameObject.activeSelf);
			Assert.Equal(6, saves.GetAllQuillCount());
			Assert.Equal(6, saves.savegame.OverWorldData.TotalQuills);
			Assert.Equal(0, PickupManager.instance.GetAmountCollected(PickupType.Quill));
			Seconds(0.2f);
			Assert.True(Vector3.Distance(icon.transform.position, counterAt) < flight / 2f);
			Seconds(2f);
			Assert.Equal("6", text.text);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<CollectibleHUDTween>());
		}

		// A mega quill as its prefab holds it: trigger, flash, group, the reward/no-reward animator and a layout of three quills.
		static MegaQuillPattern MegaQuill(Vector3 position, SpawnReward reward)
		{
			GameObject mega = new GameObject("Mega quill");
			mega.SetActive(false);
			mega.transform.position = position;
			mega.AddComponent<SphereCollider>().isTrigger = true;
			QuillieFlash flash = mega.AddComponent<QuillieFlash>();
			flash.FlashOutDuration = 0.5f;
			mega.AddComponent<PickupGroup>();
			MegaQuillPattern pattern = mega.AddComponent<MegaQuillPattern>();
			pattern.QuillSpawnOrder = MegaQuillPattern.SpawnOrder.SpawnAll;
			pattern.FlashDelay = 1f;
			pattern.QuillTweenParams = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear, Duration = 0.25f };
			pattern.OnCollectAllReward = reward;
			pattern.MegaQuillModel = new GameObject("Model");
			pattern.MegaQuillModel.transform.SetParent(mega.transform, false);
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Idle");
			foreach (string end in new[] { "Reward", "NoReward" })
			{
				AnimationClip clip = new AnimationClip { name = end };
				clip.SetCurve("", typeof(Transform), "m_LocalScale.x", AnimationCurve.Linear(0f, 1f, 0.2f, 1f));
				clip.AddEvent(new AnimationEvent { time = 0.1f, functionName = "EndFlag", stringParameter = end + "End" });
				controller.AddState(end, clip);
				controller.AddTransition(null, end, end == "Reward" ? "reward" : "noReward");
			}
			GameObject model = new GameObject("Animated");
			model.transform.SetParent(mega.transform, false);
			model.AddComponent<Animator>().runtimeAnimatorController = controller;
			model.AddComponent<AnimationEventHandler>();
			GameObject layout = new GameObject("Pattern");
			layout.transform.SetParent(mega.transform, false);
			for (int i = 0; i < 3; i++)
			{
				GameObject marker = new GameObject("Marker");
				marker.transform.SetParent(layout.transform, false);
				marker.transform.localPosition = new Vector3(3f * i - 3f, 4f, 0f);
				marker.AddComponent<PickupData>();
			}
			GameObject assets = new GameObject("Assets");
			assets.SetActive(false);
			QuillPickup quill = QuillPrefab<QuillPickup>(1, true);
			quill.transform.SetParent(assets.transform, false);
			quill.gameObject.SetActive(true);
			layout.AddComponent<QuillLayout>().QuillPrefab = quill;
			pattern.QuillPatternTransform = layout.transform;
			mega.SetActive(true);
			return pattern;
		}

		[Fact]
		public void PCK_07_MegaQuillSpawnsTimedQuillsAllCollectedGiveTheRewardElseTheyFlashOut()
		{
			Level2D();
			GameObject chest = new GameObject("Reward chest");
			SpawnReward reward = Add<SpawnReward>("Reward spawner");
			reward.RewardToEnable = chest;
			MegaQuillPattern won = MegaQuill(new Vector3(0f, 0f, 0f), reward);
			MegaQuillPattern missed = MegaQuill(new Vector3(30f, 0f, 0f), Add<SpawnReward>("Missed reward"));
			PlayerLogic player = AwakePlayer(new Vector3(-5f, 0f, 0f));
			Frames(2);
			Assert.False(won.QuillPatternTransform.gameObject.activeSelf);
			Assert.False(chest.activeSelf);

			player.transform.position = won.transform.position;
			Frames(2);
			QuillPickup[] quills = won.QuillPatternTransform.GetComponentsInChildren<QuillPickup>();
			Assert.Equal(3, quills.Length);
			Assert.All(quills, q => Assert.True(Vector3.Distance(q.transform.position, won.transform.position) < 4f));
			Seconds(0.5f);
			foreach (QuillPickup quill in quills)
			{
				Assert.Equal(quill.transform.parent.position, quill.transform.position);
				player.transform.position = quill.transform.position;
				Frames(2);
			}
			Assert.Equal(3, PickupManager.instance.GetAmountCollected(PickupType.Quill));
			Frames(20);
			Assert.True(chest.activeSelf);
			Assert.False(won.MegaQuillModel.activeSelf);

			player.transform.position = missed.transform.position;
			Frames(2);
			Seconds(0.5f);
			player.transform.position = missed.QuillPatternTransform.GetComponentInChildren<QuillPickup>().transform.position;
			Frames(2);
			Assert.Equal(4, PickupManager.instance.GetAmountCollected(PickupType.Quill));
			Seconds(2.5f);
			Assert.Empty(missed.QuillPatternTransform.GetComponentsInChildren<QuillPickup>());
			Assert.False(missed.MegaQuillModel.activeSelf);
		}

		[Fact]
		public void PCK_07_ExploderAttackedAtEachOfItsPositionsBurstsQuillsAndGivesTheRewardAtTheLast()
		{
			Add<WorldInfo>("World info").IsScene2D = true;
			Add<PickupManager>("Pickup manager");
			Add<GameObjectPooler>("Pooler");
			GameObject attackData = new GameObject("AttackDataManager");
			attackData.SetActive(false);
			attackData.AddComponent<AttackDataManager>().AttackDataList = new List<AttackDataManager.AttackData>
			{
				new AttackDataManager.AttackData { AttackType = AttackTypes.BasicGround, ReceivingAttackerType = EAttackables.Enemy, Damage = 1, AttackedStatusEffectsData = new List<StatusEffectData>(), AttackerStatusEffectsData = new List<StatusEffectData>() }
			};
			attackData.SetActive(true);
			QuillPickup prefab = QuillPrefab<QuillPickup>(1, true);
			prefab.gameObject.AddComponent<PoolableGameObject>();
			GameObject burst = new GameObject("Quill burst");
			burst.SetActive(false);
			QuillExplosion explosion = burst.AddComponent<QuillExplosion>();
			explosion.QuillsParentTransform = new GameObject("Quills").transform;
			explosion.QuillsParentTransform.SetParent(burst.transform, false);
			QuillieFlash flash = explosion.QuillsParentTransform.gameObject.AddComponent<QuillieFlash>();
			flash.FlashOutDelay = 5f;
			flash.FlashOutDuration = 0.5f;
			explosion.Params = ScriptableObject.CreateInstance<QuillExplosionParams>();
			explosion.Params.QuillPrefab = prefab.gameObject;
			explosion.Params.QuillsToSpawn = 2;
			explosion.Params.StaggeredFireInterval = 0f;
			burst.SetActive(true);
			GameObject chest = new GameObject("Reward chest");
			SpawnReward reward = Add<SpawnReward>("Reward spawner");
			reward.RewardToEnable = chest;
			GameObject root = new GameObject("Mega quill exploder");
			root.SetActive(false);
			root.AddComponent<ObjectEventDispatcher>();
			root.AddComponent<Attackable>().Type = EAttackables.Enemy;
			GameObject quill = new GameObject("Attackable quill");
			quill.transform.SetParent(root.transform, false);
			quill.layer = Layers.LayerAttackable.ID;
			quill.AddComponent<SphereCollider>();
			quill.AddComponent<AttackableCollider>();
			GameObject model = new GameObject("Model");
			model.transform.SetParent(root.transform, false);
			AnimationClip rewardClip = Clip("Reward", 0.4f);
			rewardClip.AddEvent(new AnimationEvent { time = 0.1f, functionName = "EndFlag", stringParameter = "SpawnReward" });
			rewardClip.AddEvent(new AnimationEvent { time = 0.3f, functionName = "EndFlag", stringParameter = "RewardEnd" });
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Idle");
			controller.AddState("Reward", rewardClip);
			controller.AddTransition(null, "Reward", "reward");
			model.AddComponent<Animator>().runtimeAnimatorController = controller;
			model.AddComponent<AnimationEventHandler>();
			GameObject positions = new GameObject("Positions");
			positions.transform.SetParent(root.transform, false);
			for (int i = 0; i < 3; i++)
			{
				GameObject spot = new GameObject("Position");
				spot.transform.SetParent(positions.transform, false);
				spot.transform.localPosition = new Vector3(4f * i, 2f + i % 2, 0f);
			}
			MegaQuillExploder exploder = root.AddComponent<MegaQuillExploder>();
			exploder.AttackableQuill = quill;
			exploder.AttackSequenceHolder = positions.transform;
			exploder.OnAttackedExplosionPrefab = explosion;
			exploder.SpawnRewardOnAttacked = reward;
			exploder.LastAttackedPosition = new GameObject("Last attacked").transform;
			exploder.NextAttackPositionIndicator = new GameObject("Next position").transform;
			exploder.OnAttackedAKEvent = new AK.Wwise.Event();
			exploder.OnRewardAKEvent = new AK.Wwise.Event();
			root.SetActive(true);
			GameObject swipe = new GameObject("Player swipe");
			swipe.layer = Layers.LayerAttack.ID;
			swipe.AddComponent<SphereCollider>().isTrigger = true;
			swipe.AddComponent<Rigidbody>().isKinematic = true;
			Attack attack = swipe.AddComponent<Attack>();
			Frames(2);
			Assert.Equal(new Vector3(0f, 2f, 0f), quill.transform.position);
			Assert.Equal(new Vector3(4f, 3f, 0f), exploder.NextAttackPositionIndicator.position);

			for (int hit = 1; hit <= 3; hit++)
			{
				swipe.transform.position = quill.transform.position;
				attack.StartAttack();
				Frames(2);
				attack.StopAttack();
				swipe.transform.position = new Vector3(0f, -20f, 0f);
				Frames(2);
				if (hit < 3)
					Assert.Equal(positions.transform.GetChild(hit).position, quill.transform.position);
				Assert.Equal(hit < 3 ? 2 * hit : 4, UnityEngine.Object.FindObjectsOfType<QuillPickup>().Length);
				Assert.False(chest.activeSelf);
			}
			Seconds(0.5f);
			Assert.True(chest.activeSelf);
			Assert.Equal(new Vector3(8f, 2f, 0f), chest.transform.position);
			Assert.False(quill.activeSelf);
			Assert.True(exploder.HasBeenUsed);
		}

		[Fact]
		public void PCK_02_PickupsAreCountedAndComeBackOnLevelReset()
		{
			Add<WorldInfo>("World info").IsScene2D = true;
			PickupManager manager = Add<PickupManager>("Pickup manager");
			BasePickup first = Quill(new Vector3(2f, 0f, 0f), 1);
			BasePickup second = Quill(new Vector3(4f, 0f, 0f), 5);
			PlayerLogic player = AwakePlayer(new Vector3(-5f, 0f, 0f));
			Frames(2);
			Assert.Equal(0, manager.GetAmountCollected(PickupType.Quill));

			player.transform.position = first.transform.position;
			Frames(2);
			Assert.False(first.gameObject.activeSelf);
			Assert.Equal(1, manager.GetAmountCollected(PickupType.Quill));
			EventDispatcher<PlayerSetCheckpointEvent>.Dispatch(new PlayerSetCheckpointEvent());

			player.transform.position = second.transform.position;
			Frames(2);
			Assert.Equal(6, manager.GetAmountCollected(PickupType.Quill));
			Assert.Equal(5, manager.GetAmountCollectedSinceLastCheckpoint(PickupType.Quill));

			player.transform.position = new Vector3(-5f, 0f, 0f);
			Frames(2);
			EventDispatcher<LevelResetEvent>.Dispatch(new LevelResetEvent());
			Frames(1);
			Assert.Equal(0, manager.GetAmountCollected(PickupType.Quill));
			Assert.True(first.gameObject.activeSelf);
			Assert.True(second.gameObject.activeSelf);
		}

		[Fact]
		public void PCK_09_CollectingTheWholeGroupRevealsItsReward()
		{
			Add<WorldInfo>("World info").IsScene2D = true;
			Add<PickupManager>("Pickup manager");
			GameObject chest = new GameObject("Hidden chest");
			chest.transform.position = new Vector3(9f, 3f, 0f);
			SpawnReward reward = Add<SpawnReward>("Reward spawner");
			reward.RewardToEnable = chest;
			GameObject ring = new GameObject("Quill ring");
			ring.SetActive(false);
			PickupGroup group = ring.AddComponent<PickupGroup>();
			group.OnCollectAllReward = reward;
			BasePickup[] quills = { Quill(new Vector3(2f, 0f, 0f), 1, ring.transform), Quill(new Vector3(4f, 0f, 0f), 1, ring.transform), Quill(new Vector3(6f, 0f, 0f), 1, ring.transform) };
			List<BasePickup> heard = new List<BasePickup>();
			group.OnPickupCollectedEvent += p => heard.Add(p);
			ring.SetActive(true);
			PlayerLogic player = AwakePlayer(new Vector3(-5f, 0f, 0f));
			Frames(2);
			Assert.False(chest.activeSelf);

			player.transform.position = quills[0].transform.position;
			Frames(2);
			player.transform.position = quills[2].transform.position;
			Frames(2);
			Assert.False(chest.activeSelf);
			player.transform.position = quills[1].transform.position;
			Frames(2);
			Assert.Equal(new[] { quills[0], quills[2], quills[1] }, heard);
			Assert.True(chest.activeSelf);
			Assert.Equal(new Vector3(9f, 3f, 0f), chest.transform.position);
		}

		[Fact]
		public void PCK_08_RewardBurstLaunchesPooledQuillsThatAreAutoCollected()
		{
			Add<WorldInfo>("World info").IsScene2D = true;
			PickupManager manager = Add<PickupManager>("Pickup manager");
			Add<GameObjectPooler>("Pooler");
			Add<SceneStartParameters>("Scene start parameters");
			AwakePlayer(new Vector3(-5f, 0f, 0f));
			BasePickup prefab = QuillPrefab<BasePickup>(1, true);
			prefab.gameObject.AddComponent<PoolableGameObject>();
			Reward reward = ScriptableObject.CreateInstance<Reward>();
			reward.RewardPrefab = prefab.gameObject;
			reward.AutoCollect = true;
			reward.AutoCollectStartDelay = 0.5f;
			reward.AutoCollectBetweenDelay = 0.1f;
			reward.AutoCollectMaxDistance = 100f;
			GameObject chest = new GameObject("Chest burst");
			chest.SetActive(false);
			RewardBurstController burst = chest.AddComponent<RewardBurstController>();
			burst.RewardCount = 3;
			burst.Reward = reward;
			Frames(1);

			chest.SetActive(true);
			Frames(2);
			BasePickup[] quills = UnityEngine.Object.FindObjectsOfType<BasePickup>();
			Assert.Equal(3, quills.Length);
			foreach (BasePickup quill in quills)
			{
				Assert.True(quill.Dynamic.activeSelf);
				Assert.True(quill.Rigidbody.useGravity);
				Assert.Equal(0f, quill.Rigidbody.velocity.z);
			}
			Assert.Equal(0, manager.GetAmountCollected(PickupType.Quill));

			Seconds(1f);
			Assert.Equal(3, manager.GetAmountCollected(PickupType.Quill));
			Assert.All(quills, q => Assert.False(q.gameObject.activeSelf));
		}

		[Fact]
		public void PCK_05_LayoutMarkersBecomeQuillsWhoseSpinCanBePaused()
		{
			Add<WorldInfo>("World info").IsScene2D = true;
			Add<PickupManager>("Pickup manager");
			Add<RigidbodyMoverManager>("Rigidbody mover manager");
			GameObject assets = new GameObject("Assets");
			assets.SetActive(false);
			QuillPickup quill = QuillPrefab<QuillPickup>(5, true);
			quill.transform.SetParent(assets.transform, false);
			quill.gameObject.SetActive(true);

			GameObject layoutObject = new GameObject("Quill layout");
			layoutObject.SetActive(false);
			Transform[] markers = new Transform[2];
			for (int i = 0; i < markers.Length; i++)
			{
				GameObject marker = new GameObject("Marker");
				marker.transform.SetParent(layoutObject.transform, false);
				marker.transform.position = new Vector3(3f * i, 1f, 0f);
				PickupData data = marker.AddComponent<PickupData>();
				data.Identifier = 10 + i;
				data.LevelState = LevelState.State2;
				marker.AddComponent<Rigidbody>().isKinematic = true;
				marker.AddComponent<SimpleRotateFixedUpdate>().spinspeedy = 90f;
				markers[i] = marker.transform;
			}
			QuillLayout layout = layoutObject.AddComponent<QuillLayout>();
			layout.QuillPrefab = quill;
			layoutObject.SetActive(true);
			Frames(2);

			for (int i = 0; i < markers.Length; i++)
			{
				QuillPickup made = markers[i].GetComponentInChildren<QuillPickup>();
				Assert.Equal(10 + i, made.PickupData.Identifier);
				Assert.Equal(LevelState.State2, made.PickupData.LevelState);
				Assert.Equal(5, made.PickupData.Value);
				Assert.Equal(markers[i].position, made.transform.position);
			}
			Seconds(0.5f);
			Assert.NotEqual(Quaternion.identity, markers[0].rotation);

			layout.StopTweeners();
			Frames(2);
			Quaternion spun = markers[0].rotation;
			Seconds(0.5f);
			Assert.Equal(spun, markers[0].rotation);
			layout.ResumeTweeners();
			Seconds(0.5f);
			Assert.NotEqual(spun, markers[0].rotation);
		}

		[Fact]
		public void PCK_06_QuillExplosionFiresItsQuillsStaggeredThenFlashesThemOut()
		{
			Add<WorldInfo>("World info").IsScene2D = true;
			Add<PickupManager>("Pickup manager");
			Add<GameObjectPooler>("Pooler");
			QuillPickup prefab = QuillPrefab<QuillPickup>(1, true);
			prefab.gameObject.AddComponent<PoolableGameObject>();
			GameObject boss = new GameObject("Exploding boss");
			boss.SetActive(false);
			boss.transform.position = new Vector3(0f, 2f, 0f);
			GameObject quills = new GameObject("Quills");
			quills.transform.SetParent(boss.transform, false);
			QuillieFlash flash = quills.AddComponent<QuillieFlash>();
			flash.FlashOutDelay = 1f;
			flash.FlashOutDuration = 0.5f;
			QuillExplosion explosion = boss.AddComponent<QuillExplosion>();
			explosion.QuillsParentTransform = quills.transform;
			explosion.Params = ScriptableObject.CreateInstance<QuillExplosionParams>();
			explosion.Params.QuillPrefab = prefab.gameObject;
			explosion.Params.QuillsToSpawn = 4;
			explosion.Params.StaggeredFireInterval = 0.1f;
			boss.SetActive(true);
			Frames(2);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<QuillPickup>());

			explosion.SpawnQuillExplosion();
			Frames(1);
			QuillPickup first = Assert.Single(UnityEngine.Object.FindObjectsOfType<QuillPickup>());
			Frames(1);
			Assert.True(first.Rigidbody.velocity.y > 0f);
			Assert.True(first.Dynamic.activeSelf);
			Seconds(0.5f);
			QuillPickup[] fired = UnityEngine.Object.FindObjectsOfType<QuillPickup>();
			Assert.Equal(4, fired.Length);
			Assert.All(fired, q => Assert.Equal(new Vector3(0f, 2f, 0f), q.transform.position));
			Assert.All(fired, q => Assert.True(q.Dynamic.transform.position.y > 2f));

			Seconds(2f);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<QuillPickup>());
			Assert.All(fired, q => Assert.True(q.GetComponent<PoolableGameObject>().IsCurrentlyPooled));

			explosion.DoReset();
			explosion.Params.QuillsToSpawn = 15;
			explosion.Params.StaggeredFireInterval = 0f;
			flash.FlashOutDelay = 0f;
			flash.FlashOutDuration = 0f;
			explosion.SpawnQuillExplosion();
			Frames(1);
			Assert.Equal(10, UnityEngine.Object.FindObjectsOfType<QuillPickup>().Length);
			Frames(2);
			Assert.False(explosion.enabled);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<QuillPickup>());
		}

		[Fact]
		public void PCK_04_MagnetWakesAStaticQuillAndPullsItIn()
		{
			Add<WorldInfo>("World info").IsScene2D = true;
			Add<PickupManager>("Pickup manager");
			Add<RigidbodyMoverManager>("Rigidbody mover manager");
			QuillPickup quill = QuillPrefab<QuillPickup>(1, true);
			quill.gameObject.AddComponent<OnDisableNotifier>();
			quill.transform.position = new Vector3(3f, 0f, 0f);
			quill.Dynamic.GetComponent<Rigidbody>().useGravity = false;
			quill.Dynamic.AddComponent<RigidbodyMover>();
			GameObject detection = new GameObject("Magnet detection");
			detection.transform.SetParent(quill.Dynamic.transform, false);
			detection.AddComponent<SphereCollider>().isTrigger = true;
			QuillMagnetDetectionTrigger moving = detection.AddComponent<QuillMagnetDetectionTrigger>();
			moving.QuillPickup = quill;
			moving.RigidbodyMover = quill.Dynamic.GetComponent<RigidbodyMover>();
			quill.Static.AddComponent<SphereCollider>().isTrigger = true;
			quill.Static.AddComponent<StaticQuillMagnetDetectionTrigger>().QuillPickup = quill;
			GameObject player = new GameObject("Player");
			player.transform.position = new Vector3(-10f, 0f, 0f);
			player.AddComponent<Rigidbody>().isKinematic = true;
			GameObject magnetObject = new GameObject("Quill magnet");
			magnetObject.SetActive(false);
			magnetObject.transform.SetParent(player.transform, false);
			magnetObject.AddComponent<SphereCollider>().radius = 4f;
			magnetObject.GetComponent<SphereCollider>().isTrigger = true;
			PlayerQuillMagnet magnet = magnetObject.AddComponent<PlayerQuillMagnet>();
			magnet.OnQuillAttractedEvent = new AK.Wwise.Event();
			magnetObject.AddComponent<PlayerQuillMagnetTriggerEventSender>();
			magnetObject.SetActive(true);
			quill.gameObject.SetActive(true);
			Frames(3);
			Assert.True(quill.Static.activeSelf);
			Assert.False(quill.Dynamic.activeSelf);

			player.transform.position = new Vector3(0f, 0f, 0f);
			Frames(3);
			Assert.True(quill.Dynamic.activeSelf);
			Assert.False(quill.Static.activeSelf);
			Assert.True(magnet.enabled);
			float start = Vector3.Distance(quill.Dynamic.transform.position, player.transform.position);
			Frames(5);
			Assert.True(Vector3.Distance(quill.Dynamic.transform.position, player.transform.position) < start);
		}

		[Fact]
		public void PCK_14_SecretHintShowsOnlyWhileItsPickupIsUncollected()
		{
			Add<WorldInfo>("World info").IsScene2D = true;
			Add<PickupManager>("Pickup manager");
			SecretHintTracker tracker = Add<SecretHintTracker>("Secret hint tracker");
			BasePickup quill = QuillPrefab<BasePickup>(1, false);
			quill.gameObject.AddComponent<ObjectEventDispatcher>();
			quill.transform.position = new Vector3(3f, 0f, 0f);
			GameObject hint = new GameObject("Hint");
			hint.SetActive(false);
			hint.transform.SetParent(quill.transform, false);
			PickupSecretHint secret = hint.AddComponent<PickupSecretHint>();
			secret.Pickup = quill;
			secret.AKStopEvent = new AK.Wwise.Event();
			hint.SetActive(true);
			quill.gameObject.SetActive(true);
			PlayerLogic player = AwakePlayer(new Vector3(-5f, 0f, 0f));
			Frames(2);
			Assert.False(hint.activeSelf);
			Assert.Null(hint.transform.parent);

			tracker.ActivateAll();
			Assert.True(hint.activeSelf);
			player.transform.position = quill.transform.position;
			Frames(2);
			Assert.False(quill.gameObject.activeSelf);
			Assert.False(hint.activeSelf);
			tracker.ActivateAll();
			Assert.False(hint.activeSelf);

			quill.GetComponent<ObjectReset>().ResetGameObject();
			Assert.False(quill.HasBeenCollected);
			Assert.True(hint.activeSelf);
			tracker.DeactivateAll();
			Assert.False(hint.activeSelf);
		}

		[Fact]
		public void PCK_10_GraphPopsOutAHubCollectibleCollectableAfterADelay()
		{
			GameObject collectible = new GameObject("Hub collectible");
			collectible.SetActive(false);
			collectible.transform.position = new Vector3(0f, 1f, 0f);
			collectible.AddComponent<Rigidbody>();
			collectible.AddComponent<ObjectEventDispatcher>();
			GameObject trigger = new GameObject("Collect trigger");
			trigger.transform.SetParent(collectible.transform, false);
			trigger.AddComponent<SphereCollider>().isTrigger = true;
			OWCollectibleSpawnable spawnable = collectible.AddComponent<OWCollectibleSpawnable>();
			spawnable.CollectTrigger = trigger;
			spawnable.CollectibleTweenScale = collectible.AddComponent<SimpleScale>();
			spawnable.CollectibleForceUp = 300f;
			spawnable.CollectTriggerEnableWait = 0.5f;
			FSMOwner owner = Add<FSMOwner>("Chest graph");
			FSM fsm = new FSM();
			fsm.AddActionState("Open").AddAction(new SpawnOWCollectibleSpawnable { OWCollectible = new BBParameter<OWCollectibleSpawnable> { value = spawnable } });
			owner.behaviour = fsm;
			Frames(3);

			Assert.True(collectible.activeSelf);
			Assert.False(trigger.activeSelf);
			Assert.True(collectible.GetComponent<Rigidbody>().velocity.y > 0f);
			Assert.True(collectible.transform.localScale.x < 1f);
			Seconds(0.6f);
			Assert.True(trigger.activeSelf);
			Assert.Equal(Vector3.one, collectible.transform.localScale);
		}

		[Fact]
		public void PCK_11_CollectingAPooledButterflySavesItAndUpdatesTheHudCounter()
		{
			SavegameManager saves = TestSaves.Services();
			saves.NewGame(0);
			Add<WorldInfo>("World info").IsScene2D = false;
			Add<PickupManager>("Pickup manager");
			GameObjectPooler pooler = Add<GameObjectPooler>("Pooler");
			GameObject hud = new GameObject("HUD");
			hud.SetActive(false);
			HudController controller = hud.AddComponent<HudController>();
			HudCounterController counter = HudTests.Counter<HudCounterController>("Butterfly counter");
			counter.transform.SetParent(hud.transform, false);
			controller.butterflyCounterController = counter;
			controller.bigBeeGuardCounterController = HudTests.Counter<HudCounterController>("Bee guard counter");
			controller.bigBeeGuardCounterController.gameObject.SetActive(true);
			TMPro.TMP_Text text = counter.GetComponentInChildren<TMPro.TMP_Text>(true);
			counter.gameObject.SetActive(true);
			hud.SetActive(true);
			ButterflyPickup prefab = QuillPrefab<ButterflyPickup>(2, false);
			prefab.name = "Butterfly";
			prefab.PoolableObject = prefab.gameObject.AddComponent<PoolableGameObject>();
			prefab.gameObject.AddComponent<Blackboard>();
			GameObject spawnerPrefab = new GameObject("Butterfly spawner");
			spawnerPrefab.SetActive(false);
			ButterflySpawner spawner = spawnerPrefab.AddComponent<ButterflySpawner>();
			spawner.Butterflies = new[] { new ButterflySpawner.Butterfly { ButterflyPrefab = prefab.gameObject, SpawnChance = 1f } };
			spawner.SpawnChanceOverTime = AnimationCurve.Constant(0f, 1f, 1f);
			spawner.NonMoving = true;
			pooler.GetPooledGameObject(spawnerPrefab, new Vector3(3f, 0f, 0f), Quaternion.identity);
			PlayerLogic player = AwakePlayer(new Vector3(-5f, 0f, 0f));
			Frames(3);
			ButterflyPickup butterfly = Array.Find(UnityEngine.Object.FindObjectsOfType<ButterflyPickup>(), b => b.transform.position == new Vector3(3f, 0f, 0f));
			Assert.True(butterfly.GetComponent<Blackboard>().GetValue<bool>("nonMoving"));
			Assert.True(butterfly.gameObject.activeSelf);
			Assert.False(counter.gameObject.activeSelf);

			player.transform.position = butterfly.transform.position;
			Frames(3);
			Assert.Equal(2, saves.GetAllButterflyCount());
			Assert.False(butterfly.gameObject.activeSelf);
			Assert.True(counter.gameObject.activeSelf);
			Seconds(2f);
			Assert.Equal("2", text.text);

			GameObject rareSpawner = new GameObject("Rare butterfly spawner");
			rareSpawner.SetActive(false);
			ButterflySpawner rare = rareSpawner.AddComponent<ButterflySpawner>();
			rare.Butterflies = new[] { new ButterflySpawner.Butterfly { ButterflyPrefab = prefab.gameObject, SpawnChance = 0f } };
			rare.SpawnOnEnable = false;
			rareSpawner.SetActive(true);
			Assert.Equal(0, rare.SpawnButterfliesFromValue(4));
		}

		static TrowzaTokenPickup Token(Vector3 position, int identifier, Material on, Material off)
		{
			TrowzaTokenPickup token = QuillPrefab<TrowzaTokenPickup>(1, true);
			token.GetComponent<PickupData>().Identifier = identifier;
			token.ModelMaterialTogglesStatic = new MaterialToggle[identifier + 1];
			token.ModelMaterialTogglesDynamic = new MaterialToggle[identifier + 1];
			for (int i = 0; i <= identifier; i++)
			{
				foreach (GameObject holder in new[] { token.Static, token.Dynamic })
				{
					GameObject model = new GameObject("Model" + i);
					model.transform.SetParent(holder.transform, false);
					model.AddComponent<SkinnedMeshRenderer>();
					MaterialToggle toggle = model.AddComponent<MaterialToggle>();
					toggle.MaterialOn = on;
					toggle.MaterialOff = off;
					if (holder == token.Static)
						token.ModelMaterialTogglesStatic[i] = toggle;
					else
						token.ModelMaterialTogglesDynamic[i] = toggle;
				}
			}
			token.transform.position = position;
			token.gameObject.SetActive(true);
			return token;
		}

		[Fact]
		public void PCK_13_TrowzerTokenIsSavedAtLevelEndThenShowsAsAGhost()
		{
			SavegameManager saves = TestSaves.Services(TestSaves.World(1));
			saves.NewGame(0);
			MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState = LevelState.State1;
			GameObject level = new GameObject("WorldInfo");
			level.SetActive(false);
			WorldInfo info = level.AddComponent<WorldInfo>();
			info.worldID.worldSetup = saves.WorldSetup2DLevels;
			info.showWorldSplash = false;
			level.SetActive(true);
			info.IsScene2D = true;
			Add<PickupManager>("Pickup manager");
			Material gold = new Material(Shader.Find("Standard"));
			Material ghost = new Material(Shader.Find("Standard"));
			TrowzaTokenPickup token = Token(new Vector3(3f, 0f, 0f), 2, gold, ghost);
			PlayerLogic player = AwakePlayer(new Vector3(-5f, 0f, 0f));
			Frames(2);
			Assert.Same(gold, token.ModelMaterialTogglesStatic[2].GetComponent<SkinnedMeshRenderer>().material);

			player.transform.position = token.transform.position;
			Frames(2);
			Assert.False(token.gameObject.activeSelf);
			Assert.Equal(Savegame.CollectionStatus.NotSpawned, saves.GetCollectTrowzaToken(2, LevelState.State1));
			EventDispatcher<LevelEndSequenceStartedEvent>.Dispatch(new LevelEndSequenceStartedEvent { LevelState = LevelState.State1 });
			Assert.Equal(Savegame.CollectionStatus.Collected, saves.GetCollectTrowzaToken(2, LevelState.State1));
			Assert.Equal(1, saves.GetAllTrowzaTokenCount());

			TrowzaTokenPickup again = Token(new Vector3(8f, 0f, 0f), 2, gold, ghost);
			Frames(2);
			Assert.Same(ghost, again.ModelMaterialTogglesStatic[2].GetComponent<SkinnedMeshRenderer>().material);
		}
	

		// A throwable as its prefab holds it: body and collision, a trigger the player's picker and the tongue find, the attack it
		// carries while thrown, the projectile that flies it; reset to where it was placed each time it is enabled.
		internal static T Throwable<T>(string name, Vector3 position, System.Type projectile = null) where T : ThrowablePickup
		{
			T pickup = ThrowableBody<T>(name, position, projectile, true);
			pickup.GetComponent<ThrowableProjectile>().MaxLifeTime = 0f;
			pickup.gameObject.AddComponent<ThrowablePickupReset>();
			return pickup;
		}

		// The throwable's body, pickup trigger, attack and projectile, left inactive.
		internal static T ThrowableBody<T>(string name, Vector3 position, System.Type projectile, bool resetOnEnable) where T : ThrowablePickup
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			go.layer = Layers.LayerThrowable.ID;
			go.transform.position = position;
			BoxCollider body = go.AddComponent<BoxCollider>();
			body.size = new Vector3(0.8f, 0.8f, 0.8f);
			go.AddComponent<ForceVolumeUserSettings>();
			if (resetOnEnable)
				go.AddComponent<ResetOnEnable>();
			go.AddComponent(projectile ?? typeof(ThrowableProjectile));
			GameObject trigger = new GameObject("PickupTrigger");
			trigger.transform.SetParent(go.transform, false);
			trigger.tag = Tags.TagThrowable;
			trigger.layer = Layers.LayerThrowable.ID;
			trigger.AddComponent<SphereCollider>().isTrigger = true;
			trigger.AddComponent<ThrowableTrigger>();
			GameObject attack = new GameObject("Attack");
			attack.transform.SetParent(go.transform, false);
			attack.layer = Layers.LayerAttack.ID;
			attack.AddComponent<SphereCollider>().isTrigger = true;
			T pickup = go.AddComponent<T>();
			pickup.MyAttack = attack.AddComponent<Attack>();
			pickup.PickupTrigger = trigger.GetComponent<Collider>();
			pickup.MainCollision = body;
			pickup.EnableOnPickup = new GameObject[0];
			pickup.MouthPickedUpOffset = new Vector3(0f, 1.5f, 0f);
			pickup.GetComponent<ThrowableProjectile>().DestroysOnHit = false;
			return pickup;
		}

		// The player model's eat-overlay layer (tongue out and back, its exits reach the player's events) and its throw, whose
		// event marks the moment of release.
		internal static void CarryAnimations(PlayerLogic player)
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Idle");
			for (int i = 1; i <= 5; i++)
				controller.AddLayer(i == 5 ? "EatOverlay" : "Layer" + i, 1f);
			controller.AddState("EatDefault", null, 5);
			controller.AddState("EatOut", Clip("EatOut", 0.2f), 5);
			controller.AddState("EatReturn", Clip("EatReturn", 0.3f), 5);
			AnimationClip throwClip = Clip("Throw", 0.2f);
			throwClip.AddEvent(new AnimationEvent { time = 0.1f, functionName = "PermaFlag", stringParameter = "Throw" });
			controller.AddState("Throw", throwClip, 5);
			controller.AddTransition("EatDefault", "EatOut", "EatAdditive", layer: 5);
			controller.AddTransition("EatOut", "EatReturn", null, 1f, layer: 5);
			controller.AddTransition("EatReturn", "EatDefault", null, 1f, layer: 5);
			controller.AddTransition(null, "Throw", "ThrowItem", layer: 5);
			controller.AddTransition(null, "Throw", "ThrowItemUp", layer: 5);
			controller.AddTransition("Throw", "EatDefault", null, 1f, layer: 5);
			Animator animator = player.MyPlayerXFModels.GetAnimatorCurrent();
			animator.runtimeAnimatorController = controller;
			foreach (string state in new[] { "EatOut", "EatReturn", "Throw" })
				animator.AddBehaviour<SendObjectEventForStateExit>(state, 5);
			player.MyPlayerThrow.Params2D = new ProjectileParams { InitialDirection = Vector3.right, Speed = 12f };
		}

		static AnimationClip Clip(string name, float length)
		{
			AnimationClip clip = new AnimationClip { name = name };
			clip.SetCurve("", typeof(Transform), "m_LocalScale.x", AnimationCurve.Linear(0f, 1f, length, 1f));
			return clip;
		}

		static void Press(int action, int frames = 1)
		{
			TestPlayer.Pad.SetButtonState(action, true);
			Frames(frames);
			TestPlayer.Pad.SetButtonState(action, false);
		}

		// A level's ground with a player carrying throwables, the pooler and the movers their flights use, the main camera
		// that shakes at their blasts.
		static PlayerLogic Carrier(Vector3 position)
		{
			CamTests.MainCamera();
			Add<GameObjectPooler>("Pooler");
			Add<RigidbodyMoverManager>("Rigidbody mover manager");
			PlayerLogic player = TestPlayer.Spawn(position, true);
			CarryAnimations(player);
			return player;
		}

		[Fact]
		public void PCK_16_PlayerPicksUpCarriesThrowsAndDropsAThrowableAHazardResetsItATimedOneIsDroppedAndDestroyed()
		{
			ThrowablePickup crate = Throwable<ThrowablePickup>("Crate", new Vector3(3f, 0.4f, 0f));
			ResetPositionOnHit reset = crate.gameObject.AddComponent<ResetPositionOnHit>();
			reset.Mask = Layers.LayerWater.Mask;
			reset.CheckOnCollisionEnter = true;
			crate.gameObject.SetActive(true);
			ThrowablePickup plain = Throwable<ThrowablePickup>("Plain crate", new Vector3(-15f, 0.4f, 0f));
			UnityEngine.Object.DestroyImmediate(plain.GetComponent<ForceVolumeUserSettings>());
			plain.gameObject.SetActive(true);
			BoxCollider spikes = Add<BoxCollider>("Spikes");
			spikes.gameObject.layer = Layers.LayerWater.ID;
			spikes.size = new Vector3(1f, 6f, 1f);
			spikes.transform.position = new Vector3(12f, 1f, 0f);
			PlayerLogic player = Carrier(Vector3.zero);
			Frames(2);
			Assert.Null(player.MyPlayerThrow.Item);

			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(crate, player.MyPlayerThrow.Item);
			Assert.True(crate.transform.IsChildOf(player.transform));
			Assert.False(crate.MainCollision.enabled);
			player.transform.position = new Vector3(1f, 0f, 0f);
			Frames(2);
			Assert.Equal(1f, crate.transform.position.x, 1);

			Press(RewiredConsts.Action.Pickup);
			Seconds(0.3f);
			Assert.Null(player.MyPlayerThrow.Item);
			Assert.Null(crate.transform.parent);
			Assert.True(crate.Projectile.enabled);
			Assert.True(crate.transform.position.x > 2f);
			Seconds(1f);
			Assert.Equal(new Vector3(3f, 0.4f, 0f), crate.transform.position);

			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(crate, player.MyPlayerThrow.Item);
			player.States.State2DCrouch.CrouchConfig = ScriptableObject.CreateInstance<CapsuleControllerConfig>();
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Crouch, true);
			Frames(3);
			Press(RewiredConsts.Action.Pickup);
			Frames(3);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Crouch, false);
			Assert.Null(player.MyPlayerThrow.Item);
			Assert.Null(crate.transform.parent);
			Assert.False(crate.Projectile.enabled);
			Assert.True(crate.MainCollision.enabled);
			Assert.Equal(1f, crate.transform.position.x, 1);

			ThrowablePickup melon = Throwable<ThrowablePickup>("Melon", new Vector3(-27f, 0.4f, 0f));
			melon.GetComponent<ThrowableProjectile>().DestroysOnHit = true;
			ObjectFlash ripening = melon.gameObject.AddComponent<ObjectFlash>();
			ripening.FlashInDelay = 2f;
			ripening.FlashInDuration = 0.2f;
			melon.gameObject.AddComponent<ThrowablePickupTimedDestroyer>().ObjectFlash = ripening;
			melon.gameObject.SetActive(true);
			player.transform.position = new Vector3(-30f, 0f, 0f);
			Frames(2);
			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(melon, player.MyPlayerThrow.Item);
			Seconds(1.5f);
			Assert.Null(player.MyPlayerThrow.Item);
			Assert.False(melon.gameObject.activeSelf);
		}

		[Fact]
		public void PCK_17_AThrownItemHitsTheTargetWhoseGraphSeesItThenStopsAnItemLyingThereIsNoHit()
		{
			ThrowablePickup crate = Throwable<ThrowablePickup>("Crate", new Vector3(3f, 0.4f, 0f));
			ThrowablePickup lying = Throwable<ThrowablePickup>("Lying crate", new Vector3(9.5f, 0.4f, 0f));
			crate.gameObject.SetActive(true);
			lying.gameObject.SetActive(true);
			GameObject target = new GameObject("Target");
			target.transform.position = new Vector3(10f, 1f, 0f);
			target.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 1f);
			NodeCanvas.Tasks.Conditions.IsHitByThrowable hit = new NodeCanvas.Tasks.Conditions.IsHitByThrowable();
			FSMOwner graph = target.AddComponent<FSMOwner>();
			FSM fsm = new FSM();
			ActionState waiting = fsm.AddActionState("Waiting");
			waiting.repeatStateActions = true;
			ActionState struck = fsm.AddActionState("Hit");
			struck.repeatStateActions = true;
			waiting.AddTransition(struck, hit);
			graph.behaviour = fsm;
			PlayerLogic player = Carrier(Vector3.zero);
			Frames(3);
			Assert.Equal("Waiting", graph.currentRootStateName);

			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(crate, player.MyPlayerThrow.Item);
			Press(RewiredConsts.Action.Pickup);
			Seconds(0.2f);
			Assert.True(crate.Projectile.enabled);
			Seconds(1f);
			Assert.Equal("Hit", graph.currentRootStateName);
			Assert.Same(crate, hit.SaveThrowableAs.value);
			Assert.False(crate.Projectile.enabled);
			Assert.InRange(crate.transform.position.x, 7f, 9.6f);
			Assert.True(crate.GetComponent<Rigidbody>().useGravity);
		}

		[Fact]
		public void PCK_18_SeedGrowsAFlowerSingleUseRockFreesAPotsKeyShellBreaksAtItsSecondWallQuackBombExplodes()
		{
			BounceFlowerSeedThrowablePickup seed = Throwable<BounceFlowerSeedThrowablePickup>("Seed", new Vector3(3f, 0.4f, 0f));
			seed.BounceFlower = new GameObject("Bounce flower");
			seed.gameObject.SetActive(true);
			Add<BoxCollider>("Wall").transform.position = new Vector3(8f, 1f, 0f);
			SingleUseThrowablePickup rock = Throwable<SingleUseThrowablePickup>("Rock", new Vector3(-27f, 0.4f, 0f));
			rock.gameObject.SetActive(true);
			KeyPickup key = Throwable<KeyPickup>("Key", new Vector3(-20f, 0.4f, 0f));
			GameObject pot = new GameObject("Pot");
			pot.SetActive(false);
			pot.transform.position = new Vector3(-21f, 1f, 0f);
			pot.AddComponent<BoxCollider>();
			BreakableObject breakable = pot.AddComponent<BreakableObject>();
			breakable.Solid = new GameObject("Solid");
			breakable.Solid.transform.SetParent(pot.transform, false);
			breakable.ObjectToEnable = key.gameObject;
			breakable.BreaksOnLayerMask = Layers.LayerThrowable.Mask;
			pot.SetActive(true);
			PlayerLogic player = Carrier(Vector3.zero);
			Frames(2);

			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(seed, player.MyPlayerThrow.Item);
			Press(RewiredConsts.Action.Pickup);
			Seconds(2f);
			PoolableGameObject flower = Assert.Single(UnityEngine.Object.FindObjectsOfType<PoolableGameObject>(), p => p.name.StartsWith("Bounce flower"));
			Assert.InRange(flower.transform.position.x, 5f, 8f);
			Assert.Equal(-0.15f, flower.transform.position.y, 2);
			Assert.False(seed.gameObject.activeInHierarchy);

			player.transform.position = new Vector3(-30f, 0f, 0f);
			Frames(2);
			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(rock, player.MyPlayerThrow.Item);
			Assert.False(key.gameObject.activeSelf);
			Press(RewiredConsts.Action.Pickup);
			Seconds(1.5f);
			Assert.False(breakable.Solid.activeSelf);
			Assert.True(key.gameObject.activeSelf);
			Assert.False(rock.PickupTrigger.enabled);
			Assert.False(rock.MainCollision.enabled);
			player.transform.position = new Vector3(-23f, 0f, 0f);
			Frames(2);
			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(key, player.MyPlayerThrow.Item);
			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);

			ShellThrowablePickup shell = Throwable<ShellThrowablePickup>("Shell", new Vector3(32f, 0.4f, 0f), typeof(WalkingThrowableProjectile));
			WalkingThrowableProjectile walker = Walker(shell);
			shell.Rotation = new GameObject("Spin").AddComponent<SimpleRotate>();
			shell.Rotation.transform.SetParent(shell.transform, false);
			shell.PickupPromptAnimator = shell.Rotation.gameObject.AddComponent<Animator>();
			shell.OnDestroyEffect = new GameObject("Shell shards");
			shell.DestroyAfterWallHits = 2;
			shell.GetComponent<DestroySelf>().enabled = false;
			shell.GetComponent<DestroySelf>().Life = 10f;
			shell.gameObject.SetActive(true);
			foreach (float x in new[] { 33.5f, 38f })
			{
				BoxCollider wall = Add<BoxCollider>("Shell wall");
				wall.size = x < 35f ? new Vector3(1f, 0.3f, 1f) : new Vector3(1f, 4f, 1f);
				wall.transform.position = new Vector3(x, x < 35f ? 0.15f : 2f, 0f);
			}
			player.transform.position = new Vector3(30f, 0f, 0f);
			player.MyPlayerThrow.Params2D = new ProjectileParams { InitialDirection = Vector3.right, Speed = 12f, Gravity = 10f };
			Frames(2);
			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(shell, player.MyPlayerThrow.Item);
			Press(RewiredConsts.Action.Pickup);
			Seconds(0.9f);
			Assert.True(walker.Walking);
			Assert.True(shell.gameObject.activeSelf);
			Seconds(3f);
			Assert.False(shell.gameObject.activeSelf);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<PoolableGameObject>(), p => p.name.StartsWith("Shell shards"));

			QuackBomb bomb = Throwable<QuackBomb>("Quack bomb", new Vector3(62f, 0.4f, 0f), typeof(WalkingThrowableProjectile));
			Walker(bomb);
			bomb.QuackBombAnimator = new GameObject("Duck").AddComponent<Animator>();
			bomb.QuackBombAnimator.gameObject.AddComponent<AnimationEventHandler>();
			bomb.QuackBombAnimator.transform.SetParent(bomb.transform, false);
			bomb.ThrowableTrigger = bomb.GetComponentInChildren<ThrowableTrigger>(true);
			GameObject owner = new GameObject("Hit owner");
			owner.transform.SetParent(bomb.transform, false);
			owner.AddComponent<SphereCollider>().isTrigger = true;
			bomb.HitOwnerAttack = owner.AddComponent<Attack>();
			bomb.BombExplodeSeconds = 1f;
			GameObject blast = new GameObject("Quack blast");
			blast.SetActive(false);
			GameObject blastAttack = new GameObject("Blast");
			blastAttack.transform.SetParent(blast.transform, false);
			blastAttack.AddComponent<SphereCollider>().isTrigger = true;
			blastAttack.AddComponent<Attack>();
			bomb.GetComponent<WalkingThrowableProjectile>().OnHitAttack = blast;
			bomb.gameObject.SetActive(true);
			player.transform.position = new Vector3(60f, 0f, 0f);
			Frames(2);
			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(bomb, player.MyPlayerThrow.Item);
			Press(RewiredConsts.Action.Pickup);
			Seconds(0.9f);
			Assert.True(bomb.gameObject.activeSelf);
			Assert.False(bomb.ThrowableTrigger.gameObject.activeSelf);
			Seconds(0.5f);
			Assert.False(bomb.gameObject.activeSelf);
			PoolableGameObject exploded = Assert.Single(UnityEngine.Object.FindObjectsOfType<PoolableGameObject>(), p => p.name.StartsWith("Quack blast"));
			Assert.True(exploded.GetComponentInChildren<Attack>().IsActive());

			BoxCollider ledge = Add<BoxCollider>("Ledge");
			ledge.size = new Vector3(20f, 1f, 4f);
			ledge.transform.position = new Vector3(-80f, -0.5f, 0f);
			ThrowablePickup pebble = Throwable<ThrowablePickup>("Pebble", new Vector3(-86f, 0.4f, 0f), typeof(WalkingThrowableProjectile));
			WalkingThrowableProjectile rolling = Walker(pebble);
			pebble.gameObject.SetActive(true);
			player.transform.position = new Vector3(-88f, 0f, 0f);
			Frames(2);
			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(pebble, player.MyPlayerThrow.Item);
			Press(RewiredConsts.Action.Pickup);
			Seconds(0.9f);
			Assert.True(rolling.Walking && rolling.Grounded);
			Seconds(3f);
			Assert.False(rolling.Grounded);
			Assert.True(pebble.transform.position.y < -1f);
		}

		// A throwable that walks once landed: its ground and wall checks against the level's ground and walls.
		static WalkingThrowableProjectile Walker(ThrowablePickup pickup)
		{
			WalkingThrowableProjectile walker = pickup.GetComponent<WalkingThrowableProjectile>();
			walker.GroundChecks = new[] { new WalkingThrowableProjectile.RayData { Length = 0.6f } };
			walker.GroundNormalCheck = new WalkingThrowableProjectile.RayData { Length = 0.6f };
			walker.ThrownWallChecks = new[] { new WalkingThrowableProjectile.RayData { Length = 0.6f } };
			walker.GroundedWallChecks = new[] { new WalkingThrowableProjectile.RayData { Offset = new Vector3(0f, -0.25f, 0f), Length = 0.6f } };
			walker.GroundLayerMask = walker.WallLayerMask = Layers.LayerDefault.Mask;
			return walker;
		}
}
}
