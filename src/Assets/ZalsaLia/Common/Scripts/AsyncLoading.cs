/*
 * Keeps a reference count per load task and runs one coroutine that brings the loaded set in line
 * with those counts. Callers add demand with AddLoadTask or AddRequiredAssetBundle and release it
 * with AddUnloadTask or RemoveRequiredAssetBundle. Each of these calls marks the list dirty and
 * starts ProcessTasks if it is not running. ProcessTasks unloads tasks that have left the
 * dictionary, then loads missing ones one after another, restarting whenever a new request
 * arrives. Start sets up the asset bundle manager separately and reports readiness through
 * IsReadyToLoadAssetBundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using UnityEngine;

public class AsyncLoader : MonoBehaviourSingleton<AsyncLoader>
{
    public enum LoadType
    {
        AssetBundle,
        AudioBank
    }

    public interface LoadTask
    {
        IEnumerator Load();
        void Unload();
        LoadType GetLoadType();
    }

    /// <summary>
    /// A task stays in this dictionary only while its count is above zero. Two task objects share
    /// an entry only if the task type's Equals and GetHashCode say they match.
    /// </summary>
    private Dictionary<LoadTask, int> mRequiredLoads = new Dictionary<LoadTask, int>(100);
    private HashSet<LoadTask> mLoaded = new HashSet<LoadTask>();

    private bool mAssetBundleManagerInitialised = false;
    public bool IsReadyToLoadAssetBundles { get { return mAssetBundleManagerInitialised; } }
    
    private Coroutine mCoroutine;
    public bool IsLoading { get { return mCoroutine != null; } }

    private bool mTaskListDirty = false;

    public DevBool Log = false;

    IEnumerator Start()
    {
        AssetBundleManager.SetSourceAssetBundleDirectory(
            "/AssetBundles" + '/' + Utility.GetPlatformName() + '/');
        AssetBundleLoadManifestOperation init = AssetBundleManager.Initialize();
        if (init != null)
        {
            yield return init;

            mAssetBundleManagerInitialised = true;
        }
    }

    public void AddLoadTask(LoadTask loadTask)
    {
        if (!mRequiredLoads.ContainsKey(loadTask))
        {
            mRequiredLoads.Add(loadTask, 1);
        }
        else
        {
            mRequiredLoads[loadTask] = mRequiredLoads[loadTask] + 1;
        }

        if (mCoroutine == null)
        {
            mCoroutine = StartCoroutine(ProcessTasks());
        }
        mTaskListDirty = true;
    }

    /// <summary>
    /// Drops the entry when the count reaches zero so the next pass unloads the task. An unknown
    /// task leaves the counts alone but still triggers a pass.
    /// </summary>
    public void AddUnloadTask(LoadTask loadTask)
    {
        if (mRequiredLoads.ContainsKey(loadTask))
        {
            mRequiredLoads[loadTask] = mRequiredLoads[loadTask] - 1;
            if (mRequiredLoads[loadTask] == 0)
            {
                mRequiredLoads.Remove(loadTask);
            }
        }

        if (mCoroutine == null)
        {
            mCoroutine = StartCoroutine(ProcessTasks());
        }
        mTaskListDirty = true;
    }

    public void AddRequiredAssetBundle(string assetBundleName)
    {
        AsyncLoaderAssetBundleTask loadTask = new AsyncLoaderAssetBundleTask(assetBundleName);
        AddLoadTask(loadTask);

        foreach (var dependencyName in AssetBundleManager.GetAssetBundleDependencies(assetBundleName))
        {
            AsyncLoaderAssetBundleTask depLoadTask = new AsyncLoaderAssetBundleTask(dependencyName);
            AddLoadTask(depLoadTask);
        }
    }

    public void RemoveRequiredAssetBundle(string assetBundleName)
    {
        AsyncLoaderAssetBundleTask loadTask = new AsyncLoaderAssetBundleTask(assetBundleName);
        AddUnloadTask(loadTask);

        foreach (var dependencyName in AssetBundleManager.GetAssetBundleDependencies(assetBundleName))
        {
            AsyncLoaderAssetBundleTask depLoadTask = new AsyncLoaderAssetBundleTask(dependencyName);
            AddUnloadTask(depLoadTask);
        }
    }

    IEnumerator ProcessTasks()
    {
        // Waits one frame so that requests made in the same frame are handled together.
        yield return null;

        bool processTasks = true;
        while (processTasks)
        {
            processTasks = false;

            // Unload anything we don't need anymore.
            for (int i = mLoaded.Count - 1; i >= 0; i--)
            {
                LoadTask toUnload = mLoaded.ElementAt(i);

                if (!mRequiredLoads.ContainsKey(toUnload))
                {
                    mLoaded.Remove(toUnload);
                    toUnload.Unload();
                }
            }

            // Load anything that is required but isn't loaded.
            int loadTaskIndex = 0; 
            while (loadTaskIndex < mRequiredLoads.Count)
            {
                KeyValuePair<LoadTask, int> loadTaskKVP = mRequiredLoads.ElementAt(loadTaskIndex);

                if (!mLoaded.Contains(loadTaskKVP.Key))
                {
                    // The next task does not start until this load coroutine finishes.
                    yield return StartCoroutine(loadTaskKVP.Key.Load());
                    mLoaded.Add(loadTaskKVP.Key);
                }

                // A request made during a load may have reshaped the dictionary, so the pass
                // restarts from the unload step. The Add methods also set this flag, so the first
                // pass after a request restarts after its first entry. The rescan skips tasks that
                // are already loaded.
                if (mTaskListDirty)
                {
                    processTasks = true;
                    mTaskListDirty = false;
                    break;
                }

                loadTaskIndex++;
            }
        }

        mCoroutine = null;
    }
}
