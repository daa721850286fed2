/*
 * Saves and restores chosen bool, int and float variables of a NodeCanvas Blackboard by name. On
 * Init the component passes its ID, the blackboard and the name lists into the data object, which
 * right away pulls any stored values from SavegameManager onto the blackboard. Update reads the
 * variables back into value arrays that run parallel to the names and stores a copy in the
 * savegame under the same ID.
 */
using System;
using NodeCanvas.Framework;
using UnityEngine;

[DisallowMultipleComponent]
public class SerialisedBlackboardVariables : SerialisedDataComponentBase<SerialisedBlackboardVariablesData>
{
	/// <summary>
	/// Names that have no variable of that type on the blackboard are skipped both when applying
	/// and when updating.
	/// </summary>
	[HideInInspector]
	[SerializeField] private string[] mBoolNames = new string[0];

	[HideInInspector]
	[SerializeField] private string[] mIntNames = new string[0];

	[HideInInspector]
	[SerializeField] private string[] mFloatNames = new string[0];

	public override void Init()
	{
		base.Init();

		Blackboard blackboard = this.GetComponentWithAssert<Blackboard>();

		Data.Init(ID, blackboard, mBoolNames, mIntNames, mFloatNames);
	}
}

[Serializable]
public class SerialisedBlackboardVariablesData : ISerialisedData<SerialisedBlackboardVariablesData>
{
	[SerializeField] private string[] mBoolNames;
	[SerializeField] private bool[] mBoolValues;
	[SerializeField] private string[] mIntNames;
	[SerializeField] private int[] mIntValues;
	[SerializeField] private string[] mFloatNames;
	[SerializeField] private float[] mFloatValues;

	private string mID;
	private Blackboard mBlackboard;

	public string ID
	{
		get { return mID; }
	}

	/// <summary>
	/// Each value array is sized to its name list, so index i of a pair refers to the same
	/// variable; Apply then overwrites both only if the savegame holds this ID.
	/// </summary>
	public void Init(string id, Blackboard blackboard, string[] boolNames, string[] intNames, string[] floatNames)
	{
		mID = string.Copy(id);

		mBlackboard = blackboard;

		this.CopyArray(boolNames, ref mBoolNames);
		mBoolValues = new bool[boolNames.Length];

		this.CopyArray(intNames, ref mIntNames);
		mIntValues = new int[intNames.Length];

		this.CopyArray(floatNames, ref mFloatNames);
		mFloatValues = new float[floatNames.Length];

		Apply();
	}

	public string NewID()
	{
		return Guid.NewGuid().ToString();
	}

	public void Apply()
	{
		// On a hit, GetData copies the stored names and values into this object, replacing arrays
		// whose length differs.
		bool hasData = MonoBehaviourSingleton<SavegameManager>.instance.GetSerialisedBlackboardData(this);
		if(hasData == true)
		{
			ApplyValues(mBoolNames, mBoolValues);
			ApplyValues(mIntNames, mIntValues);
			ApplyValues(mFloatNames, mFloatValues);
		}
	}

	private void ApplyValues<T>(string[] names, T[] values)
	{
		for(int i = 0; i < names.Length; i++)
		{
			Variable<T> variable = mBlackboard.GetVariable<T>(names[i]);
			if(variable != null)
			{
				variable.value = values[i];
			}
		}
	}

	public void Update()
	{
		UpdateValues(mBoolNames, mBoolValues);
		UpdateValues(mIntNames, mIntValues);
		UpdateValues(mFloatNames, mFloatValues);

		// SetData stores a copy, so blackboard changes after this call stay out of the savegame
		// until the next Update.
		MonoBehaviourSingleton<SavegameManager>.instance.SetSerialisedBlackboardData(this);
	}

	private void UpdateValues<T>(string[] names, T[] values)
	{
		for(int i = 0; i < names.Length; i++)
		{
			Variable<T> variable = mBlackboard.GetVariable<T>(names[i]);
			if(variable != null)
			{
				values[i] = variable.value;
			}
		}
	}

	public void CopyTo(SerialisedBlackboardVariablesData target)
	{
		this.CopyArray(mBoolNames, ref target.mBoolNames);
		this.CopyArray(mBoolValues, ref target.mBoolValues);

		this.CopyArray(mIntNames, ref target.mIntNames);
		this.CopyArray(mIntValues, ref target.mIntValues);

		this.CopyArray(mFloatNames, ref target.mFloatNames);
		this.CopyArray(mFloatValues, ref target.mFloatValues);
	}

	/// <summary>
	/// Reuses target when it already has the same length, otherwise allocates a new array.
	/// </summary>
	private void CopyArray<T>(T[] source, ref T[] target)
	{
		int length = source.Length;
		if(target == null || target.Length != length)
		{
			target = new T[length];
		}
		CopyArrayElements(source, target, length);
	}
	private void CopyArrayElements(string[] source, string[] target, int length)
	{
		for(int i = 0; i < length; i++)
		{
			target[i] = string.Copy(source[i]);
		}
	}
	private void CopyArrayElements<T>(T[] source, T[] target, int length)
	{
		Array.Copy(source, target, length);
	}
}
