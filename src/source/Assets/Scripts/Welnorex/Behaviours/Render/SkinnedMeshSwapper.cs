/*
 * Swaps meshes on the renderers listed by the lookup while remembering each original. Awake
 * snapshots every renderer's mesh. ApplyMeshSwap replaces a mesh only while it is still the
 * original, and RemoveMeshSwap restores only when the current mesh is the one given. As a result,
 * the first swap on a renderer wins until that same mesh is removed.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(SkinnedMeshRendererLookup))]
public class SkinnedMeshSwapper : MonoBehaviour
{
	private SkinnedMeshRendererLookup mSkinnedMeshRendererLookup;
	private MeshData[] mMeshDatas;

	class MeshData
	{
		public SkinnedMeshRendererID ID;
		public SkinnedMeshRenderer Renderer;
		public Mesh Original;
		/// <summary>
		/// Read live from the renderer, so it reflects changes made elsewhere.
		/// </summary>
		public Mesh Current { get { return this.Renderer.sharedMesh; } }

		public static implicit operator bool(MeshData value)
		{
			return value != null;
		}
	}

	void Awake()
	{
		mSkinnedMeshRendererLookup = this.GetComponentWithAssert<SkinnedMeshRendererLookup>();

		mMeshDatas = new MeshData[mSkinnedMeshRendererLookup.Renderers.Length];
		for (int i = 0; i < mSkinnedMeshRendererLookup.Renderers.Length; ++i)
		{
			SkinnedMeshRendererLookup.RendererData rd = mSkinnedMeshRendererLookup.Renderers[i];

			MeshData meshData = new MeshData();
			meshData.ID = rd.ID;
			meshData.Renderer = rd.Renderer;
			meshData.Original = rd.Renderer.sharedMesh;

			mMeshDatas[i] = meshData;
		}
	}

	public void ApplyMeshSwap(SkinnedMeshRendererID id, Mesh mesh)
	{
		MeshData meshData = FindMeshData(id);
		// Unknown IDs are ignored; the implicit bool conversion tests the lookup result for null.
		if (!meshData)
		{
			return;
		}

		// make sure we are not already modified
		if (meshData.Current != meshData.Original)
		{
			return;
		}

		meshData.Renderer.sharedMesh = mesh;
	}

	public void ApplyMeshSwap(SkinnedMeshSwapList skinnedMeshSwapList)
	{
		for (int i = 0; i < skinnedMeshSwapList.SkinnedMeshSwaps.Length; ++i)
		{
			SkinnedMeshSwapList.MeshSwap meshSwap = skinnedMeshSwapList.SkinnedMeshSwaps[i];
			ApplyMeshSwap(meshSwap.ID, meshSwap.Mesh);
		}
	}

	public void RemoveMeshSwap(SkinnedMeshRendererID id, Mesh mesh)
	{
		MeshData meshData = FindMeshData(id);
		if(!meshData)
		{
			return;
		}

		// make sure we were modified by an outsider
		if (meshData.Current != mesh)
		{
			return;
		}

		// For example, applying list A and then list B on one ID leaves A's mesh. Removing B then
		// does nothing, while removing A restores the original.
		meshData.Renderer.sharedMesh = meshData.Original;
	}

	public void RemoveMeshSwap(SkinnedMeshSwapList skinnedMeshSwapList)
	{
		for (int i = 0; i < skinnedMeshSwapList.SkinnedMeshSwaps.Length; ++i)
		{
			SkinnedMeshSwapList.MeshSwap meshSwap = skinnedMeshSwapList.SkinnedMeshSwaps[i];
			RemoveMeshSwap(meshSwap.ID, meshSwap.Mesh);
		}
	}

	MeshData FindMeshData(SkinnedMeshRendererID id)
	{
		for (int i = 0; i < mMeshDatas.Length; ++i)
		{
			if (mMeshDatas[i].ID == id)
				return mMeshDatas[i];
		}
		return null;
	}
}
