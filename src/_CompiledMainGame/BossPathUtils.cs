/// <summary>
/// Picks points and directions on a boss's movement path relative to a player taken from
/// PlayerManager. The nearest progress comes from GetNearestPathEndProgressTo, and the furthest is
/// its mirror, 1 minus that value; the public methods turn either progress into a point or a
/// direction.
/// </summary>
public static class BossPathUtils
{
   public static UnityEngine.Vector3 GetNearestPointToPlayer(global::MovementPath path, int playerIndex)
	{
		return path.GetPoint(GetNearestProgressToPlayer(path, playerIndex));
	}

	public static UnityEngine.Vector3 GetFurthestPointFromPlayer(global::MovementPath path, int playerIndex)
	{
		return path.GetPoint(GetFurthestProgressFromPlayer(path, playerIndex));
	}

	public static float GetDirectionNearestToPlayer(global::MovementPath path, int playerIndex)
	{
		return path.GetDirectionFromProgress(GetNearestProgressToPlayer(path, playerIndex));
	}

	public static float GetDirectionFurthestFromPlayer(global::MovementPath path, int playerIndex)
	{
		return path.GetDirectionFromProgress(GetFurthestProgressFromPlayer(path, playerIndex));
	}

	private static float GetNearestProgressToPlayer(global::MovementPath path, int playerIndex)
	{
		return path.GetNearestPathEndProgressTo (global::DestroyableMonoBehaviourSingleton<global::PlayerManager>.instance.GetPlayer (playerIndex).transform.position);
	}

	private static float GetFurthestProgressFromPlayer(global::MovementPath path, int playerIndex)
	{
		// A nearest progress of 0 gives a furthest of 1, and 0.2 would give 0.8.
		return 1 - path.GetNearestPathEndProgressTo(global::DestroyableMonoBehaviourSingleton<global::PlayerManager>.instance.GetPlayer(playerIndex).transform.position);
	}
}
