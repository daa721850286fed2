/*
 * Lookup entries for scenes, kept as an array in a SceneData asset.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;

[Serializable]
public class SceneInfo
{
	public Object Scene;
	[HideInInspector]
	public int HashID;
	[HideInInspector]
	public string SceneName;
	/// <summary>
	/// ScenesInfo adds a _Config suffix only when this is above 1.
	/// </summary>
	public int Configurations = 1;

	public string AssetBundleName
	{
		get { return SceneName.ToLower(); }
	}
}

public class SceneData : ScriptableObject
{
    public SceneInfo[] LookupTable;
}
