/*
 * Base component holding one data object and its saved ID; subclasses pass both into the data in
 * Init, and the manager calls UpdateData and ApplyData to save or restore it.
 */
using UnityEngine;

[DisallowMultipleComponent]
public abstract class SerialisedDataComponentBase<T> : MonoBehaviour where T : class, ISerialisedData<T>, new()
{
	[HideInInspector]
	[SerializeField] private string mID = string.Empty;

	private bool mHasInitialised;

	private T mData = new T();
	protected T Data
	{
		get { return mData; }
	}

	protected string ID
	{
		get { return mID; }
	}
	
	public virtual void Init()
	{
		mHasInitialised = true;
	}

	public void UpdateData()
	{
		mData.Update();
	}

	public void ApplyData()
	{
		mData.Apply();
	}
}
