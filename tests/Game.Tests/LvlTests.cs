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
	}
}
