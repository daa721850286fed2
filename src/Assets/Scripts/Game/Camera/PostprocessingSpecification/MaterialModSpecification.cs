/*
 * Asset listing, per asset label, which material properties to scale and by how much.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Specification", menuName = "MaterialMod/Specification")]
public class MaterialModSpecification : ScriptableObject
{
	[Serializable]
	public struct PropertyMod
	{
		public MaterialModProperty Property;

		/// <summary>
		/// Multiplied in on apply and divided out on remove; the 0.01 floor keeps removal from
		/// dividing by zero.
		/// </summary>
		[MinValue(0.01f)]
		public float Scalar;
	}

	[Serializable]
	public struct MaterialMod
	{
		public string AssetLabel;

		public MaterialModSpecification.PropertyMod[] PropertyMods;
	}

	public MaterialModMaterialLookupInfo MaterialLookupInfo;

	public MaterialModSpecification.MaterialMod[] MaterialMods;
}
