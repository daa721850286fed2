/*
 * Holds a scene singleton list of players, indexed in the order they were registered.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : DestroyableMonoBehaviourSingleton<PlayerManager>
{

// BEGIN Register

	public void RegisterPlayer(PlayerLogic player)
	{
		mPlayers.Add(player);
	}

	public void UnregisterPlayer(PlayerLogic player)
	{
		mPlayers.Remove(player);
	}

	public PlayerLogic GetPlayer(int playerId = 0)
	{
		// Null only when the list is empty; otherwise playerId must lie within the registered
		// count, or the list indexer throws.
		if (mPlayers.Count > 0) {
			return mPlayers[playerId];
		} else {
			return null;
		}
	}

// END Register

	private List<PlayerLogic>	mPlayers = new List<PlayerLogic>();

// END PlayerManager
}
