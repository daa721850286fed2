/*
 * Routes scene changes between the loading splash scene, the main hub, the tutorial and 2D levels
 * through one entry point, LoadScene. LoadScene picks a transition routine from the requested
 * scene plus two remembered values: the active scene and the 2D scene kept loaded. Each routine
 * configures reused task objects, queues them in a fixed order and hands the list to the
 * SceneLoader singleton. Progress comes back as EventDispatcher events, and one-shot handlers
 * broadcast entered and exited notifications, freeze and restore time, and clear
 * mTransitionInProgress. While that flag is set, further LoadScene calls are dropped;
 * InterruptLoad clears it early. When startup completes, the first transition goes to the loading
 * splash scene.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SceneTransitionController : MonoBehaviourSingleton<SceneTransitionController>
{
	/// <summary>
	/// MainHubScene, LoadingSplashScene, TutorialScene and CommonScene are compared with the
	/// requested scene in LoadScene to choose a route, so each should hold a distinct value.
	/// </summary>
	public EScenes MainHubScene;

	public EScenes LoadingSplashScene;

	public EScenes TutorialScene;

	public EScenes CommonScene;

	/// <summary>
	/// Passed to both audio bank tasks in Awake and to the load task, and assigned to the load task
	/// again by ReturnToFrontend and LoadSplashScene.
	/// </summary>
	public AudioBankSetupData AudioBankSetupData;

	/// <summary>
	/// Scene last requested through LoadScene. It is set when a transition is scheduled, not when
	/// it finishes, or it is replaced by the level picked during a load.
	/// </summary>
	private EScenes mActiveScene;

	/// <summary>
	/// 2D level held loaded beside the hub, or EScenes.None when there is none. It is set to the
	/// new level or to None as soon as a routine queues its tasks.
	/// </summary>
	private EScenes mLoaded2DScene;

	private SceneLoaderLoadAudioBanksForScene mSceneLoaderLoadAudioBanksForScene;

	private SceneLoaderUnloadAudioBanksForScene mSceneLoaderUnloadAudioBanksForScene;

	/// <summary>
	/// Scene names recorded by UpdateLoadedScenesList and handed to the unload task as the set to
	/// remove on the next transition. The capacity of 10 only sizes the initial allocation.
	/// </summary>
	private List<string> mLoadedSceneNameList = new List<string>(10);

	/// <summary>
	/// Guard that makes LoadScene ignore requests until the current transition's finishing handler,
	/// or InterruptLoad, resets it.
	/// </summary>
	private bool mTransitionInProgress;

	/// <summary>
	/// Shared queue that every routine clears and refills before calling RunTasks, so only one task
	/// sequence is described at a time.
	/// </summary>
	private List<SceneLoader.SceneLoaderTask> mSceneLoaderTasks = new List<SceneLoader.SceneLoaderTask>(3);

	/// <summary>
	/// The task objects below are reused across transitions and keep their property values, so a
	/// routine must set every property its tasks depend on rather than rely on defaults.
	/// </summary>
	private SceneLoaderFadeOutTask mSceneLoaderFadeOutTask = new SceneLoaderFadeOutTask();

	private SceneLoaderFadeInTask mSceneLoaderFadeInTask = new SceneLoaderFadeInTask();

	private SceneLoaderLoadCommonSceneTask mSceneLoaderLoadCommonSceneTask = new SceneLoaderLoadCommonSceneTask();

	private SceneLoaderLoadAssetBundlesForScene mSceneLoaderLoadAssetBundlesForScene = new SceneLoaderLoadAssetBundlesForScene();

	private SceneLoaderUnloadAssetBundlesForScene mSceneLoaderUnloadAssetBundlesForScene = new SceneLoaderUnloadAssetBundlesForScene();

	/// <summary>
	/// Separate instances let ReturnToFrontend queue several bundle-unload tasks in one run, each
	/// with its own scene and configuration.
	/// </summary>
	private SceneLoaderUnloadAssetBundlesForScene mSceneLoaderUnloadAssetBundlesFor2DScene = new SceneLoaderUnloadAssetBundlesForScene();

	private SceneLoaderUnloadAssetBundlesForScene mSceneLoaderUnloadAssetBundlesForLoadingScreen = new SceneLoaderUnloadAssetBundlesForScene();

	private SceneLoaderUnloadAssetBundlesForScene mSceneLoaderUnloadAssetBundlesForCommonScene = new SceneLoaderUnloadAssetBundlesForScene();

	private SceneLoaderLoadTask mSceneLoaderLoadTask = new SceneLoaderLoadTask();

	private SceneLoaderOpenLoadScreenTask mSceneLoaderOpenLoadScreenTask = new SceneLoaderOpenLoadScreenTask();

	private SceneLoaderCloseLoadScreenTask mSceneLoaderCloseLoadScreenTask = new SceneLoaderCloseLoadScreenTask();

	private SceneLoaderUnloadTask mSceneLoaderUnloadTask = new SceneLoaderUnloadTask();

	private SceneLoaderSetActiveSceneTask mSceneLoaderSetActiveSceneTask = new SceneLoaderSetActiveSceneTask();

	private SceneLoaderSavegameSaveTask mSceneLoaderSavegameSaveTask = new SceneLoaderSavegameSaveTask();

	private SceneLoaderSavegameLoadTask mSceneLoaderSavegameLoadTask = new SceneLoaderSavegameLoadTask();

	/// <summary>
	/// Set once a route has asked the open-load-screen task to load the loading screen's bundles,
	/// so later routes pass LoadBundles false. ReturnToFrontend unloads those bundles and resets
	/// it.
	/// </summary>
	private bool mLoadedLoadingScreenBundles;

	/// <summary>
	/// Token returned by TimeMachine.FreezeTime, kept so the matching ResetTime call can release
	/// that freeze later.
	/// </summary>
	private TimeMachineStateID mTimeStateID;

	protected override void Awake()
	{
		base.Awake();
		// Built here because a field initializer cannot read the instance field
		// AudioBankSetupData; the serialized value is only available by Awake.
		mSceneLoaderLoadAudioBanksForScene = new SceneLoaderLoadAudioBanksForScene(AudioBankSetupData);
		mSceneLoaderUnloadAudioBanksForScene = new SceneLoaderUnloadAudioBanksForScene(AudioBankSetupData);
		mSceneLoaderLoadTask.AudioBankSetupData = AudioBankSetupData;
		// The first scene transition waits for startup to complete.
		EventDispatcher<StartupCompletedEvent>.Subscribe(OnStartupCompletedEvent);
	}

	protected override void OnDestroy()
	{
		// Also removes the subscription if the object is destroyed before StartupCompletedEvent
		// arrives.
		EventDispatcher<StartupCompletedEvent>.Unsubscribe(OnStartupCompletedEvent);
		base.OnDestroy();
	}

	private void OnStartupCompletedEvent(StartupCompletedEvent ev)
	{
		// One-shot: unsubscribing first means a repeated StartupCompletedEvent does not start
		// another splash transition.
		EventDispatcher<StartupCompletedEvent>.Unsubscribe(OnStartupCompletedEvent);
		LoadScene(LoadingSplashScene);
	}

	/// <summary>
	/// Rebuilds the list of scenes to unload next time: all names from MultiSceneLoader if it
	/// exists, then the name of mActiveScene. For example, with two multi-scene names the list ends
	/// with three entries.
	/// </summary>
	private void UpdateLoadedScenesList()
	{
		mLoadedSceneNameList.Clear();
		if (DestroyableMonoBehaviourSingleton<MultiSceneLoader>.exists)
		{
			mLoadedSceneNameList.AddRange(DestroyableMonoBehaviourSingleton<MultiSceneLoader>.instance.SceneNames);
		}
		// Without SceneStartParameters the level state falls back to LevelState.None, and
		// SceneConfiguration() turns the state into the configuration index used for the scene
		// name.
		LevelState levelState = (!MonoBehaviourSingleton<SceneStartParameters>.exists) ? LevelState.None : MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState;
		mLoadedSceneNameList.Add(MonoBehaviourSingleton<ScenesInfo>.instance.GetSceneName(mActiveScene, levelState.SceneConfiguration()));
	}

	/// <summary>
	/// Decision example: with mLoaded2DScene = A and the hub active, requesting A goes to
	/// ReturnToLoaded2DLevel. Requesting B goes to UnloadLoaded2DLevelAndLoadNew2DLevel, because
	/// the active scene is not the loaded 2D scene. If A were active, B would go to
	/// UnloadActive2DLevelAndLoadNew2DLevel.
	/// </summary>
	public void LoadScene(EScenes scene)
	{
		// A request made during a transition is dropped, not queued.
		if (!mTransitionInProgress)
		{
			mTransitionInProgress = true;
			if (scene == MainHubScene)
			{
				// No 2D level is held, so the hub is loaded as from the frontend.
				if (mLoaded2DScene == EScenes.None)
				{
					LoadHubFromFrontend();
				}
				else if (SceneManager.GetSceneByName(MonoBehaviourSingleton<ScenesInfo>.instance.GetSceneName(MainHubScene, 0)).isLoaded)
				{
					// The hub scene at configuration 0 is still loaded in SceneManager, so the 2D
					// level is unloaded and the hub is made active again instead of reloaded.
					ReturnToHubWithUnloading2DScene();
				}
				else
				{
					// The hub is not loaded, so it is loaded after the 2D level is unloaded.
					LoadHubWithUnloading2DScene();
				}
			}
			else if (scene == TutorialScene)
			{
				LoadTutorialLevel();
			}
			else if (scene == LoadingSplashScene)
			{
				// Leaving the hub, or a 2D level that is both loaded and active, needs the full
				// teardown in ReturnToFrontend. Any other case only loads the splash scene.
				if (mActiveScene == MainHubScene || (mActiveScene == mLoaded2DScene && mLoaded2DScene != EScenes.None))
				{
					ReturnToFrontend();
				}
				else
				{
					LoadSplashScene();
				}
			}
			else if (mLoaded2DScene == EScenes.None)
			{
				// No 2D level held yet, so it is loaded on top of what is open.
				Load2DLevel(scene);
			}
			else if (scene == mLoaded2DScene)
			{
				ReturnToLoaded2DLevel();
			}
			else if (mActiveScene == mLoaded2DScene)
			{
				UnloadActive2DLevelAndLoadNew2DLevel(scene);
			}
			else
			{
				UnloadLoaded2DLevelAndLoadNew2DLevel(scene);
			}
			// Recorded before any task runs; OnSceneLoaderLevelSelectedDuringLoad may overwrite it
			// while loading.
			mActiveScene = scene;
		}
	}

	/// <summary>
	/// Stops the SceneLoader's queued tasks. When a 2D level is recorded, it also removes the
	/// first-load 2D handlers and releases the time freeze through mTimeStateID. Clearing the flag
	/// lets the next LoadScene call through.
	/// </summary>
	public void InterruptLoad()
	{
		if (!mTransitionInProgress)
		{
			return;
		}
		MonoBehaviourSingleton<SceneLoader>.instance.TerminateTasks();
		if (mLoaded2DScene != EScenes.None)
		{
			EventDispatcher<SceneLoaderBeginLoadingEvent>.Unsubscribe(OnSceneLoaderBeginLoading2DLevelFirstTime);
			EventDispatcher<SceneLoaderUnloadLoadScreen>.Unsubscribe(OnSceneLoaderFinishedLoading2DLevelFirstTime);
			EventDispatcher<SceneLoaderLevelSelectedDuringLoad>.Unsubscribe(OnSceneLoaderLevelSelectedDuringLoad);
			DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
		}
		mTransitionInProgress = false;
	}

	/// <summary>
	/// Loads a 2D level additively with a load screen, saving the game first. mLoaded2DScene is set
	/// on return, before the tasks complete.
	/// </summary>
	private void Load2DLevel(EScenes scene)
	{
		EventDispatcher<SceneLoaderBeginLoadingEvent>.Subscribe(OnSceneLoaderBeginLoading2DLevelFirstTime);
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Subscribe(OnSceneLoaderFinishedLoading2DLevelFirstTime);
		EventDispatcher<SceneLoaderLevelSelectedDuringLoad>.Subscribe(OnSceneLoaderLevelSelectedDuringLoad);
		// Only the first route to open the load screen asks it to load the loading screen's
		// bundles.
		mSceneLoaderOpenLoadScreenTask.LoadBundles = !mLoadedLoadingScreenBundles;
		mLoadedLoadingScreenBundles = true;
		mSceneLoaderLoadTask.Scene = scene;
		// Configuration index comes from the current level state, or 0 when there is no
		// SceneStartParameters.
		mSceneLoaderLoadTask.ConfigurationIndex = ((!MonoBehaviourSingleton<SceneStartParameters>.exists) ? 0 : MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState.SceneConfiguration());
		mSceneLoaderLoadTask.LoadMode = LoadSceneMode.Additive;
		// For a FinalBoss challenge the load task also loads the level's bundles; otherwise it
		// loads the scene without them. Audio banks are loaded in both cases.
		if (MonoBehaviourSingleton<SceneStartParameters>.exists && MonoBehaviourSingleton<SceneStartParameters>.instance.WorldData.challengeType == WorldData.ChallengeType.FinalBoss)
		{
			mSceneLoaderLoadTask.LoadBundles = true;
		}
		else
		{
			mSceneLoaderLoadTask.LoadBundles = false;
		}
		mSceneLoaderLoadTask.LoadAudioBanks = true;
		// Order: fade out, save, open load screen, load, close load screen, fade in.
		mSceneLoaderTasks.Clear();
		mSceneLoaderTasks.Add(mSceneLoaderFadeOutTask);
		mSceneLoaderTasks.Add(mSceneLoaderSavegameSaveTask);
		mSceneLoaderTasks.Add(mSceneLoaderOpenLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderLoadTask);
		mSceneLoaderTasks.Add(mSceneLoaderCloseLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderFadeInTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
		mLoaded2DScene = scene;
	}

	/// <summary>
	/// When loading begins, hub-exit notifications go out and time is frozen until
	/// OnSceneLoaderFinishedLoading2DLevelFirstTime releases it.
	/// </summary>
	private void OnSceneLoaderBeginLoading2DLevelFirstTime(SceneLoaderBeginLoadingEvent ev)
	{
		EventDispatcher<SceneTransitionExitedHubWorld>.Dispatch();
		EventDispatcher<SceneTransitionExitedHubWorldHighPriority>.Dispatch();
		mTimeStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.FreezeTime(TimeStateFlag.None);
		EventDispatcher<SceneLoaderBeginLoadingEvent>.Unsubscribe(OnSceneLoaderBeginLoading2DLevelFirstTime);
	}

	/// <summary>
	/// Runs when the load screen closes: releases the freeze, announces entry into the 2D level,
	/// starts it and removes this route's remaining handlers.
	/// </summary>
	private void OnSceneLoaderFinishedLoading2DLevelFirstTime(SceneLoaderUnloadLoadScreen ev)
	{
		DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
		EventDispatcher<SceneTransitionEntered2DLevelHighPriority>.Dispatch();
		EventDispatcher<SceneTransitionEntered2DLevel>.Dispatch();
		EventDispatcher<StartLevelEvent>.Dispatch();
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Unsubscribe(OnSceneLoaderFinishedLoading2DLevelFirstTime);
		EventDispatcher<SceneLoaderLevelSelectedDuringLoad>.Unsubscribe(OnSceneLoaderLevelSelectedDuringLoad);
		// Captures the now-loaded scenes so a later route can unload them.
		UpdateLoadedScenesList();
		mTransitionInProgress = false;
	}

	/// <summary>
	/// Runs if another level is chosen during loading. It retargets the queued load task and the
	/// stored scene fields to ev.Scene so they agree with what is being loaded.
	/// </summary>
	private void OnSceneLoaderLevelSelectedDuringLoad(SceneLoaderLevelSelectedDuringLoad ev)
	{
		mSceneLoaderLoadTask.Scene = ev.Scene;
		mSceneLoaderLoadTask.ConfigurationIndex = ((!MonoBehaviourSingleton<SceneStartParameters>.exists) ? 0 : MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState.SceneConfiguration());
		mLoaded2DScene = ev.Scene;
		mActiveScene = ev.Scene;
	}

	/// <summary>
	/// Makes the hub active without unloading or loading anything and without a load screen: fade
	/// out, save, set active, fade in.
	/// </summary>
	private void ReturnToHubWithoutUnloading2DScene()
	{
		EventDispatcher<SceneLoaderBeginSetActiveSceneEvent>.Subscribe(OnSceneLoaderBeginSetHubActive);
		EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Subscribe(OnSceneLoaderFinishedSetHubActive);
		mSceneLoaderSetActiveSceneTask.Scene = MainHubScene;
		mSceneLoaderTasks.Clear();
		mSceneLoaderTasks.Add(mSceneLoaderFadeOutTask);
		mSceneLoaderTasks.Add(mSceneLoaderSavegameSaveTask);
		mSceneLoaderTasks.Add(mSceneLoaderSetActiveSceneTask);
		mSceneLoaderTasks.Add(mSceneLoaderFadeInTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
	}

	/// <summary>
	/// Announces leaving the 2D level as the switch to the hub begins, once.
	/// </summary>
	private void OnSceneLoaderBeginSetHubActive(SceneLoaderBeginSetActiveSceneEvent ev)
	{
		EventDispatcher<SceneTransitionExited2DLevel>.Dispatch();
		EventDispatcher<SceneTransitionExited2DLevelHighPriority>.Dispatch();
		EventDispatcher<SceneLoaderBeginSetActiveSceneEvent>.Unsubscribe(OnSceneLoaderBeginSetHubActive);
	}

	/// <summary>
	/// Unloads the recorded scene list, makes the already-loaded hub active and sets mLoaded2DScene
	/// to None.
	/// </summary>
	private void ReturnToHubWithUnloading2DScene()
	{
		EventDispatcher<SceneLoaderBeginUnloadingEvent>.Subscribe(OnSceneLoaderBeginUnloadingEvent);
		EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Subscribe(OnSceneLoaderFinishedSetHubActive);
		// Time stays frozen from scheduling until OnSceneLoaderFinishedSetHubActive resets it.
		mTimeStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.FreezeTime(TimeStateFlag.None);
		// The list was recorded when the 2D level finished loading.
		mSceneLoaderUnloadTask.Scenes = mLoadedSceneNameList;
		mSceneLoaderSetActiveSceneTask.Scene = MainHubScene;
		mSceneLoaderTasks.Clear();
		mSceneLoaderTasks.Add(mSceneLoaderFadeOutTask);
		mSceneLoaderTasks.Add(mSceneLoaderSavegameSaveTask);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadTask);
		// FinalBoss levels had bundles loaded by Load2DLevel's load task, so their bundles and
		// audio banks are unloaded here too, using the level's configuration index.
		if (MonoBehaviourSingleton<SceneStartParameters>.exists && MonoBehaviourSingleton<SceneStartParameters>.instance.WorldData.challengeType == WorldData.ChallengeType.FinalBoss)
		{
			mSceneLoaderUnloadAssetBundlesForScene.Scene = mLoaded2DScene;
			mSceneLoaderUnloadAssetBundlesForScene.ConfigurationIndex = ((!MonoBehaviourSingleton<SceneStartParameters>.exists) ? 0 : MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState.SceneConfiguration());
			mSceneLoaderUnloadAudioBanksForScene.Scene = mLoaded2DScene;
			mSceneLoaderTasks.Add(mSceneLoaderUnloadAssetBundlesForScene);
			mSceneLoaderTasks.Add(mSceneLoaderUnloadAudioBanksForScene);
		}
		mSceneLoaderTasks.Add(mSceneLoaderSetActiveSceneTask);
		mSceneLoaderTasks.Add(mSceneLoaderFadeInTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
		mLoaded2DScene = EScenes.None;
	}

	/// <summary>
	/// Announces leaving the 2D level when unloading starts; it is shared by both hub routes that
	/// unload the 2D level.
	/// </summary>
	private void OnSceneLoaderBeginUnloadingEvent(SceneLoaderBeginUnloadingEvent ev)
	{
		EventDispatcher<SceneTransitionExited2DLevel>.Dispatch();
		EventDispatcher<SceneTransitionExited2DLevelHighPriority>.Dispatch();
		EventDispatcher<SceneLoaderBeginUnloadingEvent>.Unsubscribe(OnSceneLoaderBeginUnloadingEvent);
	}

	/// <summary>
	/// Final step of the hub routes that set the hub active: entry notifications and level start,
	/// then time is released and the guard is cleared.
	/// </summary>
	private void OnSceneLoaderFinishedSetHubActive(SceneLoaderFinishedSetActiveSceneEvent ev)
	{
		EventDispatcher<SceneTransitionEnteredHubWorldHighPriority>.Dispatch();
		EventDispatcher<SceneTransitionEnteredHubWorld>.Dispatch();
		EventDispatcher<StartLevelEvent>.Dispatch();
		EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Unsubscribe(OnSceneLoaderFinishedSetHubActive);
		DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
		mTransitionInProgress = false;
	}

	/// <summary>
	/// Reactivates the 2D level already held in memory behind a load screen instead of reloading
	/// it.
	/// </summary>
	private void ReturnToLoaded2DLevel()
	{
		EventDispatcher<SceneLoaderBeginSetActiveSceneEvent>.Subscribe(OnSceneLoaderBeginSet2DLevelActive);
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Subscribe(OnSceneLoaderFinishedSet2DLevelActive);
		mSceneLoaderOpenLoadScreenTask.LoadBundles = !mLoadedLoadingScreenBundles;
		mLoadedLoadingScreenBundles = true;
		mSceneLoaderSetActiveSceneTask.Scene = mLoaded2DScene;
		mSceneLoaderTasks.Clear();
		mSceneLoaderTasks.Add(mSceneLoaderFadeOutTask);
		mSceneLoaderTasks.Add(mSceneLoaderSavegameSaveTask);
		mSceneLoaderTasks.Add(mSceneLoaderOpenLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderSetActiveSceneTask);
		mSceneLoaderTasks.Add(mSceneLoaderCloseLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderFadeInTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
	}

	/// <summary>
	/// Announces leaving the hub when the 2D level becomes active.
	/// </summary>
	private void OnSceneLoaderBeginSet2DLevelActive(SceneLoaderBeginSetActiveSceneEvent ev)
	{
		EventDispatcher<SceneTransitionExitedHubWorld>.Dispatch();
		EventDispatcher<SceneTransitionExitedHubWorldHighPriority>.Dispatch();
		EventDispatcher<SceneLoaderBeginSetActiveSceneEvent>.Unsubscribe(OnSceneLoaderBeginSet2DLevelActive);
	}

	/// <summary>
	/// Because the level is reused rather than reloaded, restart and reset events are sent before
	/// StartLevelEvent to put it back at its start.
	/// </summary>
	private void OnSceneLoaderFinishedSet2DLevelActive(SceneLoaderUnloadLoadScreen ev)
	{
		EventDispatcher<SceneTransitionEntered2DLevelHighPriority>.Dispatch();
		EventDispatcher<SceneTransitionEntered2DLevel>.Dispatch();
		EventDispatcher<GameRestartEvent>.Dispatch();
		EventDispatcher<LevelResetEvent>.Dispatch();
		EventDispatcher<StartLevelEvent>.Dispatch();
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Unsubscribe(OnSceneLoaderFinishedSet2DLevelActive);
		mTransitionInProgress = false;
	}

	/// <summary>
	/// The hub is active while a different 2D level is held, so the held scenes are unloaded and
	/// the new level loaded. Audio banks are swapped by dedicated tasks, so the load task has
	/// LoadBundles and LoadAudioBanks off.
	/// </summary>
	private void UnloadLoaded2DLevelAndLoadNew2DLevel(EScenes scene)
	{
		EventDispatcher<SceneLoaderBeginUnloadingEvent>.Subscribe(OnSceneLoaderBeginUnloadingEventSwitch2DLevel);
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Subscribe(OnSceneLoaderFinishedLoadingEventSwitch2DLevel);
		mSceneLoaderUnloadTask.Scenes = mLoadedSceneNameList;
		mSceneLoaderOpenLoadScreenTask.LoadBundles = !mLoadedLoadingScreenBundles;
		mLoadedLoadingScreenBundles = true;
		mSceneLoaderLoadAudioBanksForScene.Scene = scene;
		mSceneLoaderUnloadAudioBanksForScene.Scene = mLoaded2DScene;
		mSceneLoaderLoadTask.Scene = scene;
		mSceneLoaderLoadTask.LoadMode = LoadSceneMode.Additive;
		mSceneLoaderLoadTask.LoadBundles = false;
		mSceneLoaderLoadTask.LoadAudioBanks = false;
		mSceneLoaderTasks.Clear();
		mSceneLoaderTasks.Add(mSceneLoaderFadeOutTask);
		mSceneLoaderTasks.Add(mSceneLoaderSavegameSaveTask);
		mSceneLoaderTasks.Add(mSceneLoaderOpenLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadTask);
		// New banks are loaded before the old level's banks are unloaded, and both steps run
		// before the scene load.
		mSceneLoaderTasks.Add(mSceneLoaderLoadAudioBanksForScene);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadAudioBanksForScene);
		mSceneLoaderTasks.Add(mSceneLoaderLoadTask);
		mSceneLoaderTasks.Add(mSceneLoaderCloseLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderFadeInTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
		mLoaded2DScene = scene;
	}

	/// <summary>
	/// The player was in the hub here, so hub-exit notifications are sent and time is frozen until
	/// the finishing handler.
	/// </summary>
	private void OnSceneLoaderBeginUnloadingEventSwitch2DLevel(SceneLoaderBeginUnloadingEvent ev)
	{
		EventDispatcher<SceneTransitionExitedHubWorld>.Dispatch();
		EventDispatcher<SceneTransitionExitedHubWorldHighPriority>.Dispatch();
		mTimeStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.FreezeTime(TimeStateFlag.None);
		EventDispatcher<SceneLoaderBeginUnloadingEvent>.Unsubscribe(OnSceneLoaderBeginUnloadingEventSwitch2DLevel);
	}

	/// <summary>
	/// Shared finishing handler for both 2D-to-2D routes: it announces the new level, releases the
	/// freeze and records the new scene list.
	/// </summary>
	private void OnSceneLoaderFinishedLoadingEventSwitch2DLevel(SceneLoaderUnloadLoadScreen ev)
	{
		EventDispatcher<SceneTransitionEntered2DLevelHighPriority>.Dispatch();
		EventDispatcher<SceneTransitionEntered2DLevel>.Dispatch();
		EventDispatcher<StartLevelEvent>.Dispatch();
		DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Unsubscribe(OnSceneLoaderFinishedLoadingEventSwitch2DLevel);
		UpdateLoadedScenesList();
		mTransitionInProgress = false;
	}

	/// <summary>
	/// The held 2D level is the active one. Here mActiveScene equals mLoaded2DScene, so either
	/// identifies the banks to unload.
	/// </summary>
	private void UnloadActive2DLevelAndLoadNew2DLevel(EScenes scene)
	{
		EventDispatcher<SceneLoaderBeginUnloadingEvent>.Subscribe(OnSceneLoaderBeginUnloadingEventLoadTo2DFrom2D);
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Subscribe(OnSceneLoaderFinishedLoadingEventSwitch2DLevel);
		mSceneLoaderUnloadTask.Scenes = mLoadedSceneNameList;
		mSceneLoaderOpenLoadScreenTask.LoadBundles = !mLoadedLoadingScreenBundles;
		mLoadedLoadingScreenBundles = true;
		mSceneLoaderLoadAudioBanksForScene.Scene = scene;
		mSceneLoaderUnloadAudioBanksForScene.Scene = mActiveScene;
		mSceneLoaderLoadTask.Scene = scene;
		mSceneLoaderLoadTask.LoadMode = LoadSceneMode.Additive;
		mSceneLoaderLoadTask.LoadBundles = false;
		mSceneLoaderLoadTask.LoadAudioBanks = false;
		mSceneLoaderTasks.Clear();
		mSceneLoaderTasks.Add(mSceneLoaderFadeOutTask);
		mSceneLoaderTasks.Add(mSceneLoaderSavegameSaveTask);
		mSceneLoaderTasks.Add(mSceneLoaderOpenLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadTask);
		mSceneLoaderTasks.Add(mSceneLoaderLoadAudioBanksForScene);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadAudioBanksForScene);
		// For FinalBoss the bundle swap is done by separate tasks. The new level's configuration
		// comes from SceneStartParameters, while the old level's comes from WorldInfo.
		if (MonoBehaviourSingleton<SceneStartParameters>.exists && MonoBehaviourSingleton<SceneStartParameters>.instance.WorldData.challengeType == WorldData.ChallengeType.FinalBoss)
		{
			mSceneLoaderLoadAssetBundlesForScene.Scene = scene;
			mSceneLoaderLoadAssetBundlesForScene.ConfigurationIndex = ((!MonoBehaviourSingleton<SceneStartParameters>.exists) ? 0 : MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState.SceneConfiguration());
			mSceneLoaderUnloadAssetBundlesForScene.Scene = mLoaded2DScene;
			mSceneLoaderUnloadAssetBundlesForScene.ConfigurationIndex = ((!DestroyableMonoBehaviourSingleton<WorldInfo>.exists) ? 0 : DestroyableMonoBehaviourSingleton<WorldInfo>.instance.levelState.SceneConfiguration());
			mSceneLoaderTasks.Add(mSceneLoaderLoadAssetBundlesForScene);
			mSceneLoaderTasks.Add(mSceneLoaderUnloadAssetBundlesForScene);
		}
		mSceneLoaderTasks.Add(mSceneLoaderLoadTask);
		mSceneLoaderTasks.Add(mSceneLoaderCloseLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderFadeInTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
		mLoaded2DScene = scene;
	}

	/// <summary>
	/// Leaving a 2D level, so 2D-exit notifications are sent and time is frozen until
	/// OnSceneLoaderFinishedLoadingEventSwitch2DLevel.
	/// </summary>
	private void OnSceneLoaderBeginUnloadingEventLoadTo2DFrom2D(SceneLoaderBeginUnloadingEvent ev)
	{
		EventDispatcher<SceneTransitionExited2DLevel>.Dispatch();
		EventDispatcher<SceneTransitionExited2DLevelHighPriority>.Dispatch();
		mTimeStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.FreezeTime(TimeStateFlag.None);
		EventDispatcher<SceneLoaderBeginUnloadingEvent>.Unsubscribe(OnSceneLoaderBeginUnloadingEventLoadTo2DFrom2D);
	}

	/// <summary>
	/// Tears down the hub, loading screen, common scene and any held 2D level bundles, then loads
	/// the splash scene in Single mode, which closes all open scenes. No fade tasks are queued.
	/// </summary>
	private void ReturnToFrontend()
	{
		EventDispatcher<SceneLoaderBeginTasksEvent>.Subscribe(OnSceneLoaderBeginReturnToFrontendTasks);
		EventDispatcher<SceneLoaderFinishedTasksEvent>.Subscribe(OnSceneLoaderFinishedReturnToFrontendTasks);
		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Subscribe(OnSceneLoaderFinishedLoadingSplashScene);
		mSceneLoaderUnloadAssetBundlesForScene.Scene = MainHubScene;
		mSceneLoaderUnloadAssetBundlesForScene.ConfigurationIndex = 0;
		mSceneLoaderUnloadAssetBundlesForLoadingScreen.Scene = EScenes._LoadingScreen;
		mSceneLoaderUnloadAssetBundlesForLoadingScreen.ConfigurationIndex = 0;
		// The loading screen bundles are unloaded in this run, so the next load screen must load
		// them again.
		mLoadedLoadingScreenBundles = false;
		mSceneLoaderUnloadAssetBundlesForCommonScene.Scene = CommonScene;
		mSceneLoaderUnloadAssetBundlesForCommonScene.ConfigurationIndex = 0;
		mSceneLoaderLoadTask.Scene = LoadingSplashScene;
		mSceneLoaderLoadTask.LoadMode = LoadSceneMode.Single;
		mSceneLoaderLoadTask.LoadBundles = true;
		mSceneLoaderLoadTask.LoadAudioBanks = true;
		mSceneLoaderLoadTask.AudioBankSetupData = AudioBankSetupData;
		mSceneLoaderTasks.Clear();
		// A held 2D level's bundles are unloaded first, and the held level is forgotten at
		// scheduling time.
		if (mLoaded2DScene != EScenes.None)
		{
			mSceneLoaderUnloadAssetBundlesFor2DScene.Scene = mLoaded2DScene;
			mSceneLoaderUnloadAssetBundlesFor2DScene.ConfigurationIndex = ((!MonoBehaviourSingleton<SceneStartParameters>.exists) ? 0 : MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState.SceneConfiguration());
			mSceneLoaderTasks.Add(mSceneLoaderUnloadAssetBundlesFor2DScene);
			mLoaded2DScene = EScenes.None;
		}
		mSceneLoaderTasks.Add(mSceneLoaderUnloadAssetBundlesForScene);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadAssetBundlesForLoadingScreen);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadAssetBundlesForCommonScene);
		mSceneLoaderTasks.Add(mSceneLoaderLoadTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
	}

	/// <summary>
	/// The game stays paused from the start of the task run until
	/// OnSceneLoaderFinishedReturnToFrontendTasks.
	/// </summary>
	private void OnSceneLoaderBeginReturnToFrontendTasks(SceneLoaderBeginTasksEvent ev)
	{
		EventDispatcher<SceneLoaderBeginTasksEvent>.Unsubscribe(OnSceneLoaderBeginReturnToFrontendTasks);
		Singleton<PauseController>.instance.Pause(true);
	}

	private void OnSceneLoaderFinishedReturnToFrontendTasks(SceneLoaderFinishedTasksEvent ev)
	{
		EventDispatcher<SceneLoaderFinishedTasksEvent>.Unsubscribe(OnSceneLoaderFinishedReturnToFrontendTasks);
		Singleton<PauseController>.instance.Pause(false);
	}

	/// <summary>
	/// Shared by ReturnToFrontend and LoadSplashScene: finishing the splash load ends the
	/// transition and resets the pause-disabled counter.
	/// </summary>
	private void OnSceneLoaderFinishedLoadingSplashScene(SceneLoaderFinishedLoadingEvent ev)
	{
		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Unsubscribe(OnSceneLoaderFinishedLoadingSplashScene);
		mTransitionInProgress = false;
		PauseMenuControllerBase.ResetPauseDisabledCounter();
	}

	/// <summary>
	/// Loads only the splash scene, replacing everything, with its bundles and audio banks; used at
	/// startup and whenever no hub or active 2D level needs teardown.
	/// </summary>
	private void LoadSplashScene()
	{
		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Subscribe(OnSceneLoaderFinishedLoadingSplashScene);
		mSceneLoaderLoadTask.Scene = LoadingSplashScene;
		mSceneLoaderLoadTask.LoadMode = LoadSceneMode.Single;
		mSceneLoaderLoadTask.LoadBundles = true;
		mSceneLoaderLoadTask.LoadAudioBanks = true;
		mSceneLoaderLoadTask.AudioBankSetupData = AudioBankSetupData;
		mSceneLoaderTasks.Clear();
		mSceneLoaderTasks.Add(mSceneLoaderLoadTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
	}

	/// <summary>
	/// Moves from the splash scene to the tutorial. The common scene is loaded before the tutorial,
	/// and the tutorial is then held as mLoaded2DScene.
	/// </summary>
	private void LoadTutorialLevel()
	{
		EventDispatcher<SceneLoaderFinishedLoadingCommonScenesEvent>.Subscribe(OnSceneLoaderFinishedLoadingCommonScenesFor2DLevel);
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Subscribe(OnSceneLoaderFinishedLoadingTutorialLevel);
		EScenes scene = TutorialScene;
		// Set to the splash scene first so UpdateLoadedScenesList records the splash scene name
		// for unloading. LoadScene replaces it with TutorialScene afterwards.
		mActiveScene = LoadingSplashScene;
		mSceneLoaderOpenLoadScreenTask.LoadBundles = !mLoadedLoadingScreenBundles;
		mLoadedLoadingScreenBundles = true;
		UpdateLoadedScenesList();
		mSceneLoaderUnloadTask.Scenes = mLoadedSceneNameList;
		mSceneLoaderLoadAudioBanksForScene.Scene = scene;
		mSceneLoaderUnloadAudioBanksForScene.Scene = LoadingSplashScene;
		mSceneLoaderLoadAssetBundlesForScene.Scene = scene;
		mSceneLoaderLoadAssetBundlesForScene.ConfigurationIndex = 0;
		mSceneLoaderUnloadAssetBundlesForScene.Scene = LoadingSplashScene;
		mSceneLoaderUnloadAssetBundlesForScene.ConfigurationIndex = 0;
		mSceneLoaderLoadCommonSceneTask.Scene = CommonScene;
		mSceneLoaderLoadCommonSceneTask.LoadMode = LoadSceneMode.Additive;
		mSceneLoaderLoadCommonSceneTask.LoadBundles = true;
		mSceneLoaderLoadTask.Scene = scene;
		mSceneLoaderLoadTask.LoadMode = LoadSceneMode.Additive;
		mSceneLoaderLoadTask.LoadBundles = false;
		mSceneLoaderLoadTask.LoadAudioBanks = false;
		mSceneLoaderTasks.Clear();
		mSceneLoaderTasks.Add(mSceneLoaderFadeOutTask);
		mSceneLoaderTasks.Add(mSceneLoaderOpenLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadTask);
		mSceneLoaderTasks.Add(mSceneLoaderLoadAudioBanksForScene);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadAudioBanksForScene);
		mSceneLoaderTasks.Add(mSceneLoaderLoadAssetBundlesForScene);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadAssetBundlesForScene);
		// The common scene loads with its own bundles before the tutorial scene.
		mSceneLoaderTasks.Add(mSceneLoaderLoadCommonSceneTask);
		mSceneLoaderTasks.Add(mSceneLoaderLoadTask);
		mSceneLoaderTasks.Add(mSceneLoaderCloseLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderFadeInTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
		mLoaded2DScene = scene;
	}

	/// <summary>
	/// Fires when the common scenes finish loading; hub-exit notifications are sent then, before
	/// the tutorial itself loads.
	/// </summary>
	private void OnSceneLoaderFinishedLoadingCommonScenesFor2DLevel(SceneLoaderFinishedLoadingCommonScenesEvent eventParams)
	{
		EventDispatcher<SceneTransitionExitedHubWorld>.Dispatch();
		EventDispatcher<SceneTransitionExitedHubWorldHighPriority>.Dispatch();
		EventDispatcher<SceneLoaderFinishedLoadingCommonScenesEvent>.Unsubscribe(OnSceneLoaderFinishedLoadingCommonScenesFor2DLevel);
	}

	/// <summary>
	/// Final step of the tutorial route; it also records the loaded scenes for a later unload.
	/// </summary>
	private void OnSceneLoaderFinishedLoadingTutorialLevel(SceneLoaderUnloadLoadScreen ev)
	{
		EventDispatcher<SceneTransitionEntered2DLevelHighPriority>.Dispatch();
		EventDispatcher<SceneTransitionEntered2DLevel>.Dispatch();
		EventDispatcher<StartLevelEvent>.Dispatch();
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Unsubscribe(OnSceneLoaderFinishedLoadingTutorialLevel);
		UpdateLoadedScenesList();
		mTransitionInProgress = false;
	}

	/// <summary>
	/// Loads the hub from the splash scene. This route loads the savegame for the profile's slot
	/// instead of saving, and swaps the splash scene's audio banks and bundles for the hub's.
	/// </summary>
	private void LoadHubFromFrontend()
	{
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Subscribe(OnSceneLoaderFinishedLoadingHubLevel);
		mSceneLoaderSavegameLoadTask.Slot = SystemManager.instance.profile.saveSlot;
		mSceneLoaderOpenLoadScreenTask.LoadBundles = !mLoadedLoadingScreenBundles;
		mLoadedLoadingScreenBundles = true;
		// As in LoadTutorialLevel, this makes the recorded unload list name the splash scene.
		mActiveScene = LoadingSplashScene;
		UpdateLoadedScenesList();
		mSceneLoaderUnloadTask.Scenes = mLoadedSceneNameList;
		mSceneLoaderLoadAudioBanksForScene.Scene = MainHubScene;
		mSceneLoaderUnloadAudioBanksForScene.Scene = LoadingSplashScene;
		mSceneLoaderLoadAssetBundlesForScene.Scene = MainHubScene;
		mSceneLoaderLoadAssetBundlesForScene.ConfigurationIndex = 0;
		mSceneLoaderUnloadAssetBundlesForScene.Scene = LoadingSplashScene;
		mSceneLoaderUnloadAssetBundlesForScene.ConfigurationIndex = 0;
		mSceneLoaderLoadCommonSceneTask.Scene = CommonScene;
		mSceneLoaderLoadCommonSceneTask.LoadMode = LoadSceneMode.Additive;
		mSceneLoaderLoadCommonSceneTask.LoadBundles = true;
		mSceneLoaderLoadTask.Scene = MainHubScene;
		mSceneLoaderLoadTask.LoadMode = LoadSceneMode.Additive;
		mSceneLoaderLoadTask.LoadBundles = false;
		mSceneLoaderLoadTask.LoadAudioBanks = false;
		mSceneLoaderTasks.Clear();
		mSceneLoaderTasks.Add(mSceneLoaderFadeOutTask);
		mSceneLoaderTasks.Add(mSceneLoaderSavegameLoadTask);
		mSceneLoaderTasks.Add(mSceneLoaderOpenLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadTask);
		mSceneLoaderTasks.Add(mSceneLoaderLoadAudioBanksForScene);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadAudioBanksForScene);
		mSceneLoaderTasks.Add(mSceneLoaderLoadAssetBundlesForScene);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadAssetBundlesForScene);
		mSceneLoaderTasks.Add(mSceneLoaderLoadCommonSceneTask);
		mSceneLoaderTasks.Add(mSceneLoaderLoadTask);
		mSceneLoaderTasks.Add(mSceneLoaderCloseLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderFadeInTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
		mLoaded2DScene = EScenes.None;
	}

	/// <summary>
	/// Shared finish for every route that loads the hub: notifications, level start and clearing
	/// the guard. It does not call ResetTime.
	/// </summary>
	private void OnSceneLoaderFinishedLoadingHubLevel(SceneLoaderUnloadLoadScreen ev)
	{
		EventDispatcher<SceneTransitionEnteredHubWorldHighPriority>.Dispatch();
		EventDispatcher<SceneTransitionEnteredHubWorld>.Dispatch();
		EventDispatcher<StartLevelEvent>.Dispatch();
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Unsubscribe(OnSceneLoaderFinishedLoadingHubLevel);
		mTransitionInProgress = false;
	}

	/// <summary>
	/// Loads the hub additively while the 2D level's scenes stay loaded, using the load task's own
	/// bundle and audio loading.
	/// </summary>
	private void LoadHubWithoutUnloading2DScene()
	{
		EventDispatcher<SceneLoaderBeginLoadingEvent>.Subscribe(OnSceneLoaderBeginLoadingHubLevel);
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Subscribe(OnSceneLoaderFinishedLoadingHubLevel);
		mSceneLoaderOpenLoadScreenTask.LoadBundles = !mLoadedLoadingScreenBundles;
		mLoadedLoadingScreenBundles = true;
		mSceneLoaderLoadTask.Scene = MainHubScene;
		mSceneLoaderLoadTask.LoadMode = LoadSceneMode.Additive;
		mSceneLoaderLoadTask.LoadBundles = true;
		mSceneLoaderLoadTask.LoadAudioBanks = true;
		mSceneLoaderTasks.Clear();
		mSceneLoaderTasks.Add(mSceneLoaderFadeOutTask);
		mSceneLoaderTasks.Add(mSceneLoaderSavegameSaveTask);
		mSceneLoaderTasks.Add(mSceneLoaderOpenLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderLoadTask);
		mSceneLoaderTasks.Add(mSceneLoaderCloseLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderFadeInTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
		mLoaded2DScene = EScenes.None;
	}

	/// <summary>
	/// Announces leaving the 2D level once hub loading begins.
	/// </summary>
	private void OnSceneLoaderBeginLoadingHubLevel(SceneLoaderBeginLoadingEvent ev)
	{
		EventDispatcher<SceneTransitionExited2DLevel>.Dispatch();
		EventDispatcher<SceneTransitionExited2DLevelHighPriority>.Dispatch();
		EventDispatcher<SceneLoaderBeginLoadingEvent>.Unsubscribe(OnSceneLoaderBeginLoadingHubLevel);
	}

	/// <summary>
	/// Unloads the recorded scenes and the 2D level's audio banks and bundles, then loads the hub
	/// with its banks and bundles.
	/// </summary>
	private void LoadHubWithUnloading2DScene()
	{
		EventDispatcher<SceneLoaderBeginUnloadingEvent>.Subscribe(OnSceneLoaderBeginUnloadingEvent);
		EventDispatcher<SceneLoaderUnloadLoadScreen>.Subscribe(OnSceneLoaderFinishedLoadingHubLevel);
		mSceneLoaderUnloadTask.Scenes = mLoadedSceneNameList;
		mSceneLoaderOpenLoadScreenTask.LoadBundles = !mLoadedLoadingScreenBundles;
		mLoadedLoadingScreenBundles = true;
		mSceneLoaderLoadAudioBanksForScene.Scene = MainHubScene;
		mSceneLoaderUnloadAudioBanksForScene.Scene = mLoaded2DScene;
		mSceneLoaderLoadAssetBundlesForScene.Scene = MainHubScene;
		mSceneLoaderLoadAssetBundlesForScene.ConfigurationIndex = 0;
		mSceneLoaderUnloadAssetBundlesForScene.Scene = mLoaded2DScene;
		// The configuration index must match the one the level was loaded with, here taken from
		// the current level state.
		mSceneLoaderUnloadAssetBundlesForScene.ConfigurationIndex = ((!MonoBehaviourSingleton<SceneStartParameters>.exists) ? 0 : MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState.SceneConfiguration());
		mSceneLoaderLoadTask.Scene = MainHubScene;
		mSceneLoaderLoadTask.LoadMode = LoadSceneMode.Additive;
		mSceneLoaderLoadTask.LoadBundles = false;
		mSceneLoaderLoadTask.LoadAudioBanks = false;
		mSceneLoaderTasks.Clear();
		mSceneLoaderTasks.Add(mSceneLoaderFadeOutTask);
		mSceneLoaderTasks.Add(mSceneLoaderSavegameSaveTask);
		mSceneLoaderTasks.Add(mSceneLoaderOpenLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadTask);
		mSceneLoaderTasks.Add(mSceneLoaderLoadAudioBanksForScene);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadAudioBanksForScene);
		mSceneLoaderTasks.Add(mSceneLoaderLoadAssetBundlesForScene);
		mSceneLoaderTasks.Add(mSceneLoaderUnloadAssetBundlesForScene);
		mSceneLoaderTasks.Add(mSceneLoaderLoadTask);
		mSceneLoaderTasks.Add(mSceneLoaderCloseLoadScreenTask);
		mSceneLoaderTasks.Add(mSceneLoaderFadeInTask);
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(mSceneLoaderTasks);
		// Cleared at scheduling time; the hub now has no 2D level held beside it.
		mLoaded2DScene = EScenes.None;
	}
}
