/*
 * Base component holding a prefab reference and at most one instance made from it, both exposed
 * through IObjectSpawner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public abstract class PrefabHolder : MonoBehaviour, IObjectSpawner
{
    [SerializeField]
    private Transform mInstance;
    /// <summary>
    /// Subclasses set and clear the instance through this property; the backing field is
    /// serialized.
    /// </summary>
    public Transform InstantiatedObject
    {
        get { return mInstance; }
        set { mInstance = value; }
    }

    [HideInInspector]
    public GameObject PrefabReference;

    private void Awake()
    {
    }

    #region IObjectSpawner

    public GameObject GetPrefab()
    {
        return PrefabReference;
    }

    public void GetInstances(List<GameObject> results)
    {
        // The caller's list is cleared first, so it ends with no entries or exactly one.
        results.Clear();

        if (mInstance)
        {
            results.Add(mInstance.gameObject);
        }
    }

    #endregion
}
