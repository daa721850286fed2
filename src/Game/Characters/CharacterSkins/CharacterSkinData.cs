/*
 * Asset describing one character skin: optional material and skinned-mesh swap lists, prefabs to
 * spawn at model hooks, and material swaps for the ghost effect.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterSkin", menuName = "Briveria/CharacterSkinData")]
public class CharacterSkinData : ScriptableObject
{
	[Serializable]
	public class AdditionalGameObject
	{
		public ModelHookID ModelHookID;
		public GameObject Prefab;
	}

	#region Public members

	public MaterialSwapList MaterialSwapList;

	public SkinnedMeshSwapList SkinnedMeshSwapList;

	public AdditionalGameObject[] AdditionalGameObjects;

	public MaterialSwapList[] GhostEffectMaterialSwaps;

	#endregion
}
