using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LayTests : TestScene
	{
		static FSMOwner Bell(string name, Vector3 position)
		{
			GameObject go = new GameObject(name);
			go.transform.position = position;
			go.AddComponent<ObjectEventDispatcher>();
			SphereCollider zone = go.AddComponent<SphereCollider>();
			zone.radius = 1f;
			zone.isTrigger = true;
			go.AddComponent<LayleeBell>();
			FSMOwner owner = go.AddComponent<FSMOwner>();
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState waiting = fsm.AddActionState("Waiting");
			waiting.repeatStateActions = true;
			ActionState rung = fsm.AddActionState("Rung");
			rung.repeatStateActions = true;
			waiting.AddTransition(rung, new LayleeBell.CheckLayleeBellTriggeredEvent { EventDispatcher = EventDispatcherType.Object });
			owner.behaviour = fsm;
			return owner;
		}

		[Fact]
		public void LAY_05_BellRingsWhenTheCollectTriggerTouchesIt()
		{
			Add<LayleeBellTracker>("Bell tracker");
			FSMOwner near = Bell("Bell near", new Vector3(4f, 0f, 0f));
			FSMOwner far = Bell("Bell far", new Vector3(40f, 0f, 0f));
			FSMOwner hidden = Bell("Bell hidden", new Vector3(-40f, 0f, 0f));
			GameObject collect = new GameObject("Laylee collect trigger");
			Rigidbody body = collect.AddComponent<Rigidbody>();
			body.isKinematic = true;
			collect.AddComponent<SphereCollider>().isTrigger = true;
			collect.AddComponent<PickupCollectTrigger>();
			Frames(2);
			hidden.gameObject.SetActive(false);

			body.position = new Vector3(4f, 0.5f, 0f);
			Frames(3);
			Assert.Equal("Rung", near.currentRootStateName);
			Assert.NotEqual("Rung", far.currentRootStateName);

			Blackboard blackboard = new GameObject("Bell puzzle").AddComponent<Blackboard>();
			GetAllActiveLayleeBells task = new GetAllActiveLayleeBells { SaveAs = new BBParameter<List<LayleeBell>>(new List<LayleeBell>()) };
			ActionState list = new ActionState("List");
			list.AddAction(task);
			FSMOwner puzzle = blackboard.gameObject.AddComponent<FSMOwner>();
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			fsm.AddState(list);
			puzzle.behaviour = fsm;
			Frames(2);
			Assert.Equal(new[] { near.GetComponent<LayleeBell>(), far.GetComponent<LayleeBell>() }, task.SaveAs.value);
		}

		static TransformsBeeSwarm Swarm(string name, Vector3 position, GameObject beePrefab, int initialBees)
		{
			GameObject anchor = new GameObject(name + " anchor");
			anchor.transform.position = position;
			GameObject go = new GameObject(name);
			go.SetActive(false);
			go.AddComponent<TransformTargetTracker>().Target = anchor.transform;
			TransformsBeeSwarm swarm = go.AddComponent<TransformsBeeSwarm>();
			swarm.BeePrefab = beePrefab;
			swarm.InitialBees = initialBees;
			swarm.Hooks = new List<Transform>();
			for (int i = 0; i < 2; i++)
			{
				GameObject hook = new GameObject(name + " hook " + i);
				hook.transform.SetParent(go.transform, false);
				hook.transform.localPosition = new Vector3(i, 1f, 0f);
				swarm.Hooks.Add(hook.transform);
			}
			go.SetActive(true);
			return swarm;
		}

		[Fact]
		public void LAY_06_BeesFlyFromOneSwarmToTheOtherAndJoinIt()
		{
			Add<GameObjectPooler>("Pooler");
			GameObject beePrefab = new GameObject("Bee");
			beePrefab.SetActive(false);
			beePrefab.AddComponent<TrailRenderer>();
			beePrefab.AddComponent<PoolableGameObject>();
			beePrefab.AddComponent<PathFollowerAgent>();
			beePrefab.AddComponent<ObjectEventDispatcher>();
			beePrefab.AddComponent<Bee>();
			Frames(1);
			TransformsBeeSwarm hive = Swarm("Hive", new Vector3(-10f, 0f, 0f), beePrefab, 2);
			TransformsBeeSwarm guard = Swarm("Guard", new Vector3(10f, 0f, 0f), beePrefab, 0);
			Frames(1);
			Assert.Equal(2, hive.BeeCount);
			Assert.Equal(0, guard.BeeCount);

			BeeSwarm.TransferBees(hive, guard, 2, new TweenParams { Mode = TweenMode.Once, Ease = ETweens.OutQuad, Duration = 0.5f });
			Assert.Equal(0, hive.BeeCount);
			Seconds(0.25f);
			Assert.Equal(0, guard.BeeCount);
			Seconds(0.5f);
			Assert.Equal(2, guard.BeeCount);
			foreach (Transform hook in guard.Hooks)
			{
				Bee bee = hook.GetComponentInChildren<Bee>();
				Assert.NotNull(bee);
				Assert.Equal(hook.position, bee.transform.position);
			}
		}

		[Fact]
		public void LAY_07_RescuedBeesAreExtraHitsInA2DLevel()
		{
			SavegameManager saves = TestSaves.Services(TestSaves.World(1));
			WorldSetup worlds = saves.WorldSetup2DLevels;
			saves.NewGame(0);
			for (int i = 0; i < 3; i++)
				saves.SetOverworldBeeGuardRescued(saves.BeeGuardDataListOverworld.beeGuards[i]);
			MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState = LevelState.State1;
			GameObject level = new GameObject("WorldInfo");
			level.SetActive(false);
			WorldInfo info = level.AddComponent<WorldInfo>();
			info.worldID.worldSetup = worlds;
			info.UseBeeGuards = true;
			info.showWorldSplash = false;
			level.SetActive(true);

			PlayerLogic player = TestPlayer.Build(Vector3.zero);
			PlayerBeeGuardArmour armour = player.gameObject.AddComponent<PlayerBeeGuardArmour>();
			Frames(2);
			int depleted = 0;
			player.GetComponent<ObjectEventDispatcher>().Subscribe<PlayerBeeGuardArmourDepletedEvent>(e => depleted++);
			Assert.Equal(3, armour.CurrentArmour);

			Assert.Equal(0, armour.SubtractFromArmour(1));
			Assert.Equal(2, armour.CurrentArmour);
			Assert.True(armour.IsProtecting);
			Assert.Equal(1, armour.SubtractFromArmour(3));
			Assert.Equal(0, armour.CurrentArmour);
			Assert.False(armour.IsProtecting);
			Assert.Equal(1, depleted);
			Assert.Equal(1, armour.SubtractFromArmour(1));
		}
	}
}
