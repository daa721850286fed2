/*
 * Captures and restores a GameObject's local position, rotation and scale (when enabled), its
 * pooled flag and its active-self flag. Init stores the target and right away applies any saved
 * entry for the ID. Update records the current state and stores a copy in the savegame under that
 * ID.
 */
using System;
using UnityEngine;

[Serializable]
public class SerialisedObjectStateData : ISerialisedData<SerialisedObjectStateData>
{
	[SerializeField] private Vector3 mPosition = Vector3.zero;
	[SerializeField] private Quaternion mRotation = Quaternion.identity;
	[SerializeField] private Vector3 mScale = Vector3.one;
	[SerializeField] private bool mIsCurrentlyPooled = false;
	[SerializeField] private bool mActiveSelf = false;

	private string mID;
	private GameObject mGameObject;
	private PoolableGameObject mPoolableGameObject;
	private bool mIncludeTransform;

	public string ID
	{
		get { return mID; }
	}

	public void Init(string id, GameObject go, bool includeTransform)
	{
		mID = string.Copy(id);

		mGameObject = go;
		mPoolableGameObject = mGameObject.GetComponent<PoolableGameObject>();
		mIncludeTransform = includeTransform;

		Apply();
	}

	public string NewID()
	{
		return Guid.NewGuid().ToString();
	}

	public void Apply()
	{
		bool hasData = MonoBehaviourSingleton<SavegameManager>.instance.GetSerialisedObjectData(this);
		// Without a saved entry for this ID, the object keeps its state from the scene.
		if(hasData == true)
		{
			if(mIncludeTransform)
			{
				Transform transform = mGameObject.transform;
				transform.localPosition = mPosition;
				transform.localRotation = mRotation;
				transform.localScale = mScale;
			}

			// With no PoolableGameObject, the saved pooled flag is ignored on apply and is stored
			// as false on update.
			if(mPoolableGameObject)
			{
				mPoolableGameObject.IsCurrentlyPooled = mIsCurrentlyPooled;
			}

			// The active state is restored even when the transform is excluded.
			mGameObject.SetActive(mActiveSelf);
		}
	}

	public void Update()
	{
		if(mIncludeTransform)
		{
			Transform transform = mGameObject.transform;
			mPosition = transform.localPosition;
			mRotation = transform.localRotation;
			mScale = transform.localScale;
		}

		mIsCurrentlyPooled = mPoolableGameObject && mPoolableGameObject.IsCurrentlyPooled;
		mActiveSelf = mGameObject.activeSelf;

		MonoBehaviourSingleton<SavegameManager>.instance.SetSerialisedObjectData(this);
	}

	/// <summary>
	/// Copies only the saved state; the ID and object references stay with each instance.
	/// </summary>
	public void CopyTo(SerialisedObjectStateData target)
	{
		target.mPosition = mPosition;
		target.mRotation = mRotation;
		target.mScale = mScale;
		target.mIsCurrentlyPooled = mIsCurrentlyPooled;
		target.mActiveSelf = mActiveSelf;
	}
}
