/*
 * Serializable wrapper for a Rewired action ID with implicit conversions to and from int; for
 * example, 7 becomes a struct whose ID is 7.
 */
using UnityEngine;
using System;
using Rewired;

[Serializable]
public struct RewiredActionID
{
	/// <summary>
	/// Shown in the inspector as a picker over RewiredConsts.Action.
	/// </summary>
	[ActionIdProperty(typeof(RewiredConsts.Action))]
	public int ID;

	public static implicit operator int(RewiredActionID rewiredActionID)
	{
		return rewiredActionID.ID;
	}

	public static implicit operator RewiredActionID(int id)
	{
		RewiredActionID rewiredActionID = new RewiredActionID();
		rewiredActionID.ID = id;
		return rewiredActionID;
	}
}
