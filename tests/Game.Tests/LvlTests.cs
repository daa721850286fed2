using System.Linq;
using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LvlTests : TestScene
	{
		[Fact]
		public void LVL_01_LevelEventTasks()
		{
			FSMOwner lever = Add<FSMOwner>("Plunger lever");
			FSM leverGraph = new FSM();
			ActionState idle = leverGraph.AddActionState("Idle");
			ActionState pulled = leverGraph.AddActionState("Pulled");
			pulled.AddAction(new DispatchToggleSwitchActivated { SwitchId = 3 });
			idle.AddTransition(pulled, new CheckPlungerActivated { PlungerID = 7 });
			pulled.AddTransition(idle);
			lever.behaviour = leverGraph;

			FSMOwner door = Add<FSMOwner>("Switch door");
			FSM doorGraph = new FSM();
			ActionState closed = doorGraph.AddActionState("Closed");
			closed.AddAction(new WaitForToggleSwitchActivated { SwitchId = 3 });
			ActionState open = doorGraph.AddActionState("Open");
			open.AddAction(new WaitForGemCollected { GemId = 1 });
			closed.AddTransition(open);
			door.behaviour = doorGraph;
			Frames(1);

			EventDispatcher<PlungerActivated>.Dispatch(new PlungerActivated(5));
			EventDispatcher<ToggleSwitchActivated>.Dispatch(new ToggleSwitchActivated(4));
			Frames(2);
			Assert.Equal("Idle", lever.currentRootStateName);
			Assert.Equal("Closed", door.currentRootStateName);

			EventDispatcher<PlungerActivated>.Dispatch(new PlungerActivated(7));
			Frames(2);
			Assert.Equal("Pulled", lever.previousRootStateName);
			Assert.Equal("Open", door.currentRootStateName);
		}

		[Fact]
		public void LVL_04_CheckpointAndLevelResetEvents()
		{
			SpawnPoint first = Add<SpawnPoint>("Checkpoint 1");
			SpawnPoint second = Add<SpawnPoint>("Checkpoint 2");
			FSMOwner owner = Add<FSMOwner>("Checkpoint 2 flag");
			Blackboard blackboard = owner.gameObject.AddComponent<Blackboard>();
			blackboard.AddVariable<SpawnPoint>("Loaded", null);
			FSM fsm = new FSM();
			ActionState lowered = fsm.AddActionState("Lowered");
			lowered.AddAction(new WaitForPlayerSetCheckpointEvent { Checkpoint = second });
			ActionState raised = fsm.AddActionState("Raised");
			ActionState respawned = fsm.AddActionState("Respawned");
			lowered.AddTransition(raised);
			raised.AddTransition(respawned, new CheckPlayerResetToCheckpointEvent { Checkpoint = second, StoreLoadedCheckpoint = new BBParameter<SpawnPoint> { name = "Loaded" } });
			respawned.AddTransition(lowered, new CheckLevelResetEvent());
			owner.behaviour = fsm;
			Frames(1);

			EventDispatcher<PlayerSetCheckpointEvent>.Dispatch(new PlayerSetCheckpointEvent { Checkpoint = first });
			Frames(1);
			Assert.Equal("Lowered", owner.currentRootStateName);
			EventDispatcher<PlayerSetCheckpointEvent>.Dispatch(new PlayerSetCheckpointEvent { Checkpoint = second });
			Frames(1);
			Assert.Equal("Raised", owner.currentRootStateName);

			EventDispatcher<PlayerResetToCheckpointEvent>.Dispatch(new PlayerResetToCheckpointEvent { Checkpoint = first, IsResetTo = true });
			Frames(1);
			Assert.Equal("Raised", owner.currentRootStateName);
			Assert.Same(first, blackboard.GetVariable<SpawnPoint>("Loaded").value);
			EventDispatcher<PlayerResetToCheckpointEvent>.Dispatch(new PlayerResetToCheckpointEvent { Checkpoint = second, IsResetTo = true });
			Frames(1);
			Assert.Equal("Respawned", owner.currentRootStateName);
			Assert.Same(second, blackboard.GetVariable<SpawnPoint>("Loaded").value);

			EventDispatcher<GameRestartEvent>.Dispatch();
			Frames(1);
			Assert.Equal("Respawned", owner.currentRootStateName);
			EventDispatcher<LevelResetEvent>.Dispatch();
			Frames(1);
			Assert.Equal("Lowered", owner.currentRootStateName);
		}

		[Fact]
		public void LVL_07_StartStateCacheRestoresObjectsOnResetAndReEnable()
		{
			GameObject shelf = new GameObject("Shelf");
			shelf.transform.position = new Vector3(5f, 0f, 0f);
			GameObject pot = new GameObject("Pot");
			pot.SetActive(false);
			pot.transform.SetParent(shelf.transform, false);
			pot.transform.localPosition = new Vector3(1f, 2f, 0f);
			pot.AddComponent<ObjectReset>();
			pot.AddComponent<GameObjectDataCache>();
			Blackboard blackboard = pot.AddComponent<Blackboard>();
			blackboard.AddVariable("Hits", 0);
			pot.AddComponent<BlackboardStateCache>();
			PoolableGameObject poolable = pot.AddComponent<PoolableGameObject>();
			pot.AddComponent<ObjectStateCacheStart>();
			pot.AddComponent<ResetToStartStateOnEnable>();
			pot.SetActive(true);

			PointsPath rail = Path("Rail", 10f, new Vector3(0f, 10f, 0f), new Vector3(10f, 10f, 0f));
			PathFollowerAgent lift = AddFollower("Lift", rail, TweenMode.Once);
			lift.gameObject.SetActive(false);
			lift.gameObject.AddComponent<ObjectReset>();
			lift.gameObject.AddComponent<PathFollowerAgentDataCache>();
			lift.gameObject.AddComponent<ObjectStateCacheStart>();
			lift.gameObject.AddComponent<ResetOnEnable>();
			lift.gameObject.SetActive(true);
			Frames(1);

			pot.transform.SetParent(null);
			pot.transform.position = new Vector3(0f, -4f, 0f);
			blackboard.GetVariable<int>("Hits").value = 3;
			poolable.ReturnToPool();
			Seconds(0.5f);
			Assert.InRange(lift.transform.position.x, 4f, 6f);
			lift.gameObject.SetActive(false);
			lift.gameObject.SetActive(true);
			Assert.Equal(0f, lift.transform.position.x, 3);
			Seconds(0.3f);
			Assert.InRange(lift.transform.position.x, 2f, 4f);

			EventDispatcher<LevelResetEvent>.Dispatch();
			Seconds(0.3f);
			Assert.Same(shelf.transform, pot.transform.parent);
			Assert.Equal(new Vector3(6f, 2f, 0f), pot.transform.position);
			Assert.True(pot.activeSelf);
			Assert.False(poolable.IsCurrentlyPooled);
			Assert.Equal(0, blackboard.GetVariable<int>("Hits").value);
			Assert.Equal(0f, lift.transform.position.x, 3);
			Assert.False(lift.enabled);

			pot.transform.localPosition = Vector3.zero;
			blackboard.GetVariable<int>("Hits").value = 5;
			pot.SetActive(false);
			pot.SetActive(true);
			Assert.Equal(new Vector3(6f, 2f, 0f), pot.transform.position);
			Assert.Equal(0, blackboard.GetVariable<int>("Hits").value);
		}

		[Fact]
		public void LVL_37_BreakingSpawnsAPickupAndEnablesItsRewards()
		{
			Add<GameObjectPooler>("Pooler");
			Add<PickupManager>("Pickup manager");
			Add<SceneStartParameters>("Scene start parameters");
			Add<PlayerManager>("Player manager");
			Add<AttackDataManager>("AttackDataManager").DefaultAttackData.Damage = 1;
			GameObject quill = new GameObject("Quill");
			quill.SetActive(false);
			BasePickup pickup = quill.AddComponent<BasePickup>();
			pickup.Static = new GameObject("Static");
			pickup.Static.transform.SetParent(quill.transform, false);
			pickup.Dynamic = new GameObject("Dynamic");
			pickup.Dynamic.transform.SetParent(quill.transform, false);
			pickup.Dynamic.AddComponent<Rigidbody>().isKinematic = true;
			pickup.Dynamic.AddComponent<RigidbodyMover>();
			pickup.Dynamic.AddComponent<SimpleTweenerFixedUpdate>().enabled = false;
			GameObject collect = new GameObject("Collect trigger");
			collect.transform.SetParent(quill.transform, false);
			collect.AddComponent<SphereCollider>().isTrigger = true;
			collect.AddComponent<BasePickupCollectTriggerEventSender>();
			quill.AddComponent<PoolableGameObject>();
			quill.AddComponent<BasePickupSpawnFromBreakable>();
			Reward reward = ScriptableObject.CreateInstance<Reward>();
			reward.RewardPrefab = quill;

			GameObject crate = new GameObject("Crate");
			crate.SetActive(false);
			crate.transform.position = new Vector3(4f, 0f, 0f);
			ObjectEventDispatcher events = crate.AddComponent<ObjectEventDispatcher>();
			crate.AddComponent<Attackable>().Type = EAttackables.Enemy;
			crate.AddComponent<SphereCollider>();
			AttackableCollider hit = crate.AddComponent<AttackableCollider>();
			GameObject chest = new GameObject("Chest");
			chest.transform.SetParent(crate.transform, false);
			GameObject gemSpot = new GameObject("Gem spot");
			gemSpot.SetActive(false);
			gemSpot.transform.SetParent(chest.transform, false);
			gemSpot.transform.localPosition = new Vector3(0f, 3f, 0f);
			GameObject gem = new GameObject("Gem");
			gem.SetActive(false);
			SpawnReward spawnReward = gemSpot.AddComponent<SpawnReward>();
			spawnReward.RewardToEnable = gem;
			spawnReward.DisableRewardOnReset = false;
			gemSpot.AddComponent<SpawnRewardFromBreakableObject>();
			chest.AddComponent<SpawnFromBreakable>().ChildBreakableSpawnableGameObjects = new[] { gemSpot };
			BreakableObjectRewardController burst = chest.AddComponent<BreakableObjectRewardController>();
			burst.Reward = reward;
			burst.RewardCount = 2;
			burst.RewardOffset = new Vector3(0f, 1f, 0f);
			BreakableObject breakable = crate.AddComponent<BreakableObject>();
			breakable.PrefabToSpawn = quill;
			breakable.ObjectToEnable = chest;
			crate.SetActive(true);
			ObjectBrokenEvent broken = null;
			events.Subscribe<ObjectBrokenEvent>(e => broken = e);
			Attack attack = AttackAt("TailSpin", new Vector3(2f, 0f, 0f));
			Add<RigidbodyMoverManager>("Rigidbody movers");
			Frames(1);
			Assert.False(chest.activeSelf);
			Assert.Empty(Object.FindObjectsOfType<BasePickup>());

			attack.PerformAttack(hit);
			Seconds(0.5f);
			Assert.True(chest.activeSelf);
			Assert.True(gem.activeSelf);
			Assert.Equal(new Vector3(4f, 3f, 0f), gem.transform.position);
			BasePickup spawned = broken.SpawnedPrefab.GetComponent<BasePickup>();
			Assert.True(spawned.gameObject.activeSelf);
			Assert.True(spawned.Dynamic.activeSelf);
			Assert.False(spawned.Static.activeSelf);
			Assert.Equal(5.5f, spawned.Dynamic.transform.position.x, 2);
			BasePickup[] quills = Object.FindObjectsOfType<BasePickup>();
			Assert.Equal(3, quills.Length);
			Assert.Equal(2, quills.Count(q => q != spawned && q.gameObject.activeSelf));
		}

		[Fact]
		public void LVL_34_StickyAreaAndWallTrackersFollowThePatchesTheyAreIn()
		{
			GameObject floor = new GameObject("Floor");
			floor.transform.position = new Vector3(0f, -3.5f, 0f);
			floor.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 4f);
			PlayerLogic player = TestPlayer.Build(Vector3.zero);
			StickyAreaTracker areas = player.GetComponentInChildren<StickyAreaTracker>();
			StickyWallTracker walls = player.GetComponentInChildren<StickyWallTracker>();
			int entered = 0;
			player.GetComponent<ObjectEventDispatcher>().Subscribe<StickyAreaEnteredEvent>(e => entered++);
			GameObject tar = StickyPatch<StickyArea>("Tar", new Vector3(6f, 6f, 2f));
			GameObject honey = StickyPatch<StickyWall>("Honey wall", new Vector3(1f, 6f, 2f));
			Frames(30);
			Assert.False(areas.IsInSticky);
			Assert.Equal(0f, areas.GetStickyDepth());

			tar.SetActive(true);
			Frames(2);
			Assert.True(areas.IsInSticky);
			Assert.False(walls.IsInSticky);
			Assert.Equal(1, entered);
			Assert.Equal(3f - player.transform.position.y, areas.GetStickyDepth(), 3);
			Assert.Equal(Mathf.Clamp01(areas.GetStickyDepth() / 2.5f), areas.GetNormalizedStickyDepth(), 3);

			honey.SetActive(true);
			Frames(2);
			Assert.True(walls.IsInSticky);
			Assert.Equal(1, entered);
			tar.SetActive(false);
			Frames(2);
			Assert.False(areas.IsInSticky);
			Assert.Equal(0f, areas.GetStickyDepth());
			Assert.True(walls.IsInSticky);
		}

		// An area of the given size around the origin with the component that hears what enters it.
		static T TriggerBox<T>(string name, Vector3 size) where T : Component
		{
			GameObject area = new GameObject(name);
			area.SetActive(false);
			BoxCollider box = area.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = true;
			T component = area.AddComponent<T>();
			area.SetActive(true);
			return component;
		}

		static GameObject StickyPatch<T>(string name, Vector3 size) where T : Component
		{
			GameObject patch = new GameObject(name);
			patch.SetActive(false);
			patch.tag = Tags.TagStickyPatch;
			BoxCollider area = patch.AddComponent<BoxCollider>();
			area.size = size;
			area.isTrigger = true;
			patch.AddComponent<T>();
			return patch;
		}

		[Fact]
		public void LVL_16_PushPullBlocksFallAndSnapIntoMatchingSlots()
		{
			GameObject floor = new GameObject("Floor");
			floor.transform.position = new Vector3(0f, -0.5f, 0f);
			floor.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 4f);
			PushPullHandleHolderSnapToPositionTrigger slot = SnapSlot(new Vector3(1f, 0.5f, 0f));
			PushPullHandleHolderSnapToPositionTrigger turnedSlot = SnapSlot(new Vector3(6f, 0.5f, 0f));
			turnedSlot.SnapMode = PushPullHandleHolderSnapToPositionTrigger.SnapModes.SpecificRotation;
			turnedSlot.Rotation90Degrees = true;
			PushPullHandleHolder block = TestPlayer.PushPullBlock(new Vector3(0.6f, 3f, 0f), false);
			PushPullHandleHolder crate = TestPlayer.PushPullBlock(new Vector3(5.6f, 3f, 0f), false);
			Add<RigidbodyMoverManager>("Rigidbody movers");
			Frames(10);
			Assert.False(block.Rigidbody.isKinematic);
			Assert.True(block.transform.position.y < 2.9f);

			Seconds(2f);
			Assert.True(Vector3.Distance(new Vector3(1f, 0.5f, 0f), block.transform.position) < 0.05f);
			Assert.True(block.Rigidbody.isKinematic);
			Assert.Equal(5.6f, crate.transform.position.x, 2);
			Assert.Equal(0.5f, crate.transform.position.y, 1);
			Assert.True(crate.Rigidbody.isKinematic);
		}

		static PushPullHandleHolderSnapToPositionTrigger SnapSlot(Vector3 position)
		{
			GameObject slot = new GameObject("Slot");
			slot.transform.position = position;
			BoxCollider area = slot.AddComponent<BoxCollider>();
			area.size = new Vector3(1.5f, 1f, 1.5f);
			area.isTrigger = true;
			return slot.AddComponent<PushPullHandleHolderSnapToPositionTrigger>();
		}

		[Fact]
		public void LVL_19_PlatformMovesWhilePlayerIsInsideThenReturns()
		{
			PointsPath rail = Path("Rail", 10f, Vector3.zero, new Vector3(10f, 0f, 0f));
			GameObject platform = new GameObject("Platform");
			platform.SetActive(false);
			ObjectEventDispatcher events = platform.AddComponent<ObjectEventDispatcher>();
			MoveWithPlayerTriggerPathFollowerAgent agent = platform.AddComponent<MoveWithPlayerTriggerPathFollowerAgent>();
			agent.DelayReturnToStartSeconds = 0.5f;
			agent.Params = new PathFollower.InitialiseParams { Path = rail,
				TraversalParams = new PathTraversalParams { Type = PathTraversalParams.TypeEnum.TimeSeconds, TimeSeconds = 2f },
				TweeningParams = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear } };
			GameObject trigger = new GameObject("Move trigger");
			BoxCollider area = trigger.AddComponent<BoxCollider>();
			area.size = new Vector3(4f, 4f, 4f);
			area.isTrigger = true;
			agent.MoveTrigger = trigger.AddComponent<MoveWithPlayerPathFollowerAgentTriggerEventSender>();
			agent.MoveTrigger.Receivers = new[] { agent };
			platform.SetActive(true);
			List<string> heard = new List<string>();
			events.Subscribe<MoveWithPlayerPathFollowerAgentPlayerEnterEvent>(e => heard.Add("enter"));
			events.Subscribe<MoveWithPlayerPathFollowerAgentWaitForPlayerEvent>(e => heard.Add("wait"));
			events.Subscribe<MoveWithPlayerPathFollowerAgentNoPlayerFoundEvent>(e => heard.Add("return"));
			events.Subscribe<MoveWithPlayerPathFollowerAgentReturnFinishedEvent>(e => heard.Add("back"));
			GameObject player = new GameObject("Player");
			player.tag = Tags.TagPlayer;
			player.transform.position = new Vector3(0f, 0f, 20f);
			player.AddComponent<SphereCollider>().radius = 0.5f;
			player.AddComponent<Rigidbody>().useGravity = false;
			Seconds(0.5f);
			Assert.Equal(0f, platform.transform.position.x, 3);

			player.GetComponent<Rigidbody>().position = Vector3.zero;
			Seconds(1f);
			Assert.InRange(platform.transform.position.x, 4.5f, 5.5f);
			player.GetComponent<Rigidbody>().position = new Vector3(0f, 0f, 20f);
			Seconds(0.3f);
			float waited = platform.transform.position.x;
			Assert.InRange(waited, 4.5f, 5.8f);
			Assert.Equal(new[] { "enter", "wait" }, heard);
			Seconds(0.3f);
			Assert.Equal("return", heard[heard.Count - 1]);
			Assert.True(platform.transform.position.x < waited);
			Seconds(1.5f);
			Assert.Equal(0f, platform.transform.position.x, 2);
			Assert.Equal(new[] { "enter", "wait", "return", "back" }, heard);
			Assert.False(agent.enabled);
		}

		[Fact]
		public void LVL_33_GrappleCannonCatchesAndFiresItsUser()
		{
			GrappleCannonPlantSettings plants = ScriptableObject.CreateInstance<GrappleCannonPlantSettings>();
			plants.AutoFirePlantMaterial = new Material(Shader.Find("Standard")) { name = "Auto" };
			plants.ManualFirePlantMaterial = new Material(Shader.Find("Standard")) { name = "Manual" };
			GrappleCannon auto = GrappleCannonAt(new Vector3(0f, 5f, 0f), GrappleCannon.FireTypeEnum.Auto, plants);
			GrappleCannon manual = GrappleCannonAt(new Vector3(10f, 5f, 0f), GrappleCannon.FireTypeEnum.Manual, plants);
			Blackboard blackboard = auto.gameObject.AddComponent<Blackboard>();
			blackboard.AddVariable("Exit", Quaternion.identity);
			FSM fsm = new FSM();
			ActionState empty = fsm.AddActionState("Empty");
			ActionState loaded = fsm.AddActionState("Loaded");
			empty.AddTransition(loaded, new CheckUserEnterGrappleCannonEvent { EventDispatcher = EventDispatcherType.Object });
			loaded.AddTransition(fsm.AddActionState("Fired"), new CheckUserExitGrappleCannonEvent { EventDispatcher = EventDispatcherType.Object, SaveAsExitRotation = new BBParameter<Quaternion> { name = "Exit" } });
			FSMOwner owner = auto.gameObject.AddComponent<FSMOwner>();
			owner.behaviour = fsm;
			List<string> heard = new List<string>();
			Rigidbody ball = GrappleUser(new Vector3(0f, 0f, 0f), heard);
			Rigidbody crate = GrappleUser(new Vector3(10f, 0f, 0f), heard);
			Add<RigidbodyMoverManager>("Rigidbody movers");
			Frames(2);
			Assert.Equal("Auto", auto.GetComponent<GrappleCannonPlant>().PlantRenderer.sharedMaterial.name);
			Assert.Equal("Manual", manual.GetComponent<GrappleCannonPlant>().PlantRenderer.sharedMaterial.name);
			auto.transform.rotation = Quaternion.Euler(-50f, 0f, 0f);

			ball.position = new Vector3(0.5f, 4.6f, 0f);
			crate.position = new Vector3(10.5f, 4.6f, 0f);
			Seconds(0.3f);
			Assert.Equal(new[] { "enter", "enter" }, heard);
			Assert.True(Vector3.Distance(auto.transform.position, ball.position) < 0.01f);
			Assert.Equal("Loaded", owner.currentRootStateName);
			Seconds(0.4f);
			Assert.Equal(3, heard.Count);
			Assert.Equal(new Vector3(0f, Mathf.Sin(45f * Mathf.Deg2Rad), Mathf.Cos(45f * Mathf.Deg2Rad)).ToString(), heard[2]);
			Assert.True(Quaternion.Angle(Quaternion.Euler(-45f, 0f, 0f), blackboard.GetVariable<Quaternion>("Exit").value) < 0.1f);
			Assert.True(Vector3.Distance(manual.transform.position, crate.position) < 0.01f);

			manual.FireUser();
			Frames(2);
			Assert.Equal(Vector3.forward.ToString(), heard[3]);
		}

		internal static GrappleCannon GrappleCannonAt(Vector3 position, GrappleCannon.FireTypeEnum fireType, GrappleCannonPlantSettings plants)
		{
			GameObject cannon = new GameObject(fireType + " grapple cannon");
			cannon.SetActive(false);
			cannon.transform.position = position;
			cannon.AddComponent<SphereCollider>().isTrigger = true;
			cannon.AddComponent<ObjectEventDispatcher>();
			GameObject model = new GameObject("Model");
			model.transform.SetParent(cannon.transform, false);
			GrappleCannon grapple = cannon.AddComponent<GrappleCannon>();
			grapple.Animator = model.AddComponent<Animator>();
			grapple.FireType = fireType;
			GrappleCannonPlant plant = cannon.AddComponent<GrappleCannonPlant>();
			plant.CommonSettings = plants;
			plant.PlantRenderer = model.AddComponent<MeshRenderer>();
			plant.LeavesRenderer = new GameObject("Leaves").AddComponent<MeshRenderer>();
			cannon.SetActive(true);
			return grapple;
		}

		static Rigidbody GrappleUser(Vector3 position, List<string> heard)
		{
			GameObject user = new GameObject("Grapple user");
			user.transform.position = position;
			user.AddComponent<SphereCollider>().radius = 0.3f;
			Rigidbody body = user.AddComponent<Rigidbody>();
			body.useGravity = false;
			user.AddComponent<RigidbodyMover>();
			user.AddComponent<OnDisableNotifier>();
			ObjectEventDispatcher events = user.AddComponent<ObjectEventDispatcher>();
			events.Subscribe<EnterGrappleCannonEvent>(e => heard.Add("enter"));
			events.Subscribe<ExitGrappleCannonEvent>(e => heard.Add(e.ExitDirection.ToString()));
			return body;
		}

		[Fact]
		public void LVL_32_RopesAreTrackedInRangeGrabbedAndWound()
		{
			WindingRope winding = Rope<WindingRope>(0f, true);
			Rope<SegmentedRope>(3f, false);
			SwingingRope ropeA = winding.GetComponent<SwingingRope>();
			SwingingRope ropeB = Object.FindObjectsOfType<SegmentedRope>().First(r => r != winding).GetComponent<SwingingRope>();
			SimpleRotate cog = new GameObject("Cog").AddComponent<SimpleRotate>();
			cog.spinspeedz = 90f;
			winding.Cogs = new[] { cog };
			winding.OnWinding = new AK.Wwise.Event { Name = "Play_Rope_Wind" };
			winding.OnUnwinding = new AK.Wwise.Event { Name = "Play_Rope_Unwind" };
			winding.gameObject.SetActive(true);
			GameObject hands = new GameObject("Rope tracker");
			hands.transform.position = new Vector3(1f, 8.2f, 0f);
			hands.AddComponent<Rigidbody>().isKinematic = true;
			SwingingRopeTracker tracker = hands.AddComponent<SwingingRopeTracker>();
			GameObject reach = new GameObject("Reach");
			reach.transform.SetParent(hands.transform, false);
			reach.AddComponent<SphereCollider>().isTrigger = true;
			reach.AddComponent<SwingingRopeTrackerCollider>();
			Frames(2);
			Animator animator = ropeA.GetComponent<Animator>();
			Assert.Equal(Animator.StringToHash("Idle"), animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
			Assert.True(ropeB.GetComponent<Animator>().GetBool("IsSwingingEnabled"));
			Assert.False(cog.enabled);
			Assert.False(ropeA.Joints[0].gameObject.activeSelf);
			Assert.True(ropeA.Joints[2].gameObject.activeSelf);
			Assert.True(ropeB.Joints[0].gameObject.activeSelf);

			SwingingRopeTracker.AllRopesSearchResults found = new SwingingRopeTracker.AllRopesSearchResults { ClosestJointResults = new SwingingRope.FindClosestJointSearch() };
			Assert.True(tracker.FindClosestRope(new Vector3(0.8f, 8f, 0f), ref found));
			Assert.Same(ropeA, found.ClosestRope);
			Assert.Equal(new Vector3(0f, 8f, 0f), found.ClosestJointResults.ClosestJointPosition);
			Assert.True(tracker.FindClosestRope(new Vector3(0.8f, 8f, 0f), ref found, ropeA.GetInstanceID()));
			Assert.Same(ropeB, found.ClosestRope);
			SwingingRope.CalculatePositionOnRopeResults onRope = new SwingingRope.CalculatePositionOnRopeResults();
			ropeA.CalculatePositionOnRope(1.75f, ref onRope);
			Assert.Equal(3f, onRope.TotalLength, 3);
			Assert.Equal(new Vector3(0f, 9.25f, 0f), onRope.PositionOnRope);

			ropeA.SetGrabbedStatus(true);
			winding.GetComponent<ObjectEventDispatcher>().Dispatch(new MoveWithPlayerPathFollowerAgentPlayerEnterEvent());
			Assert.Equal(Animator.StringToHash("Swinging"), animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
			Assert.True(cog.enabled);
			Assert.Equal(90f, cog.spinspeedz);
			winding.GetComponent<ObjectEventDispatcher>().Dispatch(new MoveWithPlayerPathFollowerAgentNoPlayerFoundEvent());
			Assert.Equal(-90f, cog.spinspeedz);
			Assert.Equal(new[] { "Play_Rope_Wind", "Play_Rope_Unwind" }, AkSoundEngine.PostedEvents.Select(e => e.eventName));

			ropeA.gameObject.SetActive(false);
			Assert.True(tracker.FindClosestRope(new Vector3(0.8f, 8f, 0f), ref found));
			Assert.Same(ropeB, found.ClosestRope);
		}

		internal static T Rope<T>(float x, bool waitForGrab) where T : SegmentedRope
		{
			GameObject rope = new GameObject("Rope");
			rope.SetActive(false);
			rope.transform.position = new Vector3(x, 10.5f, 0f);
			rope.AddComponent<Animator>();
			rope.AddComponent<ObjectEventDispatcher>();
			SwingingRope swinging = rope.AddComponent<SwingingRope>();
			swinging.IsWaitingForGrab = waitForGrab;
			swinging.RopeSwingStartPoint = 0.5f;
			swinging.RopeTopParent = new GameObject("Top").transform;
			swinging.RopeTopParent.SetParent(rope.transform, false);
			swinging.RopeTopParent.position = new Vector3(x, 10f, 0f);
			for (int i = 1; i <= 3; i++)
			{
				Transform joint = new GameObject("Joint " + i).transform;
				joint.SetParent(swinging.RopeTopParent, false);
				joint.localPosition = new Vector3(0f, i == 1 ? 1f : 1f - i, 0f);
			}
			GameObject reach = new GameObject("Rope collider");
			reach.transform.SetParent(rope.transform, false);
			reach.AddComponent<BoxCollider>().isTrigger = true;
			reach.AddComponent<SwingingRopeCollider>().SwingingRope = swinging;
			T segmented = rope.AddComponent<T>();
			if (typeof(T) == typeof(SegmentedRope))
				rope.SetActive(true);
			return segmented;
		}

		[Fact]
		public void LVL_15_EnemyHolderSpawnsItsPrefabInItsAreaAndAgainAfterRestart()
		{
			Add<GameObjectPooler>("Pooler");
			Add<TimedCallbackManager>("Timed callbacks");
			GameObject minion = new GameObject("Minion");
			minion.SetActive(false);
			GameObject model = new GameObject("Model");
			model.transform.SetParent(minion.transform, false);
			model.AddComponent<Animator>();
			model.AddComponent<ModelHookLookup>();
			minion.AddComponent<ObjectEventDispatcher>();
			minion.AddComponent<HealthArmour>();
			minion.AddComponent<Health>().MaxHealth = 1;
			minion.AddComponent<Rigidbody>().useGravity = false;
			minion.AddComponent<PoolableGameObject>();
			minion.AddComponent<Destroy>();
			EnemyController controller = minion.AddComponent<EnemyController>();
			controller.EnemyMain = minion;
			controller.Colliders = new List<Collider>();
			controller.DeactivateOnDeath = new List<GameObject>();
			controller.TriggerableComponents = new List<Behaviour> { minion.AddComponent<SimpleRotate>() };

			TriggerArea trigger = TriggerBox<TriggerArea>("Spawn area", new Vector3(10f, 10f, 10f));
			GameObject holderObject = new GameObject("Minion holder");
			holderObject.SetActive(false);
			holderObject.transform.position = new Vector3(3f, 1f, 0f);
			holderObject.AddComponent<ObjectEventDispatcher>();
			holderObject.AddComponent<TriggerAreaObserver>().Trigger = trigger;
			Enemy2DPrefabHolder holder = holderObject.AddComponent<Enemy2DPrefabHolder>();
			holder.PrefabReference = minion;
			holder.CheckDistanceToPlayerBeforeDeactivation = false;
			holderObject.SetActive(true);
			List<EnemyController> spawned = new List<EnemyController>();
			EventDispatcher<EnemySpawnedEvent>.Subscribe(e => spawned.Add(e.Enemy));
			GameObject player = new GameObject("Player");
			player.tag = Tags.TagPlayer;
			player.transform.position = new Vector3(0f, 0f, 30f);
			player.AddComponent<SphereCollider>().radius = 0.5f;
			player.AddComponent<Rigidbody>().useGravity = false;
			player.AddComponent<OnDisableNotifier>();
			List<GameObject> instances = new List<GameObject>();
			Frames(2);
			Assert.Same(minion, holder.GetPrefab());
			holder.GetInstances(instances);
			Assert.Empty(instances);

			player.GetComponent<Rigidbody>().position = Vector3.zero;
			Frames(3);
			holder.GetInstances(instances);
			GameObject first = Assert.Single(instances);
			Assert.NotSame(minion, first);
			Assert.True(first.activeSelf);
			Assert.Equal(new Vector3(3f, 1f, 0f), first.transform.position);
			Assert.True(first.GetComponent<SimpleRotate>().enabled);
			Assert.Single(spawned);

			EventDispatcher<GameRestartEvent>.Dispatch();
			Frames(1);
			Assert.False(first.activeSelf);
			holder.GetInstances(instances);
			Assert.Empty(instances);
			player.SetActive(false);
			Frames(2);
			player.SetActive(true);
			Frames(3);
			holder.GetInstances(instances);
			Assert.True(Assert.Single(instances).activeSelf);
			Assert.Equal(2, spawned.Count);

			player.SetActive(false);
			Frames(1);
			holder.GetInstances(instances);
			Assert.Empty(instances);
		}

		[Fact]
		public void LVL_14_DoorTakesThePlayerToItsExitWhileLockedDoorsRefuse()
		{
			Add<WorldInfo>("World info").IsScene2D = true;
			PlayerLogic player = TestPlayer.Build(Vector3.zero);
			player.MyPlayerThrow = player.gameObject.AddComponent<PlayerThrow>();
			Door2D entrance = DoorAt("Entrance", 0f);
			Door2D exit = DoorAt("Exit", 20f);
			exit.NoEntry = true;
			GameObject shutter = new GameObject("Shutter");
			shutter.transform.SetParent(exit.transform, false);
			shutter.AddComponent<Animator>();
			DoorDisabler disabler = shutter.AddComponent<DoorDisabler>();
			disabler.CloseTrigger = "Close";
			disabler.ClosedBool = "Closed";
			Door2D vault = DoorAt("Vault", 40f);
			vault.Lock = new GameObject("Vault lock").AddComponent<Lock>();
			entrance.EnterDoorAudioEvent = new SerialisedWwiseID { Name = "Play_Door_Enter" };
			FSMOwner[] graphs = { DoorGraph(entrance, exit), DoorGraph(exit, entrance), DoorGraph(vault, entrance) };
			List<string> heard = new List<string>();
			EventDispatcher<Door.EnterDoorEvent>.Subscribe(e => heard.Add("enter"));
			EventDispatcher<DoorEnterEvent>.Subscribe(e => heard.Add("enter " + e.Door.name));
			EventDispatcher<DoorExitEvent>.Subscribe(e => heard.Add("exit " + e.Door.name));
			Frames(3);
			Assert.Equal("Open", graphs[0].currentRootStateName);
			Assert.False(player.IsMovementEnabled());
			Assert.False(player.MyPlayerThrow.PickingEnabled);
			Assert.Equal(new[] { "enter", "enter Entrance" }, heard);
			Assert.Equal("Play_Door_Enter", AkSoundEngine.PostedEvents[AkSoundEngine.PostedEvents.Count - 1].eventName);
			Assert.False(shutter.activeSelf);

			Seconds(0.6f);
			Assert.Equal(new[] { "enter", "enter Entrance", "exit Exit" }, heard);
			Assert.True(player.IsMovementEnabled());
			Assert.True(shutter.activeSelf);
			Assert.Equal("Knock", graphs[1].currentRootStateName);
			Assert.Equal("Knock", graphs[2].currentRootStateName);
		}

		static Door2D DoorAt(string name, float x)
		{
			GameObject door = new GameObject(name);
			door.transform.position = new Vector3(x, 0f, 0f);
			Door2D door2D = door.AddComponent<Door2D>();
			door2D.FrontPoint = new GameObject("Front").transform;
			door2D.FrontPoint.SetParent(door.transform, false);
			door2D.PlayerTrigger = door.AddComponent<BoxCollider>();
			door2D.PlayerTrigger.isTrigger = true;
			return door2D;
		}

		static FSMOwner DoorGraph(Door2D door, Door exit)
		{
			FSM fsm = new FSM();
			ActionState knock = fsm.AddActionState("Knock");
			ActionState open = fsm.AddActionState("Open");
			open.AddAction(new PrePostOpenDoor { Post = false });
			open.AddAction(new ExecuteFunction_Door_OnEnterDoor());
			open.AddAction(new DispatchDoorEnterEvent { Door = door });
			open.AddAction(new PersistedWait { Timer = 0.5f });
			ActionState through = fsm.AddActionState("Through");
			through.AddAction(new DispatchDoorExitEvent { Door = exit });
			through.AddAction(new PrePostOpenDoor { Post = true });
			knock.AddTransition(open, new CheckProperty_Door2D_IsLocked { value = false });
			open.AddTransition(through);
			FSMOwner owner = door.gameObject.AddComponent<FSMOwner>();
			owner.behaviour = fsm;
			return owner;
		}

		[Fact]
		public void LVL_05_FurthestDeathAlongTheCheckpointSplinesIsSaved()
		{
			SavegameManager saves = TestSaves.Manager();
			WorldData bossWorld = TestSaves.World(1);
			bossWorld.challengeType = WorldData.ChallengeType.FinalBoss;
			saves.WorldSetupFinalBoss = ScriptableObject.CreateInstance<WorldSetup>();
			saves.WorldSetupFinalBoss.worlds = new[] { bossWorld };
			saves.NewGame(0);
			WorldInfo world = Add<WorldInfo>("World info");
			world.worldID.worldSetup = saves.WorldSetupFinalBoss;
			world.levelState = LevelState.State1;
			GameObject floor = new GameObject("Floor");
			floor.transform.position = new Vector3(10f, -1.5f, 0f);
			floor.AddComponent<BoxCollider>().size = new Vector3(60f, 1f, 4f);
			PlayerLogic player = TestPlayer.Build(new Vector3(-10f, 0f, 0f));
			GameObject sequence = new GameObject("Checkpoint sequence");
			sequence.SetActive(false);
			BezierCheckpointSplinePathSequence paths = sequence.AddComponent<BezierCheckpointSplinePathSequence>();
			typeof(BezierCheckpointSplinePathSequence).GetField("mSerialisedSplinePaths", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(paths, new[]
			{
				new BezierCheckpointSplinePathSequence.SplinePathSerialised { Spline = CheckpointSpline(0f), ChildPathIndexes = new int[0] },
				new BezierCheckpointSplinePathSequence.SplinePathSerialised { Spline = CheckpointSpline(20f), ChildPathIndexes = new int[0] }
			});
			sequence.AddComponent<PlayerTargetTracker>();
			sequence.AddComponent<PlayerDeathCheckpointSplineSequenceTracker>();
			sequence.SetActive(true);
			saves.IncrementLevelAttempts(world.worldID, world.levelState);
			Frames(2);

			DieAt(player, new Vector3(3f, 0f, 0f));
			Savegame.FurthestPointSaveData furthest = saves.GetFurthestPointData(world.worldID, world.levelState);
			Assert.Equal(0, furthest.SequenceIndex);
			Assert.InRange(furthest.TimeValue, 0.45f, 0.55f);
			Assert.InRange(furthest.FurthestPoint.x, 2.8f, 3.2f);
			Assert.Equal(2, furthest.TotalSequences);
			DieAt(player, new Vector3(26f, 0f, 0f));
			Assert.Equal(1, furthest.SequenceIndex);
			Assert.InRange(furthest.FurthestPoint.x, 25.8f, 26.2f);

			saves.IncrementLevelAttempts(world.worldID, world.levelState);
			DieAt(player, new Vector3(23f, 0f, 0f));
			Assert.InRange(furthest.FurthestPoint.x, 25.8f, 26.2f);
		}

		void DieAt(PlayerLogic player, Vector3 position)
		{
			player.GetComponent<Rigidbody>().position = position;
			Frames(4);
			EventDispatcher<PlayerKilledEvent>.Dispatch();
		}

		static BezierCheckpointSpline CheckpointSpline(float x)
		{
			GameObject holder = new GameObject("Checkpoint spline");
			holder.SetActive(false);
			holder.transform.position = new Vector3(x, 0f, 0f);
			BezierCheckpointSpline spline = holder.AddComponent<BezierCheckpointSpline>();
			Vector3[] points = new Vector3[7];
			for (int i = 0; i < 7; i++)
				points[i] = new Vector3(i, 0f, 0f);
			typeof(BezierSpline).GetField("mPoints", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(spline, points);
			for (int i = 0; i < 7; i += 3)
				spline.CreateCheckpoint(i);
			holder.AddComponent<BezierCheckpointSplineTracker>();
			holder.SetActive(true);
			return spline;
		}

		[Fact]
		public void LVL_03_SkipperAppearsAfterEnoughResetsAndPointsPastUnskippableCheckpoints()
		{
			Add<LevelCheckpointTracker>("Level checkpoint tracker");
			IntVariable resets = ScriptableObject.CreateInstance<IntVariable>();
			resets.Value = 2;
			LevelCheckpoint first = Checkpoint("Checkpoint 1", 1f, out GameObject firstModel);
			first.gameObject.SetActive(false);
			GameObject skipperModel = new GameObject("Skipper model");
			skipperModel.SetActive(false);
			skipperModel.transform.SetParent(first.transform, false);
			skipperModel.AddComponent<ObjectEventDispatcher>();
			LevelCheckpointModel skipperRoot = skipperModel.AddComponent<LevelCheckpointModel>();
			skipperRoot.Animator = skipperModel.AddComponent<Animator>();
			skipperRoot.IsSkipper = true;
			LevelCheckpointSkipper skipper = first.gameObject.AddComponent<LevelCheckpointSkipper>();
			skipper.ResetToAmountToEnableSkip = resets;
			skipper.SkipperModelRoot = skipperRoot;
			skipper.SkipperFSM = skipperModel.AddComponent<FSMOwner>();
			skipper.SkipperFSM.enableAction = GraphOwner.EnableAction.DoNothing;
			FSM offer = new FSM();
			offer.AddActionState("Offer skip").AddAction(new WaitForGemCollected { GemId = 1 });
			skipper.SkipperFSM.behaviour = offer;
			first.gameObject.SetActive(true);
			LevelCheckpoint second = Checkpoint("Checkpoint 2", 2f, out _);
			second.CanBeSkippedTo = false;
			LevelCheckpoint third = Checkpoint("Checkpoint 3", 3f, out _);
			Frames(2);
			Assert.True(firstModel.activeSelf);
			Assert.False(skipperModel.activeSelf);

			EventDispatcher<PlayerResetToCheckpointEvent>.Dispatch(new PlayerResetToCheckpointEvent { Checkpoint = first.SpawnPoint, IsResetTo = true });
			EventDispatcher<PlayerResetToCheckpointEvent>.Dispatch(new PlayerResetToCheckpointEvent { Checkpoint = third.SpawnPoint, IsResetTo = true });
			Frames(1);
			Assert.False(skipperModel.activeSelf);
			EventDispatcher<PlayerResetToCheckpointEvent>.Dispatch(new PlayerResetToCheckpointEvent { Checkpoint = first.SpawnPoint, IsResetTo = true });
			Frames(1);
			Assert.True(skipperModel.activeSelf);
			Assert.False(firstModel.activeSelf);
			Assert.Same(skipperRoot, first.ModelRoot);
			Assert.Equal("Offer skip", skipper.SkipperFSM.currentRootStateName);
			Assert.Same(third, DestroyableMonoBehaviourSingleton<LevelCheckpointTracker>.instance.GetNextSkipToCheckpoint(first));
			Assert.Null(DestroyableMonoBehaviourSingleton<LevelCheckpointTracker>.instance.GetNextSkipToCheckpoint(third));

			EventDispatcher<LevelResetEvent>.Dispatch();
			Assert.True(firstModel.activeSelf);
			Assert.False(skipperModel.activeSelf);
		}

		static LevelCheckpoint Checkpoint(string name, float order, out GameObject model)
		{
			GameObject holder = new GameObject(name);
			holder.SetActive(false);
			model = new GameObject("Model");
			model.transform.SetParent(holder.transform, false);
			model.AddComponent<ObjectEventDispatcher>();
			LevelCheckpointModel root = model.AddComponent<LevelCheckpointModel>();
			root.Animator = model.AddComponent<Animator>();
			LevelCheckpoint checkpoint = holder.AddComponent<LevelCheckpoint>();
			checkpoint.SpawnPoint = holder.AddComponent<SpawnPoint>();
			checkpoint.LevelOrder = order;
			checkpoint.DefaultModelRoot = root;
			holder.SetActive(true);
			return checkpoint;
		}

		// What a level holds for interactions: the interaction manager, the conversation manager and the HUD silhouette.
		internal static void InteractionScene()
		{
			new GameObject("Interaction manager").AddComponent<InteractionManager>();
			new GameObject("Coroutines").AddComponent<CoroutineHelper>();
			GameObject conversations = new GameObject("Conversations");
			conversations.SetActive(false);
			conversations.AddComponent<Canvas>();
			conversations.AddComponent<UICanvasSortOrderOverride>();
			ConversationManager talk = conversations.AddComponent<ConversationManager>();
			talk.reactionSprites = ScriptableObject.CreateInstance<SpriteList>();
			talk.reactionSprites.data = new Sprite[0];
			talk.actorSetup = ScriptableObject.CreateInstance<ActorSetup>();
			talk.actorSetup.data = new ActorSetup.Info[0];
			conversations.SetActive(true);
			UiTests.HudSilhouette();
		}

		[Fact]
		public void LVL_11_InteractionTriggerPromptsAndControllerRunsItsGraph()
		{
			InteractionScene();
			PlayerLogic player = TestPlayer.Build(new Vector3(0f, 0f, 20f));
			player.GetComponent<Rigidbody>().useGravity = false;

			GameObject sign = new GameObject("Sign");
			sign.SetActive(false);
			SphereCollider range = sign.AddComponent<SphereCollider>();
			range.radius = 2f;
			range.isTrigger = true;
			sign.AddComponent<ObjectEventDispatcher>();
			FSMInteractionController controller = sign.AddComponent<FSMInteractionController>();
			InteractionTrigger trigger = sign.AddComponent<InteractionTrigger>();
			trigger.Prompt = new GameObject("Prompt").transform;
			trigger.Highlight = new GameObject("Highlight").transform;
			FSM fsm = new FSM();
			ActionState wait = fsm.AddActionState("Wait");
			wait.AddAction(new PlayerInteraction { Priority = 1 });
			ActionState close = fsm.AddActionState("Close");
			close.AddAction(new EndInteraction());
			close.AddAction(new SetInteractionTriggerEnabled { Enabled = false });
			wait.AddTransition(close);
			sign.AddComponent<FSMOwner>().behaviour = fsm;
			List<string> heard = new List<string>();
			sign.GetComponent<ObjectEventDispatcher>().Subscribe<InteractionStartedEvent>(e => heard.Add("start"));
			sign.GetComponent<ObjectEventDispatcher>().Subscribe<InteractionFinishedEvent>(e => heard.Add("end"));
			sign.SetActive(true);
			Frames(3);
			Assert.False(trigger.Prompt.gameObject.activeSelf);
			Assert.False(trigger.Highlight.gameObject.activeSelf);

			player.GetComponent<Rigidbody>().position = new Vector3(1f, 0f, 0f);
			Frames(3);
			Assert.True(controller.InteractionEnabled);
			Assert.True(trigger.Prompt.gameObject.activeSelf);
			Assert.True(trigger.Highlight.gameObject.activeSelf);

			controller.StartInteraction(player);
			Frames(2);
			Assert.Equal(new[] { "start", "end" }, heard);
			Assert.False(controller.InteractionEnabled);
			Assert.False(trigger.IsTriggerEnabled());
			Assert.False(trigger.Prompt.gameObject.activeSelf);
			Assert.False(trigger.Highlight.gameObject.activeSelf);
			Seconds(1.5f);
			Assert.False(controller.InteractionEnabled);
			Seconds(0.6f);
			Assert.True(controller.InteractionEnabled);

			controller.StartInteraction(player);
			Assert.Equal(new[] { "start", "end", "start", "end" }, heard);
		}

		// A points path through the given points, with the length its editor would have measured.
		static PointsPath Path(string name, float length, params Vector3[] positions)
		{
			GameObject pathObject = new GameObject(name);
			pathObject.SetActive(false);
			PointsPath path = pathObject.AddComponent<PointsPath>();
			foreach (Vector3 position in positions)
			{
				Transform point = new GameObject("Point").transform;
				point.SetParent(pathObject.transform, false);
				point.localPosition = position;
				path.Points.Add(point);
			}
			path.PathLength = length;
			pathObject.SetActive(true);
			return path;
		}

		[Fact]
		public void LVL_23_PathFollowersOnPointBezierAndCircularPaths()
		{
			PointsPath points = Path("Lift path", 20f, Vector3.zero, new Vector3(10f, 0f, 0f), new Vector3(10f, 10f, 0f));
			GameObject lift = new GameObject("Lift");
			lift.SetActive(false);
			lift.AddComponent<BoxCollider>();
			lift.AddComponent<Rigidbody>().isKinematic = true;
			lift.AddComponent<OnDisableNotifier>();
			lift.AddComponent<RigidbodyMover>();
			ObjectEventDispatcher events = lift.AddComponent<ObjectEventDispatcher>();
			PathFollowerAgent agent = lift.AddComponent<PathFollowerAgent>();
			agent.Params = new PathFollower.InitialiseParams { Path = points, StartRunning = true,
				TraversalParams = new PathTraversalParams { Type = PathTraversalParams.TypeEnum.Speed, Speed = 10f },
				TweeningParams = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear } };
			PathFollowerAgentLookAt look = lift.AddComponent<PathFollowerAgentLookAt>();
			look.UpVector = PathFollowerAgentLookAt.Axis.WorldUp;
			lift.SetActive(true);
			int started = 0, finished = 0;
			events.Subscribe<PathFollowerMovementStartEvent>(e => started++);
			events.Subscribe<PathFollowerMovementFinishEvent>(e => finished++);

			GameObject wheelCentre = new GameObject("Wheel");
			wheelCentre.transform.position = new Vector3(0f, 20f, 0f);
			CircularPath circle = wheelCentre.AddComponent<CircularPath>();
			circle.Radius = 2f;
			circle.PathLength = 4f * Mathf.PI;
			SplinePath rail = AddSpline(new GameObject("Rail"), new Vector3(0f, -5f, 0f));
			PathFollowerAgent seat = AddFollower("Seat", circle, TweenMode.Loop);
			PathFollowerAgent cart = AddFollower("Cart", rail, TweenMode.Once);
			Add<RigidbodyMoverManager>("Rigidbody movers");

			Seconds(0.5f);
			Assert.InRange(lift.transform.position.x, 4.7f, 5.3f);
			Assert.True(Vector3.Angle(Vector3.right, lift.transform.forward) < 1f);
			Assert.Equal(1, started);
			Assert.InRange(cart.transform.position.x, 4.2f, 4.8f);
			Assert.Equal(-5f, cart.transform.position.y, 3);
			Assert.True(Vector3.Distance(new Vector3(-2f, 20f, 0f), seat.transform.position) < 0.2f);
			Seconds(0.75f);
			Assert.True(Vector3.Distance(new Vector3(0f, 22f, 0f), seat.transform.position) < 0.2f);
			Seconds(1.5f);
			Assert.True(Vector3.Distance(new Vector3(10f, 10f, 0f), lift.transform.position) < 0.01f);
			Assert.Equal(1, finished);
			Assert.False(agent.PathFollower.IsRunning);
			Assert.True(seat.PathFollower.IsRunning);

			agent.PathFollower.InvertMovement();
			Seconds(1f);
			Assert.Equal(PathFollower.DirectionType.Backward, agent.Direction);
			Assert.InRange(lift.transform.position.y, -0.3f, 0.3f);
			Assert.InRange(lift.transform.position.x, 9.7f, 10.3f);
			Assert.Equal(2, started);
		}

		[Fact]
		public void LVL_24_PathTasksMoveWaitAndSample()
		{
			PointsPath points = Path("Lift path", 20f, Vector3.zero, new Vector3(10f, 0f, 0f), new Vector3(10f, 10f, 0f));
			PathFollowerAgent lift = AddFollower("Lift", points, TweenMode.Once, 2f);
			Blackboard blackboard = lift.gameObject.AddComponent<Blackboard>();
			blackboard.AddVariable("Progress", 0f);
			blackboard.AddVariable("Decreasing", false);
			blackboard.AddVariable("Point", Vector3.zero);
			blackboard.AddVariable("Index", 0);
			FSM fsm = new FSM();
			ActionState half = fsm.AddActionState("Wait half");
			half.AddAction(new WaitForPathFollowerProgress { TargetProgress = 0.5f });
			ActionState end = fsm.AddActionState("Wait end");
			end.AddAction(new WaitForPathFollowerMovementFinish());
			ActionState back = fsm.AddActionState("Back");
			back.AddAction(new MoveAlongPath { initProgress = 1f, startDecreasing = true, saveProgressAs = new BBParameter<float> { name = "Progress" }, saveDecreasingAs = new BBParameter<bool> { name = "Decreasing" } });
			ActionState done = fsm.AddActionState("Done");
			done.AddAction(new GetPathPoint { path = points, progress = 0.75f, saveAs = new BBParameter<Vector3> { name = "Point" } });
			done.AddAction(new GetPointsPathIndex { path = points, progress = 0.75f, saveIndexAs = new BBParameter<int> { name = "Index" } });
			half.AddTransition(end);
			end.AddTransition(back);
			back.AddTransition(done);
			lift.gameObject.AddComponent<FSMOwner>().behaviour = fsm;

			GameObject flight = new GameObject("Bird flight");
			flight.SetActive(false);
			flight.AddComponent<BezierSpline>();
			flight.AddComponent<SplinePath>();
			SplinePathFollowerMoveToPosition mover = flight.AddComponent<SplinePathFollowerMoveToPosition>();
			mover.ArcHeight = 2f;
			GameObject bird = new GameObject("Bird");
			bird.AddComponent<ObjectEventDispatcher>();
			mover.PathFollowerAgent = bird.AddComponent<PathFollowerAgent>();
			mover.PathFollowerAgent.Params.TraversalParams = new PathTraversalParams { Type = PathTraversalParams.TypeEnum.TimeSeconds, TimeSeconds = 1f };
			FSM flightFsm = new FSM();
			ActionState fly = flightFsm.AddActionState("Fly");
			fly.AddAction(new SplinePathFollowerMoveToPositionAction { TargetPosition = new Vector3(4f, 0f, 0f), Relative = true });
			ActionState landed = flightFsm.AddActionState("Landed");
			landed.AddAction(new SplinePathFollowerMoveToPositionAction { TargetPosition = new Vector3(4f, 0f, 0f) });
			fly.AddTransition(landed);
			landed.AddTransition(flightFsm.AddActionState("Stayed"));
			flight.AddComponent<FSMOwner>().behaviour = flightFsm;
			flight.SetActive(true);
			List<string> flown = new List<string>();
			flightFsm.onStateEnter += state => flown.Add(state.name + "@" + Mathf.RoundToInt(bird.transform.position.x));

			Seconds(0.5f);
			Assert.Equal("Wait half", fsm.currentStateName);
			Assert.Equal("Fly", flightFsm.currentStateName);
			Assert.InRange(bird.transform.position.y, 1f, 1.6f);
			Assert.InRange(bird.transform.position.x, 1.5f, 2.5f);
			Seconds(0.6f);
			Assert.Equal("Wait end", fsm.currentStateName);
			Assert.Equal(new[] { "Fly@0", "Landed@4", "Stayed@4" }, flown);
			Assert.True(Vector3.Distance(new Vector3(4f, 0f, 0f), bird.transform.position) < 0.01f);
			Seconds(1f);
			Assert.Equal("Back", fsm.currentStateName);
			Seconds(1f);
			Assert.InRange(blackboard.GetVariable<float>("Progress").value, 0.4f, 0.6f);
			Assert.True(blackboard.GetVariable<bool>("Decreasing").value);
			Seconds(1.2f);
			Assert.True(Vector3.Distance(Vector3.zero, lift.transform.position) < 0.01f);
			Assert.Equal(new Vector3(10f, 5f, 0f), blackboard.GetVariable<Vector3>("Point").value);
			Assert.Equal(1, blackboard.GetVariable<int>("Index").value);
		}

		[Fact]
		public void LVL_25_BezierItemsSwitchOnAsTheFollowerPassesAndTrailIt()
		{
			GameObject coins = new GameObject("Coin trail");
			coins.SetActive(false);
			SplinePath coinPath = AddSpline(coins, Vector3.zero);
			coins.AddComponent<BezierDistributor>().Number = 4;
			for (int i = 0; i < 4; i++)
				new GameObject("Coin " + i).transform.SetParent(coins.transform, false);
			BezierDistributedItemEnabler enabler = coins.AddComponent<BezierDistributedItemEnabler>();
			enabler.PathFollowerAgent = AddFollower("Coin runner", coinPath, TweenMode.Once);
			List<int> toggled = new List<int>();
			enabler.OnDistributedItemActiveToggled += (item, index) => toggled.Add(index);
			coins.SetActive(true);

			GameObject bubbles = new GameObject("Bubble trail");
			bubbles.SetActive(false);
			SplinePath bubblePath = AddSpline(bubbles, new Vector3(0f, 5f, 0f));
			BezierDistributor distributor = bubbles.AddComponent<BezierDistributor>();
			distributor.Number = 2;
			distributor.DistributionEnd = 0.5f;
			for (int i = 0; i < 2; i++)
			{
				GameObject bubble = new GameObject("Bubble " + i);
				bubble.transform.SetParent(bubbles.transform, false);
				bubble.AddComponent<Rigidbody>().isKinematic = true;
				bubble.AddComponent<RigidbodyMover>();
			}
			FollowingBezierDistributedItemEnabler trail = bubbles.AddComponent<FollowingBezierDistributedItemEnabler>();
			trail.PathFollowerAgent = AddFollower("Bubble runner", bubblePath, TweenMode.Once);
			bubbles.SetActive(true);
			Add<RigidbodyMoverManager>("Rigidbody movers");
			Frames(1);
			Assert.False(coins.transform.GetChild(0).gameObject.activeSelf);
			Assert.Equal(3f, coins.transform.GetChild(1).position.x, 2);
			trail.DetachItemFromPath(1);

			Seconds(0.45f);
			Assert.Equal(new[] { 0, 1 }, toggled);
			Assert.True(coins.transform.GetChild(1).gameObject.activeSelf);
			Assert.False(coins.transform.GetChild(2).gameObject.activeSelf);
			Assert.False(enabler.FinishedEnabling);
			Assert.Equal(4.5f, bubbles.transform.GetChild(1).position.x, 2);
			Seconds(0.5f);
			Assert.InRange(bubbles.transform.GetChild(0).position.x, 0.3f, 1.2f);
			Assert.Equal(5f, bubbles.transform.GetChild(0).position.y, 3);
			Assert.Equal(4.5f, bubbles.transform.GetChild(1).position.x, 2);
			Seconds(0.2f);
			Assert.Equal(new[] { 0, 1, 2, 3 }, toggled);
			Assert.True(enabler.FinishedEnabling);
		}

		static SplinePath AddSpline(GameObject holder, Vector3 position)
		{
			holder.transform.position = position;
			typeof(BezierSpline).GetField("mPoints", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.SetValue(holder.AddComponent<BezierSpline>(), new[] { Vector3.zero, new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(9f, 0f, 0f) });
			SplinePath path = holder.AddComponent<SplinePath>();
			path.Movement = SplinePath.MovementType.Linear;
			path.PathLength = 9f;
			return path;
		}

		static PathFollowerAgent AddFollower(string name, MovementPath path, TweenMode mode, float seconds = 1f)
		{
			GameObject follower = new GameObject(name);
			follower.SetActive(false);
			follower.AddComponent<ObjectEventDispatcher>();
			PathFollowerAgent agent = follower.AddComponent<PathFollowerAgent>();
			agent.Params = new PathFollower.InitialiseParams { Path = path, StartRunning = true,
				TraversalParams = new PathTraversalParams { Type = PathTraversalParams.TypeEnum.TimeSeconds, TimeSeconds = seconds },
				TweeningParams = new TweenParams { Mode = mode, Ease = ETweens.Linear } };
			follower.SetActive(true);
			return agent;
		}

		[Fact]
		public void LVL_41_Portal()
		{
			Camera view = Add<Camera>("Main Camera");
			view.tag = "MainCamera";
			view.transform.position = new Vector3(0f, 1f, -10f);
			GameObject exit = new GameObject("Portal exit");
			exit.transform.position = new Vector3(50f, 0f, 0f);
			exit.AddComponent<MeshRenderer>();
			GameObject door = new GameObject("Portal");
			door.transform.localScale = new Vector3(2f, 3f, 1f);
			door.AddComponent<MeshRenderer>();
			door.AddComponent<BoxCollider>().isTrigger = true;
			Portal portal = door.AddComponent<Portal>();
			portal.target = exit.transform;
			portal.sourceDir = new Vector3(0f, 0f, -1f);
			portal.sourceQuat = portal.sourceQuatInv = Quaternion.identity;
			portal.destQuat = portal.destQuatInv = Quaternion.identity;
			portal.destPos = exit.transform.position;
			Frames(1);

			Camera portalView = door.transform.Find("PortalCamera").GetComponent<Camera>();
			Assert.Same(portalView.targetTexture, door.GetComponent<Renderer>().material.mainTexture);
			Assert.True(portalView.gameObject.activeSelf);
			Assert.True(Vector3.Distance(new Vector3(50f, 1f, 10f), portalView.transform.position) < 0.001f);
			Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 180f, 0f), portalView.transform.rotation) < 0.01f);
			view.transform.position = new Vector3(0f, 1f, 10f);
			Frames(1);
			Assert.False(portalView.gameObject.activeSelf);

			GameObject ball = new GameObject("Ball");
			ball.transform.position = new Vector3(0.5f, 0.5f, -3f);
			ball.AddComponent<SphereCollider>().radius = 0.25f;
			Rigidbody body = ball.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.velocity = new Vector3(0f, 0f, 6f);
			Seconds(0.5f);
			Assert.Equal(49.5f, ball.transform.position.x, 3);
			Assert.Equal(0.5f, ball.transform.position.y, 3);
			Assert.InRange(ball.transform.position.z, 0f, 1.5f);
		}

		[Fact]
		public void LVL_22_ConveyorBelts()
		{
			ConveyorSettings settings = ScriptableObject.CreateInstance<ConveyorSettings>();
			settings.SpeedToUVScrollScalar = 0.5f;
			settings.BeltScrollingMaterial = new Material(Shader.Find("Conveyor/Belt")) { name = "Belt" };
			settings.RollerRotatingMaterial = new Material(Shader.Find("Conveyor/Roller")) { name = "Roller" };
			settings.ConveyorLCDForwardMaterial = new Material(Shader.Find("Unlit")) { name = "Forward" };
			settings.ConveyorLCDBackwardMaterial = new Material(Shader.Find("Unlit")) { name = "Backward" };
			settings.ConveyorLCDStopMaterial = new Material(Shader.Find("Unlit")) { name = "Stop" };

			GameObject group = new GameObject("Conveyor group");
			group.SetActive(false);
			group.AddComponent<ObjectEventDispatcher>();
			ConveyorGroup conveyors = group.AddComponent<ConveyorGroup>();
			group.AddComponent<ConveyorGroupVisuals>().CommonSettings = settings;
			GameObject part = new GameObject("Belt");
			part.transform.SetParent(group.transform, false);
			BoxCollider area = part.AddComponent<BoxCollider>();
			area.size = new Vector3(10f, 2f, 2f);
			area.isTrigger = true;
			Conveyor belt = part.AddComponent<Conveyor>();
			belt.BeltMeshRenderer = part.AddComponent<MeshRenderer>();
			belt.BeltMeshRenderer.sharedMaterials = new[] { settings.BeltScrollingMaterial };
			belt.RollerMeshRenderers = new MeshRenderer[0];
			GameObject lcd = new GameObject("LCD");
			lcd.transform.SetParent(part.transform, false);
			belt.LCDMeshRenderer = lcd.AddComponent<MeshRenderer>();
			group.SetActive(true);

			GameObject crate = new GameObject("Crate");
			crate.transform.position = new Vector3(-3f, 0f, 0f);
			crate.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
			crate.AddComponent<Rigidbody>().useGravity = false;
			crate.AddComponent<RigidbodyMover>();
			crate.AddComponent<OnDisableNotifier>();
			Add<RigidbodyMoverManager>("Rigidbody movers");
			Frames(1);
			conveyors.SetSpeed(3f);
			Assert.Equal("Forward", belt.LCDMeshRenderer.sharedMaterial.name);
			Assert.Equal(1.5f, belt.BeltMeshRenderer.sharedMaterial.GetVector("_ScrollSpeed").y, 4);
			Assert.NotSame(settings.BeltScrollingMaterial, belt.BeltMeshRenderer.sharedMaterial);

			Seconds(1f);
			Assert.InRange(crate.transform.position.x, -0.2f, 0.2f);
			conveyors.SetSpeed(-2f);
			Assert.Equal("Backward", belt.LCDMeshRenderer.sharedMaterial.name);
			Seconds(0.5f);
			Assert.InRange(crate.transform.position.x, -1.2f, -0.8f);

			conveyors.SetSpeed(0f);
			Assert.Equal("Stop", belt.LCDMeshRenderer.sharedMaterial.name);
			conveyors.DoReset();
			Assert.False(conveyors.enabled);
			Vector3 stopped = crate.transform.position;
			conveyors.SetSpeed(3f);
			Seconds(0.5f);
			Assert.Equal(stopped, crate.transform.position);
		}

		[Fact]
		public void LVL_30_WindTunnel()
		{
			GameObject group = new GameObject("Wind tunnel");
			group.SetActive(false);
			XZAlignedWindTunnelGroup tunnel = group.AddComponent<XZAlignedWindTunnelGroup>();
			GameObject part = new GameObject("Tunnel part");
			part.transform.SetParent(group.transform, false);
			BoxCollider area = part.AddComponent<BoxCollider>();
			area.size = new Vector3(6f, 3f, 12f);
			area.isTrigger = true;
			part.AddComponent<XZAlignedWindTunnel>();
			group.SetActive(true);

			GameObject ball = new GameObject("Player");
			ball.transform.position = new Vector3(0.9f, 0f, -5f);
			ball.AddComponent<SphereCollider>().radius = 0.25f;
			Rigidbody body = ball.AddComponent<Rigidbody>();
			body.useGravity = false;
			ball.AddComponent<RigidbodyMover>();
			ball.AddComponent<OnDisableNotifier>();
			ObjectEventDispatcher events = ball.AddComponent<ObjectEventDispatcher>();
			Add<RigidbodyMoverManager>("Rigidbody movers");
			int entered = 0;
			int exited = 0;
			events.Subscribe<EnterWindTunnelEvent>(e => { if (e.WindTunnelGroup == tunnel) entered++; });
			events.Subscribe<ExitWindTunnelEvent>(e => { if (e.WindTunnelGroup == tunnel) exited++; });

			Seconds(1f);
			Assert.Equal(1, entered);
			Assert.True(tunnel.enabled);
			Assert.Equal(1.5f, body.position.x, 2);
			Assert.InRange(body.position.z, -2.2f, -1.8f);

			for (int i = 0; i < 240 && exited == 0; i++)
				Frames(1);
			Assert.Equal(1, exited);
			Assert.False(tunnel.enabled);
			float exitZ = body.position.z;
			Frames(3);
			Assert.Equal(exitZ + tunnel.Force * tunnel.ExitForceVelocityScalar * Time.fixedDeltaTime, body.position.z, 3);
		}

		[Fact]
		public void LVL_40_TaggedLevelLights()
		{
			LevelLightTag cave = ScriptableObject.CreateInstance<LevelLightTag>();
			LevelLightTag boss = ScriptableObject.CreateInstance<LevelLightTag>();
			Add<LevelLightTracker>("Level light tracker");
			LevelLight torch = Add<LevelLight>("Cave torch");
			torch.Tags = new[] { cave };
			LevelLight spot = Add<LevelLight>("Boss spotlight");
			spot.Tags = new[] { boss, cave };
			Add<LevelLight>("Sun").Tags = new LevelLightTag[0];

			FSMOwner owner = Add<FSMOwner>("Cave lighting");
			Blackboard blackboard = owner.gameObject.AddComponent<Blackboard>();
			blackboard.AddVariable("CaveLights", new List<LevelLight>());
			FSM fsm = new FSM();
			ActionState find = fsm.AddActionState("Find");
			find.AddAction(new GetAllLightsWithTag { SaveAs = new BBParameter<List<LevelLight>> { name = "CaveLights" }, Tags = new List<LevelLightTag> { cave } });
			find.AddTransition(fsm.AddActionState("Found"));
			owner.behaviour = fsm;
			Frames(1);
			List<LevelLight> found = blackboard.GetVariable<List<LevelLight>>("CaveLights").value;
			Assert.Equal(2, found.Count);
			Assert.Contains(torch, found);
			Assert.Contains(spot, found);

			Object.Destroy(torch.gameObject);
			Frames(1);
			owner.StartBehaviour();
			Assert.Equal(new[] { spot }, found);
		}

		[Fact]
		public void LVL_12_PressureSwitchDrivesItsFsmWhileWeighted()
		{
			Add<SerialisedDataComponentManager>("Serialised data");
			GameObject crate = new GameObject("Crate");
			crate.transform.position = new Vector3(10f, 0f, 0f);
			crate.AddComponent<BoxCollider>();
			crate.AddComponent<Rigidbody>().useGravity = false;
			GameObject plate = new GameObject("Pressure plate");
			plate.SetActive(false);
			plate.AddComponent<BoxCollider>().isTrigger = true;
			FSMOwner owner = plate.AddComponent<FSMOwner>();
			FSM fsm = new FSM();
			ActionState deactivated = fsm.AddActionState("Deactivate");
			ActionState startActivated = fsm.AddActionState("StartActivated");
			ActionState activated = fsm.AddActionState("Activate");
			deactivated.AddTransition(startActivated, new CheckLevelResetEvent());
			startActivated.AddTransition(deactivated, new CheckLevelResetEvent());
			activated.AddTransition(deactivated, new CheckLevelResetEvent());
			owner.behaviour = fsm;
			PressureSwitch pressureSwitch = plate.AddComponent<PressureSwitch>();
			pressureSwitch.ActivatedBy = new List<GameObject> { crate };
			pressureSwitch.ActivatedSFX = new AK.Wwise.Event();
			pressureSwitch.DeactivatedSFX = new AK.Wwise.Event();
			plate.SetActive(true);
			EventDispatcher<SceneLoaderFinishedLoadingEvent>.Dispatch(new SceneLoaderFinishedLoadingEvent());
			Frames(25);
			Assert.Equal("Deactivate", owner.currentRootStateName);

			crate.transform.position = Vector3.zero;
			Frames(3);
			Assert.Equal("Activate", owner.currentRootStateName);
			crate.transform.position = new Vector3(10f, 0f, 0f);
			Frames(3);
			Assert.Equal("Deactivate", owner.currentRootStateName);
		}
		// A crate that caches its start state and restores it on a level reset, with the given parts.
		static GameObject ResettableCrate(params System.Type[] parts)
		{
			GameObject crate = new GameObject("Crate");
			crate.SetActive(false);
			crate.transform.position = new Vector3(2f, 1f, 0f);
			crate.AddComponent<ObjectReset>();
			crate.AddComponent<GameObjectDataCache>();
			crate.AddComponent<ObjectStateCacheStart>();
			foreach (System.Type part in parts)
				crate.AddComponent(part);
			crate.SetActive(true);
			return crate;
		}

		[Fact]
		public void LVL_06_LevelResetRestoresStartStateAndDestroysSpawned()
		{
			GameObject crate = ResettableCrate();
			GameObject spawned = new GameObject("Spawned bomb");
			spawned.SetActive(false);
			spawned.AddComponent<Destroy>();
			spawned.AddComponent<DestroyOnReset>();
			spawned.SetActive(true);
			Frames(1);

			crate.transform.position = new Vector3(8f, -3f, 0f);
			crate.transform.localScale = new Vector3(2f, 2f, 2f);
			crate.SetActive(false);
			EventDispatcher<LevelResetEvent>.Dispatch();
			Frames(1);
			Assert.True(crate.activeSelf);
			Assert.Equal(new Vector3(2f, 1f, 0f), crate.transform.position);
			Assert.Equal(Vector3.one, crate.transform.localScale);
			Assert.True(spawned == null);
		}

		[Fact]
		public void LVL_38_TimedSpawnerSpawnsUpToItsMax()
		{
			Add<GameObjectPooler>("Pooler");
			GameObject prefab = new GameObject("Bomb");
			prefab.SetActive(false);
			GameObject spawnerObject = new GameObject("Bomb spawner");
			spawnerObject.SetActive(false);
			spawnerObject.transform.position = new Vector3(3f, 4f, 0f);
			ObjectEventDispatcher events = spawnerObject.AddComponent<ObjectEventDispatcher>();
			TimedObjectSpawner spawner = spawnerObject.AddComponent<TimedObjectSpawner>();
			spawner.ObjectPrefab = prefab;
			spawner.MaxToSpawn = 2;
			spawner.SpawnDelaySeconds = 1f;
			spawnerObject.SetActive(true);
			List<GameObject> spawned = new List<GameObject>();
			events.Subscribe<ObjectSpawnedEvent>(e => spawned.Add(e.SpawnedObject));

			Seconds(0.9f);
			Assert.Empty(spawned);
			Seconds(0.2f);
			Assert.Single(spawned);
			Assert.Equal(new Vector3(3f, 4f, 0f), spawned[0].transform.position);
			Seconds(3f);
			Assert.Equal(2, spawned.Count);
			Assert.False(spawner.enabled);

			spawned[0].GetComponent<PoolableGameObject>().ReturnToPool();
			Seconds(0.9f);
			Assert.Equal(2, spawned.Count);
			Seconds(0.2f);
			Assert.Equal(3, spawned.Count);
			Assert.Same(spawned[0], spawned[2]);
		}

		[Fact]
		public void LVL_29_EnteringVelocityIsPassedOnAsImpulse()
		{
			GameObject plank = new GameObject("Bridge plank");
			plank.SetActive(false);
			BoxCollider area = plank.AddComponent<BoxCollider>();
			area.size = new Vector3(2f, 2f, 1f);
			area.isTrigger = true;
			Rigidbody plankBody = plank.AddComponent<Rigidbody>();
			plankBody.useGravity = false;
			plankBody.mass = 2f;
			plank.AddComponent<ApplyForceOnTriggerEnter>().CooldownSeconds = 1f;
			plank.SetActive(true);

			Rigidbody first = AddBall("Ball", new Vector3(0f, 0f, -2f), new Vector3(0f, 0f, 6f));
			Seconds(0.5f);
			Assert.Equal(3f, plankBody.velocity.z, 3);
			Assert.Equal(0f, plankBody.velocity.x, 3);

			Object.Destroy(first.gameObject);
			AddBall("Second ball", plank.transform.position + new Vector3(0f, 0f, -2f), new Vector3(0f, 0f, 6f));
			Seconds(0.5f);
			Assert.Equal(3f, plankBody.velocity.z, 3);
		}

		static Rigidbody AddBall(string name, Vector3 position, Vector3 velocity)
		{
			GameObject ball = new GameObject(name);
			ball.transform.position = position;
			ball.AddComponent<SphereCollider>().radius = 0.25f;
			Rigidbody body = ball.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.velocity = velocity;
			return body;
		}

		[Fact]
		public void LVL_27_PushOutCylinderPushesTowardsTarget()
		{
			GameObject target = new GameObject("Push target");
			target.transform.position = new Vector3(10f, 0f, 0f);
			GameObject volume = new GameObject("Push out volume");
			volume.SetActive(false);
			volume.AddComponent<BoxCollider>().isTrigger = true;
			PushOutVolume pushOut = volume.AddComponent<PushOutVolume>();
			pushOut.ForceStrength = 10f;
			pushOut.ForceCylinderRadius = 4f;
			pushOut.ForceCylinderHeight = 2f;
			pushOut.ForceTowardsTransforms = new[] { target.transform };
			pushOut.Interpolator = new TweenCurve { TweenType = ETweens.Linear };
			volume.SetActive(true);
			Add<RigidbodyMoverManager>("Rigidbody movers");
			Rigidbody pushed = AddMover("Pushed", new Vector3(1f, 1f, 0f));
			Rigidbody optedOut = AddMover("Opted out", new Vector3(0f, 1f, -1f));
			optedOut.gameObject.AddComponent<ForceVolumeUserSettings>().IsAffectedByForce = false;

			Frames(2);
			Assert.True(pushOut.enabled);
			Seconds(1f);
			Assert.InRange(pushed.position.x, 3f, 4f);
			Assert.Equal(1f, pushed.position.y, 3);
			Assert.Equal(0f, pushed.position.z, 3);
			Assert.Equal(new Vector3(0f, 1f, -1f), optedOut.position);

			float singlePush = pushed.position.x;
			pushed.position = new Vector3(1f, 1f, 0f);
			pushed.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
			Seconds(1f);
			Assert.Equal(singlePush, pushed.position.x, 2);
		}

		static Rigidbody AddMover(string name, Vector3 position)
		{
			GameObject mover = new GameObject(name);
			mover.transform.position = position;
			mover.AddComponent<SphereCollider>().radius = 0.25f;
			Rigidbody body = mover.AddComponent<Rigidbody>();
			body.useGravity = false;
			mover.AddComponent<RigidbodyMover>();
			mover.AddComponent<OnDisableNotifier>();
			return body;
		}

		[Fact]
		public void LVL_35_FloorSpikePullsThePlayerTowardsIt()
		{
			AttractForce spike = Add<AttractForce>("Floor spike");
			spike.transform.position = new Vector3(3f, 0f, 4f);
			PlayerLogic player = TestPlayer.Build(Vector3.zero);
			Frames(1);
			Assert.False(spike.enabled);

			spike.SetForce(5f);
			Vector3 start = player.transform.position;
			Seconds(0.2f);
			Vector3 pulled = player.transform.position - start;
			Assert.Equal(5f * 0.2f, new Vector2(pulled.x, pulled.z).magnitude, 1);
			Assert.Equal(0.75f, pulled.x / pulled.z, 3);

			spike.SetForce(0f);
			Frames(2);
			Assert.False(spike.enabled);
			start = player.transform.position;
			Seconds(0.2f);
			Assert.Equal(start.x, player.transform.position.x, 3);
		}

		[Fact]
		public void LVL_31_ZipwireSizesItsTriggerAndTellsThePlayer()
		{
			GameObject wire = new GameObject("Zipwire");
			wire.SetActive(false);
			wire.transform.position = new Vector3(20f, 0f, 0f);
			BoxCollider area = wire.AddComponent<BoxCollider>();
			area.size = new Vector3(1f, 1f, 1f);
			area.isTrigger = true;
			Zipwire zipwire = wire.AddComponent<Zipwire>();
			zipwire.StartObject = new GameObject("Start");
			zipwire.StartObject.transform.SetParent(wire.transform, false);
			zipwire.StartObject.transform.localPosition = new Vector3(6f, 3f, 0f);
			zipwire.EndObject = new GameObject("End");
			zipwire.EndObject.transform.SetParent(wire.transform, false);
			zipwire.EndObject.transform.localPosition = new Vector3(-4f, 3f, 0f);
			wire.SetActive(true);
			Frames(1);
			Assert.Equal(new Vector3(1f, 3f, 0f), area.center);
			Assert.Equal(10f, area.size.x, 4);
			Assert.Equal(10f, zipwire.ZipwireLength, 4);
			Assert.Equal(Vector3.left, zipwire.GetDirectionVector());

			Rigidbody player = AddBall("Player", new Vector3(14f, 3f, 0f), new Vector3(0f, 0f, 0f));
			player.tag = Tags.TagPlayer;
			ObjectEventDispatcher events = player.gameObject.AddComponent<ObjectEventDispatcher>();
			List<string> told = new List<string>();
			events.Subscribe<EnterZipwireEvent>(e => told.Add("enter " + e.Zipwire.name));
			events.Subscribe<ExitZipwireEvent>(e => told.Add("exit " + e.Zipwire.name));
			player.velocity = new Vector3(10f, 0f, 0f);
			Seconds(0.5f);
			Assert.Equal(new[] { "enter Zipwire" }, told);
			Seconds(1f);
			Assert.Equal(new[] { "enter Zipwire", "exit Zipwire" }, told);
		}

		[Fact]
		public void LVL_17_SinkingPlatformSinksWhileStoodOnAndRises()
		{
			Add<RigidbodyMoverManager>("Rigidbody movers");
			GameObject platform = new GameObject("Sinking platform");
			platform.SetActive(false);
			Rigidbody body = platform.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			platform.AddComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 4f);
			platform.AddComponent<RigidbodyMover>();
			platform.AddComponent<OnDisableNotifier>();
			SinkingPlatform sinking = platform.AddComponent<SinkingPlatform>();
			sinking.SinkSpeed = 1f;
			sinking.RiseSpeed = 2f;
			sinking.DisplacementRTPC = new AK.Wwise.RTPC { Name = "Platform_Sink" };
			GameObject top = new GameObject("Top");
			top.transform.SetParent(platform.transform, false);
			BoxCollider standArea = top.AddComponent<BoxCollider>();
			standArea.center = new Vector3(0f, 1f, 0f);
			standArea.size = new Vector3(4f, 2f, 4f);
			standArea.isTrigger = true;
			top.AddComponent<PlatformController>();
			platform.SetActive(true);
			Frames(1);

			Rigidbody player = AddBall("Player", new Vector3(0f, 0.5f, 0f), Vector3.zero);
			player.tag = Tags.TagPlayer;
			Seconds(1f);
			Assert.InRange(platform.transform.position.y, -1.05f, -0.9f);
			Assert.InRange(sinking.DisplacementRTPC.GetValue(platform), 0.9f, 1.05f);

			player.position = new Vector3(10f, 0.5f, 0f);
			Seconds(0.3f);
			Assert.InRange(platform.transform.position.y, -0.5f, -0.3f);
			Seconds(0.5f);
			Assert.Equal(0f, platform.transform.position.y, 4);
			Assert.False(sinking.enabled);
		}

		[Fact]
		public void LVL_17_FloaterWithoutPointsFloatsOnItsOwnTransform()
		{
			Rigidbody crate = AddBall("Floating crate", new Vector3(0f, 2f, 0f), Vector3.zero);
			crate.gameObject.AddComponent<FloaterMultipoint>().bPoints = new Transform[0];
			Seconds(1f);
			Assert.InRange(crate.position.y, 1.9f, 2.8f);
		}

		[Fact]
		public void LVL_28_UpdraftBoostIsInterpolatedOverHeight()
		{
			GameObject updraft = new GameObject("Updraft");
			updraft.SetActive(false);
			updraft.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
			BoxCollider column = updraft.AddComponent<BoxCollider>();
			column.size = new Vector3(4f, 4f, 10f);
			column.isTrigger = true;
			UpdraftVolume volume = updraft.AddComponent<UpdraftVolume>();
			volume.UpdraftVolumeSettings = new UpdraftVolumeSettings { BoostStart = 30f, BoostEnd = 10f, Gravity = -12f };
			updraft.SetActive(true);

			Rigidbody body = AddMover("Player", new Vector3(0f, 2.5f, 0f));
			UpdraftVolumeMover mover = body.gameObject.AddComponent<UpdraftVolumeMover>();
			mover.UpdraftVolumeSettings = new UpdraftVolumeSettings();
			Frames(4);
			Assert.True(mover.IsUpdraftActive());
			Assert.True(volume.enabled);
			Assert.Equal(15f, mover.UpdraftVolumeSettings.BoostStart, 3);
			Assert.Equal(15f, mover.UpdraftVolumeSettings.BoostEnd, 3);
			Assert.Equal(-12f, mover.UpdraftVolumeSettings.Gravity);

			updraft.SetActive(false);
			Frames(1);
			Assert.False(mover.IsUpdraftActive());
			updraft.SetActive(true);
			Frames(2);
			Assert.True(mover.IsUpdraftActive());

			body.position = new Vector3(0f, -2.5f, 0f);
			Frames(4);
			Assert.Equal(25f, mover.UpdraftVolumeSettings.BoostStart, 3);
			body.gameObject.SetActive(false);
			Assert.False(mover.IsUpdraftActive());
			Assert.False(volume.enabled);
		}

		[Fact]
		public void LVL_36_BreakableBreaksOnAttack()
		{
			Add<GameObjectPooler>("Pooler");
			AttackDataManager attackData = Add<AttackDataManager>("AttackDataManager");
			attackData.DefaultAttackData.Damage = 1;
			GameObject brokenPrefab = new GameObject("Broken crate");
			brokenPrefab.SetActive(false);
			GameObject plank = new GameObject("Plank");
			plank.transform.SetParent(brokenPrefab.transform, false);
			plank.transform.localPosition = new Vector3(0.5f, 0f, 0f);
			plank.AddComponent<Rigidbody>().useGravity = false;

			GameObject crate = new GameObject("Crate");
			crate.SetActive(false);
			crate.transform.position = new Vector3(4f, 0f, 0f);
			ObjectEventDispatcher events = crate.AddComponent<ObjectEventDispatcher>();
			crate.AddComponent<Attackable>().Type = EAttackables.Enemy;
			crate.AddComponent<SphereCollider>();
			crate.AddComponent<AttackableCollider>();
			crate.AddComponent<Destroy>();
			GameObject solid = new GameObject("Solid");
			solid.transform.SetParent(crate.transform, false);
			GameObject reward = new GameObject("Reward");
			reward.transform.SetParent(crate.transform, false);
			BreakableObject breakable = crate.AddComponent<BreakableObject>();
			breakable.Solid = solid;
			breakable.BrokenPrefab = brokenPrefab;
			breakable.ObjectToEnable = reward;
			breakable.SoundEffect = "Play_Crate_Break";
			crate.SetActive(true);
			ObjectBrokenEvent broken = null;
			events.Subscribe<ObjectBrokenEvent>(e => broken = e);
			Attack attack = AttackAt("TailSpin", new Vector3(2f, 0f, 0f));
			Frames(1);
			Assert.True(solid.activeSelf);
			Assert.False(reward.activeSelf);

			attack.PerformAttack(crate.GetComponent<Collider>());
			Assert.NotNull(broken);
			Assert.False(solid.activeSelf);
			Assert.True(reward.activeSelf);
			Assert.Equal("Play_Crate_Break", AkSoundEngine.PostedEvents[AkSoundEngine.PostedEvents.Count - 1].eventName);
			Assert.Equal(new Vector3(4f, 0f, 0f), broken.BrokenInstance.transform.position);
			Rigidbody piece = broken.BrokenInstance.transform.GetChild(0).GetComponent<Rigidbody>();
			Frames(2);
			Assert.True(crate == null);
			Assert.True(piece.velocity.x > 0f);
		}

		[Fact]
		public void LVL_09_ProximityAreaEnablesContentUntilPlayerIsOutAndFar()
		{
			PlayerLogic player = TestPlayer.Build(new Vector3(50f, 0f, 0f));
			player.MyRigidbody.useGravity = false;
			ProximityTriggerArea area = TriggerBox<ProximityTriggerArea>("Proximity area", new Vector3(20f, 10f, 10f));
			GameObject content = new GameObject("Enemies");
			content.SetActive(false);
			ObjectEventDispatcher events = content.AddComponent<ObjectEventDispatcher>();
			content.AddComponent<ToggleEnableOnTriggerAreaEvent>();
			GameObject observerObject = new GameObject("Observer");
			observerObject.transform.SetParent(content.transform, false);
			TriggerAreaObserver observer = observerObject.AddComponent<TriggerAreaObserver>();
			observer.ObjEventDispatcher = events;
			observer.Trigger = area;
			content.SetActive(true);
			Frames(2);
			Assert.False(content.activeSelf);

			player.MyRigidbody.position = Vector3.zero;
			Frames(3);
			Assert.True(content.activeSelf);
			player.MyRigidbody.position = new Vector3(15f, 0f, 0f);
			Frames(3);
			Assert.True(content.activeSelf);
			player.MyRigidbody.position = new Vector3(30f, 0f, 0f);
			Frames(3);
			Assert.False(content.activeSelf);
		}

		[Fact]
		public void LVL_18_PlayerPassesUpThroughPlatformFromBelow()
		{
			PlayerLogic player = TestPlayer.Build(new Vector3(0f, -3f, 0f));
			player.MyRigidbody.useGravity = false;
			GameObject platform = new GameObject("Jump-through platform");
			platform.SetActive(false);
			platform.layer = 0;
			platform.AddComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 4f);
			platform.AddComponent<PlayerJumpThrough>();
			platform.SetActive(true);
			Frames(6);
			Assert.Equal(Layers.LayerDoesntCollideWithPlayer.ID, platform.layer);

			player.MyRigidbody.position = new Vector3(0f, 1f, 0f);
			Frames(3);
			Assert.Equal(0, platform.layer);
			EventDispatcher<PlayerGlobalPassThroughEnable>.Dispatch(new PlayerGlobalPassThroughEnable());
			Frames(3);
			Assert.Equal(Layers.LayerDoesntCollideWithPlayer.ID, platform.layer);
			EventDispatcher<PlayerGlobalPassThroughDisable>.Dispatch(new PlayerGlobalPassThroughDisable());
			Assert.Equal(0, platform.layer);
		}

		[Fact]
		public void LVL_13_LockSendsUnlockedEventOnce()
		{
			GameObject lockObject = new GameObject("Gate lock");
			lockObject.SetActive(false);
			lockObject.AddComponent<ObjectEventDispatcher>();
			Lock gateLock = lockObject.AddComponent<Lock>();
			FSMOwner onUnlock = lockObject.AddComponent<FSMOwner>();
			onUnlock.enableAction = GraphOwner.EnableAction.DoNothing;
			FSM fsm = new FSM();
			fsm.AddActionState("Opened").AddAction(new WaitForGemCollected { GemId = 1 });
			onUnlock.behaviour = fsm;
			gateLock.OnUnlockFSM = onUnlock;
			GameObject gate = new GameObject("Gate");
			gate.SetActive(false);
			ObjectEventDispatcher gateEvents = gate.AddComponent<ObjectEventDispatcher>();
			gate.AddComponent<UnlockListener>().Lock = gateLock;
			lockObject.SetActive(true);
			gate.SetActive(true);
			int unlocked = 0;
			gateEvents.Subscribe<UnlockedEvent>(e => unlocked++);
			Frames(1);
			Assert.True(gateLock.Locked);
			Assert.Null(onUnlock.currentRootStateName);

			gateLock.SetLocked(false);
			gateLock.SetLocked(false);
			Frames(1);
			Assert.Equal(1, unlocked);
			Assert.False(gateLock.Locked);
			Assert.Equal("Opened", onUnlock.currentRootStateName);
		}

		[Fact]
		public void LVL_21_WeightScaleSumsWeightsResting()
		{
			WeightScale weightScale = TriggerBox<WeightScale>("Scale", new Vector3(4f, 1f, 4f));
			Weight heavy = AddWeight("Heavy crate", 3f, new Vector3(-1f, 0f, 0f));
			Weight light = AddWeight("Light crate", 1.5f, new Vector3(1f, 0f, 0f));
			GameObject untagged = new GameObject("Untagged crate");
			untagged.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
			untagged.AddComponent<Rigidbody>().useGravity = false;
			untagged.AddComponent<Weight>().Value = 10f;
			Frames(2);
			Assert.Equal(4.5f, weightScale.CurrentWeight, 3);

			light.transform.position = new Vector3(20f, 0f, 0f);
			Frames(2);
			Assert.Equal(3f, weightScale.CurrentWeight, 3);
			heavy.gameObject.SetActive(false);
			Assert.Equal(0f, weightScale.CurrentWeight, 3);
		}

		[Fact]
		public void LVL_08_ResetHelpersOnExitWorldAndCheckpointRespawn()
		{
			GameObject crate = ResettableCrate(typeof(ResetToStartStateOnExitWorld));
			SpawnPoint first = Add<SpawnPoint>("Checkpoint 1");
			SpawnPoint second = Add<SpawnPoint>("Checkpoint 2");
			GameObject mark = new GameObject("Boss start");
			mark.transform.position = new Vector3(0f, 5f, 7f);
			GameObject boss = new GameObject("Boss");
			boss.SetActive(false);
			SetPositionOnResetToTargetCheckpoint mover = boss.AddComponent<SetPositionOnResetToTargetCheckpoint>();
			mover.TargetSpawnPoint = second;
			mover.TargetPosition = mark.transform;
			mover.Target = boss.transform;
			boss.SetActive(true);
			Frames(1);

			crate.transform.position = new Vector3(8f, -3f, 0f);
			EventDispatcher<SceneTransitionExitedHubWorld>.Dispatch(new SceneTransitionExitedHubWorld());
			Assert.Equal(new Vector3(2f, 1f, 0f), crate.transform.position);

			EventDispatcher<PostPlayerResetToCheckpointEvent>.Dispatch(new PostPlayerResetToCheckpointEvent { Checkpoint = first, IsResetTo = true });
			Assert.Equal(Vector3.zero, boss.transform.position);
			EventDispatcher<PostPlayerResetToCheckpointEvent>.Dispatch(new PostPlayerResetToCheckpointEvent { Checkpoint = second, IsResetTo = true });
			Assert.Equal(new Vector3(0f, 5f, 7f), boss.transform.position);
		}

		[Fact]
		public void LVL_26_PathBlockerFollowsThePlayerThenReturns()
		{
			Add<RigidbodyMoverManager>("Rigidbody movers");
			GameObject wall = new GameObject("Blocking wall");
			wall.transform.position = new Vector3(0f, 0f, 3f);
			wall.AddComponent<BoxCollider>();
			wall.AddComponent<Rigidbody>().useGravity = false;
			wall.AddComponent<OnDisableNotifier>();
			RigidbodyMover wallMover = wall.AddComponent<RigidbodyMover>();

			GameObject blockerObject = new GameObject("Path blocker");
			blockerObject.SetActive(false);
			Transform start = new GameObject("Point 0").transform;
			start.SetParent(blockerObject.transform, false);
			start.localPosition = new Vector3(-5f, 0f, 3f);
			Transform end = new GameObject("Point 1").transform;
			end.SetParent(blockerObject.transform, false);
			end.localPosition = new Vector3(5f, 0f, 3f);
			PointsPath path = blockerObject.AddComponent<PointsPath>();
			path.Points = new List<Transform> { start, end };
			path.PathLength = 10f;
			PathBlocker blocker = blockerObject.AddComponent<PathBlocker>();
			blocker.BlockingObject = wallMover;
			GameObject trigger = new GameObject("Activate trigger");
			trigger.transform.SetParent(blockerObject.transform, false);
			BoxCollider area = trigger.AddComponent<BoxCollider>();
			area.size = new Vector3(10f, 4f, 4f);
			area.isTrigger = true;
			blocker.ActivateTrigger = trigger.AddComponent<PathBlockerTriggerEventSender>();
			blockerObject.SetActive(true);

			GameObject player = new GameObject("Player");
			player.tag = Tags.TagPlayer;
			player.transform.position = new Vector3(3f, 0f, 20f);
			player.AddComponent<SphereCollider>().radius = 0.5f;
			player.AddComponent<Rigidbody>().useGravity = false;
			Frames(2);
			Assert.False(blocker.enabled);
			Assert.Equal(0f, wall.transform.position.x, 3);

			player.GetComponent<Rigidbody>().position = new Vector3(3f, 0f, 0f);
			Seconds(2f);
			Assert.True(blocker.enabled);
			Assert.InRange(wall.transform.position.x, 2.8f, 3.2f);
			Assert.Equal(3f, wall.transform.position.z, 3);

			player.GetComponent<Rigidbody>().position = new Vector3(3f, 0f, 20f);
			Seconds(4f);
			Assert.False(blocker.enabled);
			Assert.InRange(wall.transform.position.x, -0.1f, 0.1f);
		}

		[Fact]
		public void LVL_20_WaterGeyserCyclesDormantEruptRiseVanish()
		{
			GameObject geyser = new GameObject("Water platform");
			geyser.SetActive(false);
			geyser.AddComponent<ObjectEventDispatcher>();
			WaterPlatform platform = geyser.AddComponent<WaterPlatform>();
			platform.Animator = geyser.AddComponent<Animator>();
			platform.TopTweener = AddTweenedPart(geyser, "Top", new Vector3(0f, 1f, 0f));
			GameObject water = new GameObject("Water top");
			water.transform.SetParent(platform.TopTweener.transform, false);
			platform.TopObjectBob = water.AddComponent<ObjectBob>();
			platform.BaseTweener = AddTweenedPart(geyser, "Base", Vector3.zero);
			GameObject volume = new GameObject("Force volume");
			volume.transform.SetParent(geyser.transform, false);
			volume.AddComponent<BoxCollider>().isTrigger = true;
			platform.AddForceVolume = volume.AddComponent<AddForceVolume>();
			platform.AddForceVolume.Interpolator = new TweenCurve { TweenType = ETweens.Linear };
			platform.TopTweenCurve = new TweenCurve { TweenType = ETweens.Linear };
			platform.BaseTweenCurve = new TweenCurve { TweenType = ETweens.InQuad };
			platform.InitialWaitSeconds = 0.5f;
			platform.DormantSeconds = 1f;
			platform.EruptionSeconds = 0.5f;
			platform.TopMovingSeconds = 1f;
			platform.FullyOnSeconds = 1f;
			platform.BaseMovingSeconds = 1f;
			platform.Height = 4f;
			geyser.SetActive(true);
			Add<RigidbodyMoverManager>("Rigidbody movers");
			Transform top = platform.TopTweener.transform;

			Seconds(1.2f);
			Assert.False(volume.activeSelf);
			Assert.False(platform.TopTweener.enabled);
			Assert.Equal(1f, top.position.y, 3);
			Seconds(0.6f);
			Assert.True(platform.TopTweener.enabled);
			Assert.False(volume.activeSelf);
			Seconds(0.8f);
			Assert.True(volume.activeSelf);
			Assert.InRange(top.position.y, 1.5f, 4.5f);
			Seconds(1f);
			Assert.Equal(5f, top.position.y, 2);
			Assert.True(platform.TopObjectBob.enabled);
			Seconds(1f);
			Assert.InRange(platform.BaseTweener.transform.position.y, 0.8f, 1.8f);
			Seconds(1f);
			Assert.False(volume.activeSelf);
			Assert.False(platform.TopObjectBob.enabled);
			Assert.Equal(1f, top.position.y, 3);
			Assert.Equal(0f, platform.BaseTweener.transform.position.y, 3);
		}

		static SimpleTweenerFixedUpdate AddTweenedPart(GameObject parent, string name, Vector3 localPosition)
		{
			GameObject part = new GameObject(name);
			part.transform.SetParent(parent.transform, false);
			part.transform.localPosition = localPosition;
			part.AddComponent<Rigidbody>().isKinematic = true;
			part.AddComponent<OnDisableNotifier>();
			part.AddComponent<RigidbodyMover>();
			return part.AddComponent<SimpleTweenerFixedUpdate>();
		}

		[Fact]
		public void LVL_02_TouchingACheckpointSetsRespawnAndTrackerFindsByTag()
		{
			Add<LevelCheckpointTracker>("Level checkpoint tracker");
			LevelCheckpointTag early = ScriptableObject.CreateInstance<LevelCheckpointTag>();
			LevelCheckpointTag late = ScriptableObject.CreateInstance<LevelCheckpointTag>();
			LevelCheckpoint first = Add<LevelCheckpoint>("Checkpoint 1");
			first.Tags = new[] { early };
			GameObject checkpointObject = new GameObject("Checkpoint 2");
			checkpointObject.SetActive(false);
			checkpointObject.transform.position = new Vector3(10f, 0f, 0f);
			LevelCheckpoint second = checkpointObject.AddComponent<LevelCheckpoint>();
			second.Tags = new[] { late, early };
			second.SpawnPoint = new GameObject("Spawn").AddComponent<SpawnPoint>();
			second.SpawnPoint.transform.SetParent(checkpointObject.transform, false);
			FSMOwner raiseFlag = checkpointObject.AddComponent<FSMOwner>();
			raiseFlag.enableAction = GraphOwner.EnableAction.DoNothing;
			FSM flagGraph = new FSM();
			flagGraph.AddActionState("Raised").AddAction(new WaitForGemCollected { GemId = 1 });
			raiseFlag.behaviour = flagGraph;
			second.OnCheckpointTriggeredFSM = raiseFlag;
			GameObject trigger = new GameObject("Trigger");
			trigger.transform.SetParent(checkpointObject.transform, false);
			BoxCollider area = trigger.AddComponent<BoxCollider>();
			area.size = new Vector3(2f, 4f, 4f);
			area.isTrigger = true;
			trigger.AddComponent<LevelCheckpointTrigger>();
			checkpointObject.SetActive(true);

			PlayerLogic player = TestPlayer.Build(Vector3.zero);
			player.MyRigidbody.useGravity = false;
			SpawnPoint respawn = null;
			EventDispatcher<PlayerSetCheckpointEvent>.Subscribe(e => respawn = e.Checkpoint);
			Frames(2);
			Assert.Null(respawn);
			Assert.Null(raiseFlag.currentRootStateName);

			player.MyRigidbody.position = new Vector3(10f, 0f, 0f);
			Frames(2);
			Assert.Same(second.SpawnPoint, respawn);
			Assert.Equal("Raised", raiseFlag.currentRootStateName);

			FSMOwner finder = Add<FSMOwner>("Finder");
			Blackboard blackboard = finder.gameObject.AddComponent<Blackboard>();
			blackboard.AddVariable("Found", new List<LevelCheckpoint>());
			FSM findGraph = new FSM();
			findGraph.AddActionState("Find").AddAction(new GetAllCheckpointsWithTag { SaveAs = new BBParameter<List<LevelCheckpoint>> { name = "Found" }, Tags = new List<LevelCheckpointTag> { late } });
			finder.behaviour = findGraph;
			Frames(1);
			Assert.Equal(new[] { second }, blackboard.GetVariable<List<LevelCheckpoint>>("Found").value);
			Assert.Same(first, DestroyableMonoBehaviourSingleton<LevelCheckpointTracker>.instance.GetCheckpointWithTag(early));
		}

		[Fact]
		public void LVL_10_TriggerVolumesTrackThePlayerInside()
		{
			PlayerLogic player = TestPlayer.Build(new Vector3(20f, 0f, 0f));
			player.MyRigidbody.useGravity = false;
			ChildTriggerVolume volume = TriggerBox<ChildTriggerVolume>("Child trigger", new Vector3(4f, 4f, 4f));
			volume.gameObject.layer = Layers.LayerOnlyCollidesWithPlayer.ID;
			PlayerArea area = TriggerBox<PlayerArea>("Player area", new Vector3(4f, 4f, 4f));
			List<TriggerHitInfo> entered = new List<TriggerHitInfo>();
			List<TriggerHitInfo> exited = new List<TriggerHitInfo>();
			EventDispatcher<ChildTriggerEnteredEvent>.Subscribe(e => entered.Add(e.mInfo));
			EventDispatcher<ChildTriggerExitedEvent>.Subscribe(e => exited.Add(e.mInfo));
			Frames(2);
			Assert.False(volume.IsPlayerInside());
			Assert.False(area.isInside);

			player.MyRigidbody.position = Vector3.zero;
			Frames(2);
			Assert.True(volume.IsPlayerInside());
			Assert.True(area.isInside);
			Assert.Single(entered);
			Assert.Same(volume.GetComponent<BoxCollider>(), entered[0].trigger);
			Assert.Same(player.GetComponent<CapsuleCollider>(), entered[0].other);

			player.transform.position = new Vector3(20f, 0f, 0f);
			EventDispatcher<PlayerTeleportedEvent>.Dispatch(new PlayerTeleportedEvent());
			Assert.False(area.isInside);
			player.transform.position = Vector3.zero;
			EventDispatcher<SceneLoaderBeginLoadingEvent>.Dispatch(new SceneLoaderBeginLoadingEvent());
			Assert.True(area.isInside);

			player.gameObject.SetActive(false);
			Assert.False(volume.IsPlayerInside());
			Assert.Single(exited);
			volume.gameObject.SetActive(false);
			player.gameObject.SetActive(true);
			volume.gameObject.SetActive(true);
			Assert.True(volume.IsPlayerInside());

			PlayerArea upright = TriggerBox<PlayerArea>("Upright area", new Vector3(10f, 1f, 4f));
			upright.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			player.transform.position = new Vector3(0f, 2f, 0f);
			EventDispatcher<PlayerTeleportedEvent>.Dispatch(new PlayerTeleportedEvent());
			Assert.True(upright.isInside);
			player.transform.position = new Vector3(4f, 0f, 0f);
			EventDispatcher<PlayerTeleportedEvent>.Dispatch(new PlayerTeleportedEvent());
			Assert.False(upright.isInside);
		}

		[Fact]
		public void LVL_39_TaskUnpausesASpawner()
		{
			Add<GameObjectPooler>("Pooler");
			GameObject prefab = new GameObject("Bomb");
			prefab.SetActive(false);
			GameObject spawnerObject = new GameObject("Bomb spawner");
			spawnerObject.SetActive(false);
			ObjectEventDispatcher events = spawnerObject.AddComponent<ObjectEventDispatcher>();
			TimedObjectSpawner spawner = spawnerObject.AddComponent<TimedObjectSpawner>();
			spawner.ObjectPrefab = prefab;
			spawner.MaxToSpawn = 2;
			spawner.SpawnDelaySeconds = 1f;
			spawner.StartPaused = true;
			FSMOwner owner = spawnerObject.AddComponent<FSMOwner>();
			owner.enableAction = GraphOwner.EnableAction.DoNothing;
			FSM fsm = new FSM();
			fsm.AddActionState("Unpause").AddAction(new SetObjectSpawnerPaused { Paused = new BBParameter<bool> { value = false }, ResetTimer = new BBParameter<bool> { value = true } });
			owner.behaviour = fsm;
			spawnerObject.SetActive(true);
			int spawned = 0;
			events.Subscribe<ObjectSpawnedEvent>(e => spawned++);
			Seconds(1.5f);
			Assert.Equal(0, spawned);
			Assert.True(spawner.IsPaused);

			owner.StartBehaviour();
			Assert.False(spawner.IsPaused);
			Seconds(0.9f);
			Assert.Equal(0, spawned);
			Seconds(0.2f);
			Assert.Equal(1, spawned);
		}

		static Weight AddWeight(string name, float value, Vector3 position)
		{
			GameObject crate = new GameObject(name);
			crate.tag = Tags.TagWeight;
			crate.transform.position = position;
			crate.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
			crate.AddComponent<Rigidbody>().useGravity = false;
			Weight weight = crate.AddComponent<Weight>();
			weight.Value = value;
			return weight;
		}
	}
}
