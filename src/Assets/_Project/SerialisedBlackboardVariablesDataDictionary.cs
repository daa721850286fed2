/*
 * Keeps saved blackboard data keyed by ID in a Dictionary, which Unity cannot serialise, and
 * mirrors it into parallel key and value arrays. OnBeforeSerialize fills the arrays from the
 * dictionary, and OnAfterDeserialize rebuilds the dictionary from them. GetData and SetData copy
 * values in and out instead of sharing objects.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SerialisedBlackboardVariablesDataDictionary : ISerializationCallbackReceiver
{
	private Dictionary<string, SerialisedBlackboardVariablesData> mDictionary = new Dictionary<string, SerialisedBlackboardVariablesData>();

	[SerializeField]
	private string[] mKeys = new string[0];
	[SerializeField]
	private SerialisedBlackboardVariablesData[] mValues = new SerialisedBlackboardVariablesData[0];

	public bool GetData(SerialisedBlackboardVariablesData targetData)
	{
		return SerialisedDataDictionaryUtility.GetData(mDictionary, targetData);
	}
	public void SetData(SerialisedBlackboardVariablesData sourceData)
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
