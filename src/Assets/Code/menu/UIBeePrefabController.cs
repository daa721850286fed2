/*
 * Keeps at most one pooled instance of the assigned BeeGuardData's prefab, parented under this
 * object. Assigning different data returns the current instance to the pool before fetching a new
 * one, and destroying the component returns it as well.
 */
using UnityEngine;

/// <summary>
/// Handles attaching BeeGuardData's BeeGuardPrefab to our UI object.
/// </summary>
public class UIBeePrefabController : MonoBehaviour
{
    private PoolableGameObject mPoolableGameObject;

    private BeeGuardData mBeeGuardData;

    public BeeGuardData BeeGuardData
    {
        set
        {
            // Assigning the same reference again does nothing, so the existing instance is kept
            // rather than re-pooled.
            if (value != mBeeGuardData)
            {
                ClearPrefab();
                mBeeGuardData = value;
                ShowPrefab();
            }
        }
    }

    private void ShowPrefab()
    {
        if (!mPoolableGameObject && mBeeGuardData && mBeeGuardData.BeeGuardPrefab)
        {
            // The new instance is placed using the prefab's own local position, rotation and
            // scale, applied relative to this transform.
            Transform transformToUse = mBeeGuardData.BeeGuardPrefab.transform;
            mPoolableGameObject = GameObjectPooler.instance.GetPooledGameObject(
                mBeeGuardData.BeeGuardPrefab,
                transformToUse.localPosition,
                transformToUse.localRotation,
                transformToUse.localScale,
                transform,
                true,
                true);
        }
    }

    private void ClearPrefab()
    {
        if (mPoolableGameObject)
        {
            mPoolableGameObject.ReturnToPool();
            mPoolableGameObject = null;
        }
    }

    private void OnDestroy()
    {
        ClearPrefab();
    }
}
