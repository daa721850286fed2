using System.Collections.Generic;
using AssetBundles;
using NodeCanvas.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public partial class BootTests : TestScene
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

		static SceneTransitionController AddSceneTransitionController()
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

		// The loading screen scene's objects: its controller with the spinning icon and the tip box.
		static void AddLoadingScreen()
		{
			GameObject holder = new GameObject("LoadingScreen");
			holder.SetActive(false);
			LoadingScreenController screen = holder.AddComponent<LoadingScreenController>();
			screen.LoadingIcon = new GameObject("LoadingIcon");
			LoadingScreenTipController tips = new GameObject("Tips").AddComponent<LoadingScreenTipController>();
			tips.TipText = new GameObject("TipText").AddComponent<UITextController>();
			SetInspectorField(screen, "m_tipController", tips);
			holder.SetActive(true);
		}

		[Fact]
		public void BOOT_07_LevelLoaderLoadsALevelWithItsBundleAndReturnsToTheHub()
		{
			AddScenes((EScenes._LoadingScreen, "_LoadingScreen"), (Hub, "Hub"), (Level, "Level_01"));
			SavegameManager saves = AddSaveServices();
			saves.NewGame(0);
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
	}
}
