using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AblTests : TestScene
	{
		[Fact]
		public void ABL_13_TonicGraphTasks()
		{
			Add<GameObjectPooler>("Pooler");
			GameObject puffPrefab = new GameObject("Tonic puff");
			puffPrefab.AddComponent<PoolableGameObject>();
			puffPrefab.SetActive(false);
			GameObject eyesPrefab = new GameObject("Googly eyes");

			GameObject player = new GameObject("Player");
			player.SetActive(false);
			GameObject head = new GameObject("Head");
			head.transform.SetParent(player.transform, false);
			head.transform.localPosition = new Vector3(0f, 1.5f, 0f);
			TonicPoolableGameObjectTracker tracker = player.AddComponent<TonicPoolableGameObjectTracker>();
			tracker.Prefab = puffPrefab.GetComponent<PoolableGameObject>();
			tracker.MaxInstances = 1;
			FSMOwner owner = player.AddComponent<FSMOwner>();
			Blackboard blackboard = player.AddComponent<Blackboard>();
			blackboard.AddVariable("Head", head.transform);
			blackboard.AddVariable<GameObject>("Eyes", null);
			blackboard.AddVariable<PoolableGameObject>("Puff", null);

			FSM fsm = new FSM();
			ActionState apply = fsm.AddActionState("Apply");
			apply.AddAction(new TonicGameObjectInstantiate { Prefab = eyesPrefab, Parent = new BBParameter<Transform> { name = "Head" }, SaveAs = new BBParameter<GameObject> { name = "Eyes" } });
			apply.AddAction(new TonicPoolableGameObjectTrackerGetInstance { SaveAs = new BBParameter<PoolableGameObject> { name = "Puff" } });
			ActionState worn = fsm.AddActionState("Worn");
			worn.AddAction(new WaitForLevelResetEvent());
			ActionState removed = fsm.AddActionState("Removed");
			removed.AddAction(new TonicSetGameObjectStartActive { GameObject = puffPrefab, Activate = true });
			removed.AddAction(new TonicGameObjectDestroy { Destroy = new BBParameter<GameObject> { name = "Eyes" } });
			apply.AddTransition(worn);
			worn.AddTransition(removed);
			owner.behaviour = fsm;
			player.SetActive(true);
			Frames(1);

			GameObject eyes = blackboard.GetVariable<GameObject>("Eyes").value;
			Assert.NotNull(eyes);
			Assert.NotSame(eyesPrefab, eyes);
			Assert.Same(head.transform, eyes.transform.parent);
			Assert.Equal(new Vector3(0f, 1.5f, 0f), eyes.transform.position);
			PoolableGameObject puff = blackboard.GetVariable<PoolableGameObject>("Puff").value;
			Assert.NotNull(puff);
			Assert.NotSame(puffPrefab, puff.gameObject);
			Assert.True(puff.gameObject.activeSelf);
			Assert.Equal("Worn", owner.currentRootStateName);

			EventDispatcher<LevelResetEvent>.Dispatch();
			Frames(2);
			Assert.True(eyes == null);
			Assert.True(puffPrefab.activeSelf);
			Assert.False(owner.isRunning);
		}

		[Fact]
		public void ABL_01_AbilityGrantsAnExtraAttackWhileActive()
		{
			Add<AttackDataManager>("AttackDataManager");
			GameObject groundPoundUpgrade = new GameObject("GroundPoundUpgrade");
			groundPoundUpgrade.AddComponent<SphereCollider>().isTrigger = true;
			groundPoundUpgrade.AddComponent<Attack>().AttackType = AttackTypes.GroundPoundUpgrade;
			PlayerAbilityAttack chargedPound = ScriptableObject.CreateInstance<PlayerAbilityAttack>();
			chargedPound.AttackHolder = groundPoundUpgrade;
			PlayerAbilityID chargedPoundID = ScriptableObject.CreateInstance<PlayerAbilityID>();

			GameObject player = new GameObject("Player");
			player.SetActive(false);
			ObjectEventDispatcher events = player.AddComponent<ObjectEventDispatcher>();
			PlayerAttacker attacker = player.AddComponent<PlayerAttacker>();
			GameObject attacks = new GameObject("Attacks");
			attacks.transform.SetParent(player.transform, false);
			PlayerAbilities abilities = player.AddComponent<PlayerAbilities>();
			abilities.DefaultAttackParent = attacks.transform;
			abilities.DefaultAbilities = new PlayerAbilities.DefaultAbility[0];
			player.SetActive(true);
			List<PlayerAbilityID> added = new List<PlayerAbilityID>();
			List<PlayerAbilityID> removed = new List<PlayerAbilityID>();
			events.Subscribe<PlayerAbilityAddedEvent>(e => added.Add(e.AbilityID));
			events.Subscribe<PlayerAbilityRemovedEvent>(e => removed.Add(e.AbilityID));
			Frames(1);

			abilities.AddAbility(chargedPoundID, chargedPound);
			abilities.AddAbility(chargedPoundID, chargedPound);
			Assert.True(abilities.HasAbility(chargedPoundID));
			Assert.Equal(new[] { chargedPoundID }, added);
			Attack granted = attacks.GetComponentInChildren<Attack>(true);
			Assert.NotNull(granted);
			Assert.False(attacker.IsAttackActive(AttackTypes.GroundPoundUpgrade));
			abilities.ActivateAbility(chargedPoundID);
			Assert.True(abilities.IsAbilityActive(chargedPoundID));
			Assert.True(attacker.IsAttackActive(AttackTypes.GroundPoundUpgrade));

			abilities.RemoveAbility(chargedPoundID);
			Frames(1);
			Assert.False(attacker.IsAttackActive(AttackTypes.GroundPoundUpgrade));
			Assert.False(abilities.HasAbility(chargedPoundID));
			Assert.Equal(new[] { chargedPoundID }, removed);
			Assert.True(granted == null);
		}

		[Fact]
		public void ABL_06_TimedStatusEffectIncapacitatesUntilItsExtendedDurationRunsOut()
		{
			GameObject snail = new GameObject("Snail");
			ObjectEventDispatcher events = snail.AddComponent<ObjectEventDispatcher>();
			StatusEffects statusEffects = snail.AddComponent<StatusEffects>();
			StatusEffectData stun = ScriptableObject.CreateInstance<StatusEffectData>();
			stun.StatusEffectType = StatusEffectType.Stun;
			stun.Incapacitate = true;
			stun.Duration = 0.3f;
			List<bool> changes = new List<bool>();
			events.Subscribe<StatusEffectStateChangedEvent>(e => changes.Add(e.mActivated));
			Frames(1);

			Assert.True(statusEffects.ApplyStatusEffect(stun));
			Assert.False(statusEffects.ApplyStatusEffect(stun));
			Assert.True(statusEffects.IsOwnerIncapacitated());
			Assert.True(statusEffects.ExtendStatusEffect(StatusEffectType.Stun, 0.3f));
			Seconds(0.4f);
			Assert.True(statusEffects.IsStatusEffectActive(StatusEffectType.Stun));
			statusEffects.PauseEffect(StatusEffectType.Stun);
			Seconds(0.4f);
			Assert.True(statusEffects.IsStatusEffectActive(StatusEffectType.Stun));
			statusEffects.UnpauseEffect(StatusEffectType.Stun);
			Seconds(0.3f);
			Assert.False(statusEffects.IsStatusEffectActive(StatusEffectType.Stun));
			Assert.False(statusEffects.IsOwnerIncapacitated());
			Assert.Equal(new[] { false }, changes);

			stun.Duration = -1f;
			StatusEffectData shield = ScriptableObject.CreateInstance<StatusEffectData>();
			shield.StatusEffectType = StatusEffectType.Shield;
			shield.Duration = 2f;
			Assert.True(statusEffects.ApplyStatusEffect(shield));
			Assert.True(statusEffects.ApplyStatusEffect(stun));
			Seconds(0.5f);
			Assert.True(statusEffects.IsStatusEffectActive(StatusEffectType.Stun));
			statusEffects.InterruptEffect(StatusEffectType.Stun);
			Frames(1);
			Assert.False(statusEffects.IsStatusEffectActive(StatusEffectType.Stun));
			Assert.False(statusEffects.IsOwnerIncapacitated());
			Assert.Equal(new[] { false, false }, changes);
			Assert.True(statusEffects.ApplyStatusEffect(stun));
			Assert.True(statusEffects.IsOwnerIncapacitated());
		}

		static Tonic TonicAsset(string guid, int price, float quillMultiplier)
		{
			Tonic tonic = ScriptableObject.CreateInstance<Tonic>();
			tonic.name = guid;
			tonic.Guid = guid;
			tonic.UnlockPrice = price;
			tonic.QuillMultiplier = quillMultiplier;
			tonic.OverworldTonic = true;
			return tonic;
		}

		[Fact]
		public void ABL_09_TonicsAreUnlockedBoughtWithQuillsAndEquippedUnlessIncompatible()
		{
			Add<SystemManager>("SystemManager");
			SystemManager.Storage = new SteamStorageImpl();
			SystemManager.Stats = new SteamStatsImpl();
			Add<GameStatManager>("GameStatManager");
			SavegameManager saves = TestSaves.Manager();
			saves.NewGame(0);
			saves.CollectOverworldQuills(25);
			Tonic bigHead = TonicAsset("big-head", 10, 0.5f);
			Tonic tinyLegs = TonicAsset("tiny-legs", 5, -0.25f);
			Tonic giantLegs = TonicAsset("giant-legs", 5, 0f);
			TonicCompatibility compatibility = ScriptableObject.CreateInstance<TonicCompatibility>();
			typeof(TonicCompatibility).GetField("mInvalidCombinations", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.SetValue(compatibility, new[] { new TonicCompatibility.InvalidCombination { TonicA = tinyLegs, TonicB = giantLegs } });
			GameObject go = new GameObject("TonicManager");
			go.SetActive(false);
			TonicManager tonics = go.AddComponent<TonicManager>();
			tonics.TonicLookup = saves.TonicLookup;
			tonics.TonicLookup.Tonics = new[] { saves.SpecialGameEndingRewardTonic, bigHead, tinyLegs, giantLegs };
			tonics.TonicLookup.TonicCompatibility = compatibility;
			go.SetActive(true);
			Frames(2);
			Assert.False(tonics.IsTonicUnlocked(bigHead));

			tonics.UnlockTonic(bigHead, false);
			Assert.True(tonics.IsTonicUnlocked(bigHead));
			Assert.False(tonics.IsTonicPurchased(bigHead));
			tonics.PurchaseTonic(bigHead);
			Frames(2);
			Assert.True(tonics.IsTonicPurchased(bigHead));
			Assert.Equal(15, saves.GetAllQuillCount());

			tonics.EquipTonic(bigHead, 0);
			tonics.EquipTonic(tinyLegs, 3);
			Assert.Equal("big-head", saves.GetEquippedTonicGuid(0));
			Assert.Equal("tiny-legs", saves.GetEquippedTonicGuid(3));
			Assert.Equal(1.25f, tonics.QuillMultiplier);
			Assert.True(tonics.CheckTonicCombinationIsValidWithEquipped(bigHead));
			Assert.False(tonics.CheckTonicCombinationIsValidWithEquipped(giantLegs));
			Assert.Equal(new[] { tinyLegs }, tonics.GetInavlidTonicsFromEquippedForThisTonic(giantLegs));

			tonics.UnequipTonic(3);
			Assert.Equal(string.Empty, saves.GetEquippedTonicGuid(3));
			Assert.True(tonics.CheckTonicCombinationIsValidWithEquipped(giantLegs));
			Assert.Equal(1.5f, tonics.QuillMultiplier);
		}

		// A tonic's logic asset in its bundle, as the build ships it: a list running an FSM graph whose Activate state puts
		// a marker under the tonic manager and whose Deactivate state removes it.
		static Tonic BundledTonic(string name, Tonic.TonicType type, int price, GameObject marker)
		{
			Tonic tonic = ScriptableObject.CreateAsset<Tonic>(name);
			tonic.Guid = name;
			tonic.UnlockPrice = price;
			tonic.Type = type;
			GameObject graph = new GameObject(name + " graph");
			graph.SetActive(false);
			graph.AddComponent<Blackboard>().AddVariable<GameObject>("Marker", null);
			FSMOwner owner = graph.AddComponent<FSMOwner>();
			FSM fsm = new FSM();
			fsm.AddActionState("Idle").repeatStateActions = true;
			fsm.AddActionState("Activate").AddAction(new TonicGameObjectInstantiate { Prefab = marker, Parent = new BBParameter<Transform>(), SaveAs = new BBParameter<GameObject> { name = "Marker" } });
			fsm.AddActionState("Deactivate").AddAction(new TonicGameObjectDestroy { Destroy = new BBParameter<GameObject> { name = "Marker" } });
			owner.behaviour = fsm;
			TonicLogicFSM logicFsm = ScriptableObject.CreateInstance<TonicLogicFSM>();
			logicFsm.FSMOwnerPrefab = owner;
			TonicLogicList logic = ScriptableObject.CreateInstance<TonicLogicList>();
			logic.TonicLogics = new TonicLogic[] { logicFsm };
			AssetBundle bundle = new AssetBundle("tonics/" + name.ToLower());
			bundle.AddAsset(name + "Logic.asset", logic);
			AssetBundles.AssetBundleManager.RegisterBuiltBundle("tonics/" + name.ToLower(), bundle);
			return tonic;
		}

		[Fact]
		public void ABL_10_EquippedComboRunsItsOverrideTonicFromItsBundleAndDlcTonicsStayLocked()
		{
			SteamSystemManager steam = Add<SteamSystemManager>("SystemManager");
			SystemManager.Storage = new SteamStorageImpl();
			SystemManager.Stats = new SteamStatsImpl();
			Add<GameStatManager>("GameStatManager");
			GameObject bigHeadMarker = new GameObject("Big head");
			GameObject tinyLegsMarker = new GameObject("Tiny legs");
			GameObject comboMarker = new GameObject("Big head tiny legs");
			Tonic bigHead = BundledTonic("BigHead", Tonic.TonicType.Cosmetic, 10, bigHeadMarker);
			Tonic tinyLegs = BundledTonic("TinyLegs", Tonic.TonicType.Useful, 5, tinyLegsMarker);
			Tonic combo = BundledTonic("BigHeadTinyLegs", Tonic.TonicType.Cosmetic, 0, comboMarker);
			Tonic dlc = TonicAsset("dlc", 5, 0f);
			dlc.DLC = EDlc.Dlc1;
			TonicCombo bigHeadTinyLegs = ScriptableObject.CreateInstance<TonicCombo>();
			bigHeadTinyLegs.Tonics = new[] { bigHead, tinyLegs };
			bigHeadTinyLegs.Override = combo;
			AsyncLoader loader = Add<AsyncLoader>("AsyncLoader");
			SavegameManager saves = TestSaves.Manager();
			saves.SpecialGameEndingRewardTonic = TonicAsset("reward", 0, 0f);
			saves.NewGame(0);
			GameObject go = new GameObject("TonicManager");
			go.SetActive(false);
			TonicManager tonics = go.AddComponent<TonicManager>();
			tonics.TonicLookup = ScriptableObject.CreateInstance<TonicLookup>();
			tonics.TonicLookup.Tonics = new[] { bigHead, tinyLegs, combo, dlc };
			tonics.TonicLookup.TonicCompatibility = ScriptableObject.CreateInstance<TonicCompatibility>();
			tonics.TonicLookup.TonicComboLookup = ScriptableObject.CreateInstance<TonicComboLookup>();
			tonics.TonicLookup.TonicComboLookup.TonicCombos = new[] { bigHeadTinyLegs };
			saves.TonicLookup = tonics.TonicLookup;
			go.SetActive(true);
			Frames(10);
			Assert.True(loader.IsReadyToLoadAssetBundles);
			Assert.True(tonics.IsTonicAvailable(bigHead));
			Assert.False(tonics.IsTonicAvailable(dlc));

			tonics.EquipTonic(bigHead, 0);
			tonics.EquipTonic(tinyLegs, 1);
			tonics.ActivateAllEquippedTonic();
			Assert.True(combo.IsActivating);
			Frames(10);
			Assert.False(combo.IsActivating);
			Assert.True(tonics.IsTonicActive(combo));
			Assert.False(tonics.IsTonicActive(bigHead));
			Assert.Same(combo, tonics.GetActiveTonicOfType(Tonic.TonicType.Cosmetic));
			Assert.Null(tonics.GetActiveTonicOfType(Tonic.TonicType.Useful));
			GameObject worn = GameObject.Find("Big head tiny legs(Clone)");
			Assert.NotNull(worn);

			tonics.DeactivateAllTonics();
			Frames(10);
			Assert.False(tonics.IsTonicActive(combo));
			Assert.True(worn == null);
			Assert.Equal(0, go.transform.childCount);

			Steamworks.AppId_t dlcApp = new Steamworks.AppId_t(DlcSetup.data[(int)EDlc.Dlc1].steamDepotId);
			Steamworks.SteamApps.SetDlcInstalledForTest(dlcApp, true);
			Assert.True(steam.HasDLC(EDlc.Dlc1));
			Steamworks.SteamApps.SetDlcInstalledForTest(dlcApp, false);
			Assert.False(steam.HasDLC(EDlc.Dlc1));
		}

		// An enemy as its prefab holds it: pooled, health with armour, a model with hooks, its controller.
		static EnemyController Enemy(string name, Vector3 position, int maxHealth, ModelHookID headHook = null)
		{
			GameObject enemy = new GameObject(name);
			enemy.SetActive(false);
			enemy.transform.position = position;
			enemy.AddComponent<PoolableGameObject>();
			enemy.AddComponent<ObjectEventDispatcher>();
			enemy.AddComponent<HealthArmour>();
			enemy.AddComponent<Health>().MaxHealth = maxHealth;
			enemy.AddComponent<Rigidbody>().useGravity = false;
			enemy.AddComponent<RigidbodyMover>();
			enemy.AddComponent<RewardMultiplier>();
			GameObject model = new GameObject("Model");
			model.transform.SetParent(enemy.transform, false);
			model.AddComponent<Animator>();
			ModelHookLookup hooks = model.AddComponent<ModelHookLookup>();
			GameObject head = new GameObject("Head");
			head.transform.SetParent(model.transform, false);
			head.transform.localPosition = new Vector3(0f, 1f, 0f);
			hooks.Hooks.Add(new ModelHookLookup.ModelHook { HookID = headHook, Transform = head.transform });
			EnemyController controller = enemy.AddComponent<EnemyController>();
			controller.EnemyMain = enemy;
			controller.Colliders = new List<Collider>();
			controller.DeactivateOnDeath = new List<GameObject>();
			controller.TriggerableComponents = new List<Behaviour>();
			enemy.SetActive(true);
			return controller;
		}

		[Fact]
		public void ABL_11_EachKilledEnemyDropsAPooledRewardFromTheTonicsFew()
		{
			Add<GameObjectPooler>("Pooler");
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			Add<PlayerManager>("PlayerManager");
			GameObject rewardPrefab = new GameObject("Quill reward");
			rewardPrefab.SetActive(false);
			rewardPrefab.AddComponent<PoolableGameObject>();
			rewardPrefab.AddComponent<RewardController>();
			GameObject tonic = new GameObject("Reward per kill tonic");
			tonic.SetActive(false);
			TonicPoolableGameObjectTracker tracker = tonic.AddComponent<TonicPoolableGameObjectTracker>();
			tracker.Prefab = rewardPrefab.GetComponent<PoolableGameObject>();
			tracker.MaxInstances = 2;
			TonicSpawnRewardOnEnemyKilled spawner = tonic.AddComponent<TonicSpawnRewardOnEnemyKilled>();
			spawner.Offset = new Vector3(0f, 1f, 0f);
			spawner.BaseAmount = 3;
			EnemyController[] enemies = { Enemy("Minion A", new Vector3(2f, 0f, 0f), 1), Enemy("Minion B", new Vector3(6f, 0f, 0f), 1), Enemy("Minion C", new Vector3(9f, 0f, 0f), 1) };
			enemies[1].GetComponent<RewardMultiplier>().Multiplier = 0f;
			tonic.SetActive(true);
			Frames(1);

			List<RewardController> drops = new List<RewardController>();
			foreach (EnemyController enemy in enemies)
			{
				enemy.GetComponent<Health>().SubtractHealth(1);
				Frames(1);
				RewardController drop = null;
				foreach (RewardController reward in Object.FindObjectsOfType<RewardController>())
				{
					if (reward.transform.position == enemy.transform.position + new Vector3(0f, 1f, 0f))
						drop = reward;
				}
				Assert.NotNull(drop);
				Assert.True(drop.gameObject.activeSelf);
				drops.Add(drop);
			}
			Assert.Equal(3, drops[0].RewardCount);
			Assert.Equal(1, drops[1].RewardCount);
			Assert.NotSame(drops[0], drops[1]);
			Assert.Same(drops[0], drops[2]);
		}

		[Fact]
		public void ABL_12_GooglyEyesArmourEveryEnemyAndPopOffWhenTheArmourBreaks()
		{
			Add<GameObjectPooler>("Pooler");
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			ModelHookID head = ScriptableObject.CreateInstance<ModelHookID>();
			GameObject eyesPrefab = new GameObject("Googly eyes");
			eyesPrefab.SetActive(false);
			eyesPrefab.AddComponent<Rigidbody>();
			eyesPrefab.AddComponent<SphereCollider>();
			eyesPrefab.AddComponent<PoolableGameObject>();
			eyesPrefab.AddComponent<DestroySelf>();
			eyesPrefab.AddComponent<EnemyGooglyEyes>().PopForce = new Vector3(0f, 5f, 0f);
			EnemyController snail = Enemy("Snail", new Vector3(2f, 0f, 0f), 1, head);
			EnemyController ghost = Enemy("Ghost", new Vector3(6f, 0f, 0f), 1, head);
			ghost.gameObject.AddComponent<EnemyIgnoreGooglyEyes>();
			Frames(1);
			GameObject tonic = new GameObject("Googly eyes tonic");
			tonic.SetActive(false);
			TonicPoolableGameObjectTracker tracker = tonic.AddComponent<TonicPoolableGameObjectTracker>();
			tracker.Prefab = eyesPrefab.GetComponent<PoolableGameObject>();
			tracker.MaxInstances = 4;
			tonic.AddComponent<TonicGooglyEyeSpawner>().HookID = head;
			tonic.SetActive(true);
			Frames(1);

			EnemyGooglyEyes eyes = snail.GetComponentInChildren<EnemyGooglyEyes>();
			Assert.NotNull(eyes);
			Assert.Equal(new Vector3(2f, 1f, 0f), eyes.transform.position);
			Assert.Equal(1, snail.Armour.CurrentArmour);
			Assert.Null(ghost.GetComponentInChildren<EnemyGooglyEyes>());
			Assert.Equal(0, ghost.Armour.CurrentArmour);

			snail.GetComponent<Health>().SubtractHealth(1);
			Frames(1);
			Assert.False(snail.IsDead);
			Assert.Null(eyes.transform.parent);
			Assert.False(eyes.GetComponent<Rigidbody>().isKinematic);
			Assert.True(eyes.GetComponent<SphereCollider>().enabled);
			Assert.True(eyes.GetComponent<DestroySelf>().enabled);
			snail.GetComponent<Health>().SubtractHealth(1);
			Assert.True(snail.IsDead);
		}

		[Fact]
		public void ABL_02_SonarShowsHintsWithLayleeAboardDetectorPingsAndSuperSonarHitsOnScreenEnemies()
		{
			GameObject managers = new GameObject("AttackDataManager");
			managers.SetActive(false);
			managers.AddComponent<AttackDataManager>().AttackDataList = new List<AttackDataManager.AttackData>
			{
				new AttackDataManager.AttackData { AttackType = AttackTypes.SharpHead, ReceivingAttackerType = EAttackables.Enemy, Damage = 1, AttackedStatusEffectsData = new List<StatusEffectData>(), AttackerStatusEffectsData = new List<StatusEffectData>() }
			};
			managers.SetActive(true);
			Add<SecretHintTracker>("SecretHintTracker");
			SecretHint[] hints = { Add<SecretHint>("Hint A"), Add<SecretHint>("Hint B") };
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			GameObject detectorObject = new GameObject("SecretHintDetector");
			detectorObject.SetActive(false);
			detectorObject.transform.SetParent(logic.transform, false);
			detectorObject.AddComponent<SphereCollider>().isTrigger = true;
			detectorObject.AddComponent<Rigidbody>().isKinematic = true;
			PlayerSecretHintDetectorTriggerEventSender detectorTrigger = detectorObject.AddComponent<PlayerSecretHintDetectorTriggerEventSender>();
			PlayerSecretHintDetector detector = detectorObject.AddComponent<PlayerSecretHintDetector>();
			detector.AudioEventSecretHint = new SerialisedWwiseID { Name = "Play_Secret_Hint" };
			detector.SecretHintPlayRate = 0.5f;
			detectorObject.SetActive(true);
			GameObject secret = new GameObject("Secret area");
			secret.transform.position = new Vector3(100f, 0f, 0f);
			SphereCollider secretZone = secret.AddComponent<SphereCollider>();
			secretZone.radius = 50f;
			secretZone.isTrigger = true;
			SecretHintDetectionTrigger secretTrigger = secret.AddComponent<SecretHintDetectionTrigger>();
			secretTrigger.OnDisableNotifier = secret.AddComponent<OnDisableNotifier>();
			FSMOwner tonic = Add<FSMOwner>("Secret sonar tonic");
			FSM fsm = new FSM();
			fsm.AddActionState("On").AddAction(new ToggleSecretSonarEnabled { Enable = new BBParameter<bool>(true) });
			tonic.behaviour = fsm;
			Frames(2);
			Assert.True(hints[0].gameObject.activeSelf && hints[1].gameObject.activeSelf);

			logic.MyPlayerLayleeHandler.SetCurrentStatus(PlayerLayleeHandler.Status.Yooka);
			Assert.False(hints[0].gameObject.activeSelf || hints[1].gameObject.activeSelf);
			logic.MySecretSonar.ShootSecretRevealer();
			Assert.False(logic.MySecretSonar.Revealer.TonicActiveTrigger.gameObject.activeSelf);
			logic.MyPlayerLayleeHandler.SetCurrentStatus(PlayerLayleeHandler.Status.YookaAndLaylee);
			Assert.True(hints[0].gameObject.activeSelf && hints[1].gameObject.activeSelf);
			logic.MySecretSonar.ShootSecretRevealer();
			Collider revealer = logic.MySecretSonar.Revealer.TonicActiveTrigger;
			Assert.True(revealer.gameObject.activeSelf);
			Assert.Null(revealer.transform.parent);
			Assert.Equal(logic.MyModelHookLookup.GetModelHookTransform(logic.MySecretSonar.TonicHook).position, revealer.transform.position);

			detectorTrigger.Collider.enabled = true;
			Frames(2);
			Assert.Empty(AkSoundEngine.GetPostedEvents("Play_Secret_Hint"));
			logic.transform.position = secret.transform.position;
			Seconds(0.8f);
			Assert.Equal(2, AkSoundEngine.GetPostedEvents("Play_Secret_Hint").Count);
			secret.SetActive(false);
			Seconds(1f);
			Assert.Equal(2, AkSoundEngine.GetPostedEvents("Play_Secret_Hint").Count);

			// Super sonar: the ability attacks every enemy on screen.
			GameObject main = new GameObject("Main Camera");
			main.SetActive(false);
			main.transform.position = new Vector3(0f, 0f, -10f);
			main.AddComponent<Camera>().fieldOfView = 60f;
			main.AddComponent<CameraShakeManager>().ShakePresets = new List<CameraShakeManager.CameraShakeParams>();
			main.AddComponent<CameraScreenScale>().enabled = false;
			main.AddComponent<ThreeEyedGames.DecaliciousRenderer>();
			main.AddComponent<CameraManager>();
			main.SetActive(true);
			AttackableCollider onScreen = Baddie("Snail on screen", new Vector3(4f, 1f, 0f));
			AttackableCollider offScreen = Baddie("Snail off screen", new Vector3(40f, 1f, 0f));

			GameObject sonarPrefab = new GameObject("SuperSonar");
			sonarPrefab.SetActive(false);
			PlayerSuperSonar superSonar = sonarPrefab.AddComponent<PlayerSuperSonar>();
			superSonar.SuperSonarFX = new GameObject("SuperSonarFX");
			superSonar.SuperSonarFX.transform.SetParent(sonarPrefab.transform, false);
			GameObject attackObject = new GameObject("SuperSonarAttack");
			attackObject.layer = Layers.LayerAttack.ID;
			attackObject.transform.SetParent(sonarPrefab.transform, false);
			attackObject.AddComponent<BoxCollider>().isTrigger = true;
			superSonar.SuperSonarAttack = attackObject.AddComponent<Attack>();
			superSonar.SuperSonarAttack.AttackType = AttackTypes.SharpHead;
			sonarPrefab.SetActive(true);
			PlayerAbilitySuperSonar ability = ScriptableObject.CreateInstance<PlayerAbilitySuperSonar>();
			ability.SuperSonarPrefab = superSonar;
			PlayerAbilityID abilityID = ScriptableObject.CreateInstance<PlayerAbilityID>();
			GameObject owner = new GameObject("Abilities");
			owner.SetActive(false);
			owner.AddComponent<ObjectEventDispatcher>();
			owner.AddComponent<PlayerAbilities>().DefaultAbilities = new PlayerAbilities.DefaultAbility[0];
			owner.SetActive(true);
			Frames(1);
			owner.GetComponent<PlayerAbilities>().AddAbility(abilityID, ability);
			Frames(1);

			owner.GetComponent<PlayerAbilities>().ActivateAbility(abilityID);
			Frames(2);
			Assert.Equal(2, onScreen.GetComponent<Health>().CurrentHealth);
			Assert.Equal(3, offScreen.GetComponent<Health>().CurrentHealth);
		}

		static AttackableCollider Baddie(string name, Vector3 position)
		{
			GameObject target = new GameObject(name);
			target.SetActive(false);
			target.layer = Layers.LayerAttackable.ID;
			target.transform.position = position;
			target.AddComponent<Health>().MaxHealth = 3;
			target.AddComponent<Attackable>().Type = EAttackables.Enemy;
			target.AddComponent<BoxCollider>();
			target.AddComponent<Rigidbody>().isKinematic = true;
			AttackableCollider hitbox = target.AddComponent<AttackableCollider>();
			target.SetActive(true);
			return hitbox;
		}

	
		// A throwable as its prefab holds it: body, the trigger the player's pickers find, its attack and projectile.
		static ThrowablePickup Throwable(string name, Vector3 position)
		{
			ThrowablePickup pickup = PckTests.ThrowableBody<ThrowablePickup>(name, position, null, false);
			pickup.StartAsKinematic = true;
			pickup.gameObject.SetActive(true);
			return pickup;
		}

		[Fact]
		public void ABL_05_HeadConeTracksTheNearestThrowableAheadUntilNoneIsLeftInSight()
		{
			ThrowablePickup near = Throwable("Near", new Vector3(0.5f, 0.4f, 2f));
			ThrowablePickup far = Throwable("Far", new Vector3(0f, 0.4f, 5f));
			Throwable("Behind", new Vector3(0f, 0.4f, -1.5f));
			Throwable("Aside", new Vector3(3f, 0.4f, 0.4f));
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			Frames(2);
			Assert.Same(near.transform, logic.MyPlayerItemHeadTracker.GetTrackedItemTransform());
			PlayerSightItemTracker<ThrowablePickup>.TrackedItem seen = logic.MyPlayerThrow.Picker.FindHighlightedItem().Value;
			Assert.Equal(Mathf.Sqrt(4.25f), seen.DistanceFromPlayer, 2);

			near.gameObject.SetActive(false);
			Frames(1);
			Assert.Same(far.transform, logic.MyPlayerItemHeadTracker.GetTrackedItemTransform());
			far.gameObject.SetActive(false);
			Frames(1);
			Assert.Null(logic.MyPlayerItemHeadTracker.GetTrackedItemTransform());
		}
	
		[Fact]
		public void ABL_03_TongueGoesOutAndBackEmptyPastAWallAndGrabsTheThrowableInSight()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			ThrowablePickup crate = Throwable("Crate", new Vector3(2f, 0.4f, 0f));
			BoxCollider wall = Add<BoxCollider>("Wall");
			wall.size = new Vector3(0.2f, 4f, 4f);
			wall.transform.position = new Vector3(1f, 2f, 0f);
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, true);
			PlayerTongue tongue = logic.MyPlayerTongue;
			EatOverlay(logic);
			Frames(2);
			PlayerSightItemTracker<ThrowablePickup>.TrackedItem seen = logic.MyPlayerThrow.Picker.FindHighlightedItem().Value;
			Assert.Same(crate, seen.Item);
			Assert.Equal(Mathf.Abs(2f - tongue.TongueStartPosition.x), seen.DistanceFromPlayer, 3);

			Press(RewiredConsts.Action.Pickup);
			Frames(2);
			Assert.True(tongue.TongueVisual.activeSelf);
			Assert.True(tongue.IsTonguePickupActive());
			Seconds(1f);
			Assert.False(tongue.IsTonguePickupActive());
			Assert.Null(logic.MyPlayerThrow.Item);

			Object.Destroy(wall.gameObject);
			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.False(tongue.IsTonguePickupActive());
			Assert.Same(crate, logic.MyPlayerThrow.Item);
			Assert.True(crate.transform.IsChildOf(logic.transform));
			Assert.False(crate.MainCollision.enabled);
		}

		// The player model's eat-overlay layer: the tongue's out and back animations, whose ends reach the player's events, and the
		// throw, whose event marks the release.
		static void EatOverlay(PlayerLogic logic)
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Idle");
			for (int layer = 1; layer <= 5; layer++)
				controller.AddLayer(layer == 5 ? "EatOverlay" : "Layer" + layer, 1f);
			controller.AddState("EatDefault", null, 5);
			foreach (string anim in new[] { "EatOut", "EatReturn" })
			{
				AnimationClip clip = new AnimationClip { name = anim };
				clip.SetCurve("", typeof(Transform), "m_LocalScale.x", AnimationCurve.Linear(0f, 1f, 0.2f, 1f));
				controller.AddState(anim, clip, 5);
			}
			controller.AddTransition("EatDefault", "EatOut", "EatAdditive", layer: 5);
			controller.AddTransition("EatOut", "EatReturn", null, 1f, layer: 5);
			controller.AddTransition("EatReturn", "EatDefault", null, 1f, layer: 5);
			AnimationClip throwClip = new AnimationClip { name = "Throw" };
			throwClip.SetCurve("", typeof(Transform), "m_LocalScale.x", AnimationCurve.Linear(0f, 1f, 0.2f, 1f));
			throwClip.AddEvent(new AnimationEvent { time = 0.1f, functionName = "PermaFlag", stringParameter = "Throw" });
			controller.AddState("Throw", throwClip, 5);
			controller.AddTransition(null, "Throw", "ThrowItem", layer: 5);
			controller.AddTransition("Throw", "EatDefault", null, 1f, layer: 5);
			Animator animator = logic.MyPlayerXFModels.GetAnimatorCurrent();
			animator.runtimeAnimatorController = controller;
			animator.AddBehaviour<SendObjectEventForStateExit>("EatOut", 5);
			animator.AddBehaviour<SendObjectEventForStateExit>("EatReturn", 5);
		}

		static void Press(int action)
		{
			TestPlayer.Pad.SetButtonState(action, true);
			Frames(1);
			TestPlayer.Pad.SetButtonState(action, false);
		}
	
		// A player on the ground that picks up the crate two metres ahead of it.
		static ThrowablePickup PickUpCrateAhead(Vector3 ahead, bool scene2D, out PlayerLogic logic)
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			Add<GameObjectPooler>("Pooler");
			ThrowablePickup crate = Throwable("Crate", ahead * 2f + new Vector3(0f, 0.4f, 0f));
			logic = TestPlayer.Spawn(Vector3.zero, scene2D);
			EatOverlay(logic);
			Frames(2);
			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(crate, logic.MyPlayerThrow.Item);
			return crate;
		}

		// The carried crate thrown: released, in flight, and more than two metres ahead of where the player threw it.
		static void ThrowClear(PlayerLogic logic, ThrowablePickup crate, Vector3 ahead)
		{
			Vector3 from = logic.transform.position;
			Press(RewiredConsts.Action.Pickup);
			Frames(10);
			Assert.Null(logic.MyPlayerThrow.Item);
			Assert.Null(crate.transform.parent);
			Assert.True(crate.Projectile.enabled);
			Seconds(0.3f);
			Assert.True(Vector3.Dot(crate.transform.position - from, ahead) > 2f);
		}

		[Fact]
		public void ABL_04_CarriedThrowableDropsWhenThePlayerIsHitAndIsThrownForward()
		{
			PlayerLogic logic;
			ThrowablePickup crate = PickUpCrateAhead(Vector3.right, true, out logic);
			AttackDataManager.instance.DefaultAttackData.Damage = 1;

			GameObject spikes = P2dTests.Spikes(new Vector3(0f, 1f, 0f), Vector3.one);
			Frames(3);
			Assert.Null(logic.MyPlayerThrow.Item);
			Assert.False(crate.transform.IsChildOf(logic.transform));
			Assert.True(crate.MainCollision.enabled);
			Object.Destroy(spikes);
			Seconds(2f);

			Press(RewiredConsts.Action.Pickup);
			Seconds(1f);
			Assert.Same(crate, logic.MyPlayerThrow.Item);
			ThrowClear(logic, crate, Vector3.right);
		}

		[Fact]
		public void ABL_04_In3DTheThrownItemFliesClearOfThePlayer()
		{
			PlayerLogic logic;
			ThrowablePickup crate = PickUpCrateAhead(Vector3.forward, false, out logic);
			ThrowClear(logic, crate, Vector3.forward);
		}
	}
}
