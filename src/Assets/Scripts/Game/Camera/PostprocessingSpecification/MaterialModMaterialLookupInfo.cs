/*
 * Asset that groups material property definitions under asset labels; MaterialPropertyModifier
 * acts on a specification only when it references this same asset.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "MaterialLookupInfo", menuName = "MaterialMod/MaterialLookupInfo")]
public class MaterialModMaterialLookupInfo : ScriptableObject
{
	[Serializable]
	public struct MaterialMatch
	{
		public string AssetLabel;

		public MaterialModProperty[] Properties;
	}

	public MaterialModMaterialLookupInfo.MaterialMatch[] MaterialMatches;
}
