using System;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public partial class BootTests : TestScene
	{
		// Scenes the project's data names (the code names only the loading screen and the splash): values without a name in code.
		static readonly EScenes Hub = (EScenes)10;
		static readonly EScenes Level = (EScenes)11;

		// The build's scenes, each in its asset bundle, as ScenesInfo's SceneData lists them; AsyncLoader readies the bundles.
		static ScenesInfo AddScenes(params (EScenes scene, string name)[] scenes)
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

		static void RunUntil(Func<bool> done, int maxFrames = 600)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
				Engine.Tick();
			Assert.True(done());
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
	}
}
