/*
 * Runs a list of SceneLoaderTask coroutines strictly in order. Each task is started on this
 * MonoBehaviour and awaited before the next, and the run is bracketed by begin and finished
 * events. IsRunningTasks stays true for the whole run. TerminateTasks stops both the list
 * coroutine and the current task and resets the flags, without dispatching the finished event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviourSingleton<SceneLoader>
{
	private Coroutine mCoroutine;
	private Coroutine mTasksCoroutine;
	private bool mIsRunningTasks;
	private bool mIsLoadingScene;
	private bool mIsInteractable;

	public bool IsLoadingScene
	{
		get { return mIsLoadingScene; }
		set { mIsLoadingScene = value; }
	}

	public bool IsRunningTasks
	{
		get { return mIsRunningTasks; }
	}

	public bool IsInteractable
	{
		get { return mIsInteractable; }
		set { mIsInteractable = value; }
	}

	public void RunTasks(List<SceneLoaderTask> tasks)
	{
		mTasksCoroutine = StartCoroutine(RunTasksCoroutine(tasks));
	}

	public void TerminateTasks()
	{
		if(mIsRunningTasks)
		{
			if(mTasksCoroutine != null)
			{
				StopCoroutine(mTasksCoroutine);
				mTasksCoroutine = null;
			}
			if(mCoroutine != null)
			{
				StopCoroutine(mCoroutine);
				mCoroutine = null;
			}
			mIsLoadingScene = false;
			mIsInteractable = false;
			mIsRunningTasks = false;
		}
	}

	private IEnumerator RunTasksCoroutine(List<SceneLoaderTask> tasks)
	{
		mIsRunningTasks = true;
		mIsInteractable = false;
		EventDispatcher<SceneLoaderBeginTasksEvent>.Dispatch();

		for(int i = 0; i < tasks.Count; ++i)
		{
			// mCoroutine holds the running task so that TerminateTasks can stop it.
			mCoroutine = StartCoroutine(tasks[i].RunTask());
			yield return mCoroutine;
			mCoroutine = null;
		}
		EventDispatcher<SceneLoaderFinishedTasksEvent>.Dispatch();

		mIsInteractable = false;
		mIsRunningTasks = false;
	}

	public abstract class SceneLoaderTask
	{
		public abstract IEnumerator RunTask();
	}
}
