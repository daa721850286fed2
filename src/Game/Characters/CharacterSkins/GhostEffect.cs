using UnityEngine;

[DisallowMultipleComponent]
public class GhostEffect : MonoBehaviour
{
	public bool IsAvailable = true;

	private bool mInitialIsAvailable;
	private MaterialSwapList[] mGhostSkins;

	private void Awake()
	{
		mInitialIsAvailable = IsAvailable;
	}

	public void SetGhostSkins(MaterialSwapList[] ghostSkins)
	{
		mGhostSkins = ghostSkins;
	}

	public void ResetIsAvailable()
	{
		IsAvailable = mInitialIsAvailable;
	}

	public void CreateGhost(Vector3 position, GameObject[] ghostPrefabs)
	{
		if (!IsAvailable || ghostPrefabs == null)
			return;

		for (int i = 0; i < ghostPrefabs.Length; i++)
		{
			GameObject ghost = Instantiate(ghostPrefabs[i], position, transform.rotation);
			if (mGhostSkins == null || i >= mGhostSkins.Length || !mGhostSkins[i])
				continue;

			MaterialSwapper swapper = ghost.GetComponentInChildren<MaterialSwapper>();
			if (swapper)
				swapper.ApplyMaterialSwap(mGhostSkins[i]);
		}
	}
}
