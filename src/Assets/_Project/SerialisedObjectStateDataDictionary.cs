/*
 * Keeps saved object state keyed by ID in a Dictionary and mirrors it into parallel key and value
 * arrays that Unity can serialise. OnBeforeSerialize rebuilds the arrays and OnAfterDeserialize
 * rebuilds the dictionary. GetData and SetData copy values instead of sharing objects.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SerialisedObjectStateDataDictionary : ISerializationCallbackReceiver
{
	private Dictionary<string, SerialisedObjectStateData> mDictionary = new Dictionary<string, SerialisedObjectStateData>();

	[SerializeField]
	private string[] mKeys = new string[0];
	[SerializeField]
	private SerialisedObjectStateData[] mValues = new SerialisedObjectStateData[0];

	public bool GetData(SerialisedObjectStateData targetData)
	{
		return SerialisedDataDictionaryUtility.GetData(mDictionary, targetData);
	}

	public void SetData(SerialisedObjectStateData sourceData)
	{
		SerialisedDataDictionaryUtility.SetData(mDictionary, sourceData);
	}

	public void OnAfterDeserialize()
	{
		SerialisedDataDictionaryUtility.CreateDictionary(mKeys, mValues, out mDictionary);
	}

	public void OnBeforeSerialize()
	{
		SerialisedDataDictionaryUtility.UpdateSerialisableKeysAndValues(mDictionary, ref mKeys, ref mValues);
	}
}
