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
	}
}
