/*
 * A ScriptableObject asset holding an array of swaps, each pairing a MaterialLookupID with the
 * replacement material that MaterialSwapper applies for it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MaterialSwapList", menuName = "Briveria/MaterialSwapList")]
public class MaterialSwapList : ScriptableObject {
	[System.Serializable]
	public class MaterialSwap {
		public MaterialLookupID MaterialID = null;
		public Material NewMaterial = null;

		public MaterialSwap(MaterialLookupID materialID, Material newMaterial) {
			MaterialID = materialID;
			NewMaterial = newMaterial;
		}
	}

	public MaterialSwap[] MaterialSwaps = null;
}
