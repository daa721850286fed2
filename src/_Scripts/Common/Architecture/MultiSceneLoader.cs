/*
 * Loads every name in SceneNames additively, one after another, but only when SceneLoader is
 * running tasks at Awake. Awake starts the first load and pauses physics. Update starts each next
 * load once the previous AsyncOperation is done. After the last one it reactivates GameObjects
 * registered through NotifyWaitingForLoad and resumes physics. OnDestroy unloads the same scenes
 * by name, announcing each one first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MultiSceneLoader : ReplaceableDestroyableMonoBehaviourSingleton<MultiSceneLoader>
{
	public List<Object> Scenes = new List<Object>();
	public List<Object> PreLoadedScenes = new List<Object>();
	public List<Object> DevScenes = new List<Object>();
	public List<Object> NavMeshScenes = new List<Object>();
	public List<Object> DynamicallyLoadedScenes = new List<Object>();
	[HideInInspector] public List<string> ScenePaths = new List<string>();
	[HideInInspector] public List<string> SceneNames = new List<string>();
	[HideInInspector] public List<string> PreLoadedScenePaths = new List<string>();
	[HideInInspector] public List<string> DevScenePaths = new List<string>();
	[HideInInspector] public List<string> NavMeshScenePaths = new List<string>();
	[HideInInspector] public List<string> DynamicallyLoadedScenePaths = new List<string>();

	private AsyncOperation mLoadSceneAsyncOperation;
	/// <summary>
	/// Index of the next SceneNames entry to load; Awake uses 0, so Update continues from 1.
	/// </summary>
	private int mNextSceneToLoadIndex;
	/// <summary>
	/// Remembers whether Awake started loading, so OnDestroy only unloads in that case.
	/// </summary>
	private bool mLoadScenes;
	private bool mHasFinishedLoading = true;
	private readonly List<GameObject> mWaitingForFullyLoaded = new List<GameObject>();

	public bool HasFinishedLoading
	{
		get { return mHasFinishedLoading; }
	}

	protected override void Awake()
	{
		base.Awake();

		mLoadScenes = MonoBehaviourSingleton<SceneLoader>.instance.IsRunningTasks;
		if(mLoadScenes)
		{
			// Physics stays off until Update sees the last scene finish.
			Physics.autoSimulation = false;
			// SceneNames needs at least one entry whenever tasks are running.
			mLoadSceneAsyncOperation = SceneManager.LoadSceneAsync(SceneNames[mNextSceneToLoadIndex++], LoadSceneMode.Additive);
			mHasFinishedLoading = false;
		}
		else
		{
			// indicate they can now want for activation
			mHasFinishedLoading = true;
		}
	}

	private void Update()
	{
		if(!mHasFinishedLoading && mLoadSceneAsyncOperation != null && mLoadSceneAsyncOperation.isDone)
		{
			// With three names, Awake loads 0 and the next two completions load 1 and then 2. When
			// 2 completes the index is 3, equal to Count, so loading finishes.
			if(mNextSceneToLoadIndex < SceneNames.Count)
			{
				mLoadSceneAsyncOperation = SceneManager.LoadSceneAsync(SceneNames[mNextSceneToLoadIndex], LoadSceneMode.Additive);
				++mNextSceneToLoadIndex;
			}
			else
			{
				mLoadSceneAsyncOperation = null;
				mHasFinishedLoading = true;

				// Notify any waiting objects that we've loaded everything required
				for(int i = 0; i < mWaitingForFullyLoaded.Count; i++)
				{
					// Objects destroyed while waiting compare equal to null in Unity and are
					// skipped.
					if(mWaitingForFullyLoaded[i] != null)
					{
						mWaitingForFullyLoaded[i].SetActive(true);
					}
				}

				mWaitingForFullyLoaded.Clear();

				Physics.autoSimulation = true;
			}
		}
	}

	public void NotifyWaitingForLoad(GameObject waiting)
	{
		if(mHasFinishedLoading)
		{
			waiting.gameObject.SetActive(true);
		}

		mWaitingForFullyLoaded.Add(waiting);
	}

	protected override void OnDestroy()
	{
		if(mLoadScenes)
		{
			SceneLoaderUnloadingSceneEvent unloadEvent = new SceneLoaderUnloadingSceneEvent();
			// we unload all our scenes
			for(int i = 0; i < SceneNames.Count; ++i)
			{
				Scene scene = SceneManager.GetSceneByName(SceneNames[i]);
				// Names that are not currently loaded give an invalid Scene and are skipped.
				if(scene.IsValid())
				{
					unloadEvent.Scene = scene;
					EventDispatcher<SceneLoaderUnloadingSceneEvent>.Dispatch(unloadEvent);
					SceneManager.UnloadSceneAsync(scene);
				}
			}
		}

		base.OnDestroy();
	}
}
