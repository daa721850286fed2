/*
 * Saves and restores one GameObject's local transform, parent, active flag and, when it has a
 * PoolableGameObject, whether it is pooled. Update takes the snapshot. Apply restores the parent
 * first, then the local values, the active flag and the pooled state.
 */
using UnityEngine;

public class GameObjectDataCacheRecord : ObjectDataCacheRecord
{
    // Private

    private Vector3 mPosition;
    private Quaternion mRotation;
    private Vector3 mScale;
    private bool mActiveSelf;
    private Transform mParent;
    private bool mIsPooled;
    private GameObject mGameObject;
    /// <summary>
    /// Null when the object has no PoolableGameObject. The pooled parts of Update and Apply are
    /// then skipped.
    /// </summary>
    private PoolableGameObject mPoolableGameObject;



    // Public

    public override void Init(GameObject gameObject)
    {
        mGameObject = gameObject;
        mPoolableGameObject = gameObject.GetComponent<PoolableGameObject>();
    }

    public override void Apply()
    {
        // The parent is restored before the local values, because assigning transform.parent keeps
        // the world pose and changes the local values.
        mGameObject.transform.parent = mParent;
        mGameObject.transform.localPosition = mPosition;
        mGameObject.transform.localRotation = mRotation;
        mGameObject.transform.localScale = mScale;
        // Restores activeSelf only. Whether the object shows in the hierarchy still depends on its
        // parents.
        mGameObject.SetActive(mActiveSelf);

        if (mPoolableGameObject)
        {
            if (mIsPooled)
            {
                // An object saved as pooled goes back to the pool. Otherwise only its pooled flag
                // is cleared.
                mPoolableGameObject.ReturnToPool();
            }
            else
            {
                mPoolableGameObject.IsCurrentlyPooled = false;
            }
        }
    }

    public override void Update()
    {
        mPosition = mGameObject.transform.localPosition;
        mRotation = mGameObject.transform.localRotation;
        mScale = mGameObject.transform.localScale;
        mActiveSelf = mGameObject.activeSelf;
        mParent = mGameObject.transform.parent;

        // Objects that cannot be pooled are always recorded as not pooled.
        mIsPooled = false;
        if (mPoolableGameObject)
        {
            mIsPooled = mPoolableGameObject.IsCurrentlyPooled;
        }
    }
}
