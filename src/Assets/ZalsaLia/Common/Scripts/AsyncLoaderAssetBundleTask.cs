using System.Collections;
using AssetBundles;
using UnityEngine;

public class AsyncLoaderAssetBundleTask : AsyncLoader.LoadTask
{
    private readonly string mAssetBundleName;

    public AsyncLoaderAssetBundleTask(string assetBundleName)
    {
        mAssetBundleName = assetBundleName;
    }

    public IEnumerator Load()
    {
        AssetBundleManager.LoadAssetBundle(mAssetBundleName);
        while (!AssetBundleManager.IsAssetBundleLoaded(mAssetBundleName))
        {
            string error;
            AssetBundleManager.GetLoadedAssetBundle(mAssetBundleName, out error);
            if (error != null)
            {
                Debug.LogError(error);
                yield break;
            }
            yield return null;
        }
    }

    public void Unload()
    {
        AssetBundleManager.UnloadAssetBundle(mAssetBundleName);
    }

    public AsyncLoader.LoadType GetLoadType()
    {
        return AsyncLoader.LoadType.AssetBundle;
    }

    public override bool Equals(object obj)
    {
        AsyncLoaderAssetBundleTask other = obj as AsyncLoaderAssetBundleTask;
        return other != null && other.mAssetBundleName == mAssetBundleName;
    }

    public override int GetHashCode()
    {
        return mAssetBundleName.GetHashCode();
    }
}
