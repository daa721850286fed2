// The host's part: the PC build's boot scene built from the game's own classes, run frame by frame on the engine stand-in.
using System;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static readonly List<GameObject> sBootScene = new List<GameObject>();

	static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		Engine.Reset();
		ProjectSettings.Apply();
		SceneManager.SetBuildScenes("Boot", EScenes._LoadingScreen.ToString(), EScenes._Bounce_Frontend_Splash.ToString());
		SceneData scenes = ScriptableObject.CreateInstance<SceneData>();
		scenes.LookupTable = Array.ConvertAll(new[] { EScenes._LoadingScreen, EScenes._Bounce_Frontend_Splash }, BundledScene);

		Add<SteamSystemManager>("SystemManager");
		Add<AsyncLoader>("AsyncLoader");
		Add<ApplicationSettings>("ApplicationSettings");
		Add<SceneLoader>("SceneLoader");
		Add<ScenesInfo>("ScenesInfo").ScenesData = scenes;
		SavegameManager saves = Add<SavegameManager>("SavegameManager");
		saves.WorldSetup2DLevels = Worlds();
		saves.WorldSetupKillBaddies = Worlds();
		saves.WorldSetupEscapePuzzles = Worlds();
		saves.WorldSetupCollection = Worlds();
		saves.WorldSetupFinalBoss = Worlds();
		saves.BeeGuardDataListOverworld = ScriptableObject.CreateInstance<BeeGuardDataList>();
		for (int i = 0; i < BeeGuardData.MaxOverworldBees; i++)
			saves.BeeGuardDataListOverworld.beeGuards[i] = ScriptableObject.CreateInstance<BeeGuardData>();
		saves.TonicLookup = ScriptableObject.CreateInstance<TonicLookup>();
		saves.TonicLookup.Tonics = new Tonic[0];
		SceneTransitionController controller = Add<SceneTransitionController>("SceneTransitionController");
		controller.LoadingSplashScene = EScenes._Bounce_Frontend_Splash;
		controller.AudioBankSetupData = ScriptableObject.CreateInstance<AudioBankSetupData>();
		controller.AudioBankSetupData.SceneBankDataList = new AudioBankSetupData.SceneBankData[0];
		Add<Startup>("Startup");
		foreach (GameObject go in sBootScene)
			go.SetActive(true);

		int frame = 0;
		while (frame < frames)
		{
			Engine.Tick();
			frame++;
			if (Engine.quitRequested)
				break;
		}
		Console.WriteLine("frame " + frame + ", active scene " + SceneManager.GetActiveScene().name);
	}

	static T Add<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		sBootScene.Add(go);
		return go.AddComponent<T>();
	}

	static WorldSetup Worlds()
	{
		WorldSetup setup = ScriptableObject.CreateInstance<WorldSetup>();
		setup.worlds = new WorldData[0];
		return setup;
	}

	static SceneInfo BundledScene(EScenes scene)
	{
		string name = scene.ToString();
		AssetBundle bundle = new AssetBundle(name.ToLowerInvariant());
		bundle.AddScene(name);
		AssetBundleManager.RegisterBuiltBundle(name.ToLowerInvariant(), bundle);
		return new SceneInfo { HashID = name.GetHashCode(), SceneName = name };
	}
}
