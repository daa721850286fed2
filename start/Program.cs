// The host's part: the PC build's boot scene built from the game's own classes, run frame by frame on the engine stand-in.
using System;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		Engine.Reset();
		SceneManager.SetBuildScenes("Boot", EScenes._LoadingScreen.ToString(), EScenes._Bounce_Frontend_Splash.ToString());
		SceneData scenes = ScriptableObject.CreateInstance<SceneData>();
		scenes.LookupTable = Array.ConvertAll(new[] { EScenes._LoadingScreen, EScenes._Bounce_Frontend_Splash }, BundledScene);

		new GameObject("SystemManager").AddComponent<SteamSystemManager>();
		new GameObject("AsyncLoader").AddComponent<AsyncLoader>();
		new GameObject("ApplicationSettings").AddComponent<ApplicationSettings>();
		new GameObject("SceneLoader").AddComponent<SceneLoader>();
		new GameObject("ScenesInfo").AddComponent<ScenesInfo>().ScenesData = scenes;
		new GameObject("SavegameManager").AddComponent<SavegameManager>();
		GameObject transitions = new GameObject("SceneTransitionController");
		transitions.SetActive(false);
		SceneTransitionController controller = transitions.AddComponent<SceneTransitionController>();
		controller.LoadingSplashScene = EScenes._Bounce_Frontend_Splash;
		controller.AudioBankSetupData = ScriptableObject.CreateInstance<AudioBankSetupData>();
		controller.AudioBankSetupData.SceneBankDataList = new AudioBankSetupData.SceneBankData[0];
		transitions.SetActive(true);
		new GameObject("Startup").AddComponent<Startup>();

		int frame = 0;
		for (; frame < frames && !Engine.quitRequested; frame++)
			Engine.Tick();
		Console.WriteLine("frame " + frame + ", active scene " + SceneManager.GetActiveScene().name);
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
