using UnityEngine;

/// <summary>
/// Wrapper around SpawnRewardFromBreakableObject so we can only spawn a trowza token if it hasn't been collected before
/// </summary>
public class TrowzaTokenSpawnFromBreakable : SpawnRewardFromBreakableObject
{
	/// <summary>
	/// Must sit on the same object as the token; Awake asserts this.
	/// </summary>
	private TrowzaTokenPickup mToken;

	private void Awake()
    {
		mToken = this.GetComponentWithAssert<TrowzaTokenPickup>();
	}

	/// <summary>
	/// Once the token has been collected, breaking the object spawns nothing.
	/// </summary>
	public override void SpawnFromBreakableObject(Vector3 hitPoint)
    {
		// Only spawn if this token hasn't been collected yet
		if (!mToken.HasBeenCollected)
		{
			base.SpawnFromBreakableObject(hitPoint);
		}
	}
}
