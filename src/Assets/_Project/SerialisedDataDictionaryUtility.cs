/*
 * Shared helpers for the ID-keyed dictionaries of saved data: they copy values in and out by ID
 * and convert the dictionary to and from parallel arrays for Unity serialisation.
 */
using System;
using System.Collections.Generic;

public class SerialisedDataDictionaryUtility
{
	/// <summary>
	/// Returns false and leaves target untouched when its ID is not stored.
	/// </summary>
	public static bool GetData<TValue>(Dictionary<string, TValue> dictionary, TValue targetData) where TValue : class, ISerialisedData<TValue>
	{
		bool result = false;

		TValue data;
		if(dictionary.TryGetValue(targetData.ID, out data))
		{
			data.CopyTo(targetData);
			result = true;
		}

		return result;
	}

	/// <summary>
	/// Adds an entry for a new ID and then copies into the stored object, so the caller's own
	/// object never goes into the dictionary.
	/// </summary>
	public static void SetData<TValue>(Dictionary<string, TValue> dictionary, TValue sourceData) where TValue : class, ISerialisedData<TValue>, new()
	{
		TValue data;
		if(dictionary.TryGetValue(sourceData.ID, out data) == false)
		{
			data = new TValue();
			dictionary[sourceData.ID] = data;
		}

		sourceData.CopyTo(data);
	}

	/// <summary>
	/// A repeated key keeps the later value; values must be at least as long as keys.
	/// </summary>
	public static void CreateDictionary<TValue>(string[] keys, TValue[] values, out Dictionary<string, TValue> dictionary) where TValue : class, ISerialisedData<TValue>, new()
	{
		int length = keys.Length;

		dictionary = new Dictionary<string, TValue>(length);

		for(int i = 0; i < length; i++)
		{
			dictionary[keys[i]] = values[i];
		}
	}

	/// <summary>
	/// Both arrays are reallocated when the key count has changed; Keys and Values enumerate in
	/// matching order, so each pair stays aligned.
	/// </summary>
	public static void UpdateSerialisableKeysAndValues<TValue>(Dictionary<string, TValue> dictionary, ref string[] keys, ref TValue[] values) where TValue : class, ISerialisedData<TValue>, new()
	{
		int count = dictionary.Count;

		if(keys == null || keys.Length != count)
		{
			keys = new string[count];
			values = new TValue[count];
		}

		if(count > 0)
		{
			dictionary.Keys.CopyTo(keys, 0);
			dictionary.Values.CopyTo(values, 0);
		}
	}
}
