/*
 * Gives read-only quill and trowza token figures as properties, read on demand from PickupManager,
 * TonicManager and WorldInfo.
 */
using UnityEngine;

public class PickupStatsHelper : MonoBehaviour
{
	public int QuillsCollected
	{
		get { return PickupManager.instance.GetAmountCollected(PickupType.Quill); }
	}

	public int QuillsMaximum
	{
		// The maximum comes from the world data entry at the index returned by
		// levelState.FirstValidStateIndex().
		get
		{
			var worldInfo = WorldInfo.instance;
			var initialLevelIndex = worldInfo.levelState.FirstValidStateIndex();

			return worldInfo.worldData.levels[initialLevelIndex].quillMaximum;
		}
	}

	public int TrowzaTokensCollected
	{
		get { return PickupManager.instance.GetAmountCollected(PickupType.TrowzaCoin); }
	}

	public int TrowzaTokensMaximum
	{
		get
		{
			var worldInfo = WorldInfo.instance;
			var initialLevelIndex = worldInfo.levelState.FirstValidStateIndex();

			return worldInfo.worldData.levels[initialLevelIndex].trowzaTokenMaximum;
		}
	}

	public float QuillMultiplier
	{
		get { return TonicManager.instance.QuillMultiplier; }
	}

	public int QuillsCollectedMultiplied
	{
		// This uses the same ceiling rounding as the end-of-level quill award. Example: 7 quills
		// at 1.5 gives 11.
		get { return Mathf.CeilToInt(QuillMultiplier * QuillsCollected); }
	}
}
