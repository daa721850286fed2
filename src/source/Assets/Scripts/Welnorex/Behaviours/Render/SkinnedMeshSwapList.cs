/*
 * Asset listing which mesh to put on each ID-keyed skinned renderer, for use by
 * SkinnedMeshSwapper.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MeshSwapList", menuName = "Briveria/MeshSwapList")]
public class SkinnedMeshSwapList : ScriptableObject
{
	[System.Serializable]
	public class MeshSwap
	{
		public SkinnedMeshRendererID ID;
		public Mesh Mesh;
	}

	public MeshSwap[] SkinnedMeshSwaps;
}
