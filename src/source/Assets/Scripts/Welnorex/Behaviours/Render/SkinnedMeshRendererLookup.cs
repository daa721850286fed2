/*
 * Maps ID assets to skinned mesh renderers set up in the inspector. FindRenderer scans in order
 * and returns the first match, or null if none matches.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SkinnedMeshRendererLookup : MonoBehaviour
{
	[System.Serializable]
	public class RendererData
	{
		public SkinnedMeshRendererID ID;
		public SkinnedMeshRenderer Renderer;
	}

	public RendererData[] Renderers;

	public SkinnedMeshRenderer FindRenderer(SkinnedMeshRendererID id)
	{
		for (int i = 0; i < Renderers.Length; ++i)
		{
			if (Renderers[i].ID == id)
				return Renderers[i].Renderer;
		}
		return null;
	}
}
