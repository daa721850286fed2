/*
 * Loads the configured scene as soon as the shared scene loader is idle, running a load task and
 * then a fade-in task. Activation of the loaded scene is held back until the splash animation
 * fires its AnimationEnd event.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenController : MonoBehaviour
{
	public EScenes SceneToLoad;

	private bool mAllowSceneActivation = false;

	private System.Collections.Generic.List<SceneLoader.SceneLoaderTask> mSceneLoaderTasks = new System.Collections.Generic.List<SceneLoader.SceneLoaderTask>(2);
	private SceneLoaderLoadTask mSceneLoaderLoadTask = new SceneLoaderLoadTask();
	private SceneLoaderFadeInTask mSceneLoaderFadeInTask = new SceneLoaderFadeInTask();

	protected void Awake()
	{
		// reset directly incase this gets awaken once more
		var anim = GetComponent<Animator>();
		if (anim != null)
		{
			anim.enabled = true;
		}
	}

	IEnumerator Start()
	{
		// Waits a frame at a time so these tasks are not handed over while the loader is still
		// busy.
		while (MonoBehaviourSingleton<SceneLoader>.instance.IsRunningTasks)
		{
			yield return null;
		}

		this.mSceneLoaderLoadTask.Scene = this.SceneToLoad;
		this.mSceneLoaderLoadTask.LoadMode = UnityEngine.SceneManagement.LoadSceneMode.Single;
		this.mSceneLoaderLoadTask.LoadBundles = true;
		// This check returns false until AnimationEnd sets the flag, which keeps the loaded scene
		// from activating early.
		this.mSceneLoaderLoadTask.SceneActivationCheck = new System.Func<bool>(this.ShouldActivateScene);

		this.mSceneLoaderTasks.Add(this.mSceneLoaderLoadTask);
		this.mSceneLoaderTasks.Add(this.mSceneLoaderFadeInTask);

		StartLoad();
	}

	void BriveriaLogoAnimEnd()
	{
	}

	void StartLoad()
	{
		MonoBehaviourSingleton<SceneLoader>.instance.RunTasks(this.mSceneLoaderTasks);
	}

	bool ShouldActivateScene()
	{
		return this.mAllowSceneActivation;
	}

	// animation event
	public void AnimationEnd()
	{
		this.mAllowSceneActivation = true;
	}
}
