/*
 * On activation, makes a living player drop a random number of quills between the data's minimum
 * and maximum; it returns false on every path.
 */
using System;
using UnityEngine;

public class PlayerDropQuills : PlayerStatusEffect
{
	public PlayerDropQuills(StatusEffectData data) : base(data)
	{
	}

	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		if (base.Activate(owner, hitInfo))
		{
			if (mPlayerLogic.MyPlayerAsk.IsDead())
			{
				return false;
			}
			PlayerDropQuillsData playerDropQuillsData = mBaseData as PlayerDropQuillsData;
			mPlayerLogic.MyQuillDropper.Drop(UnityEngine.Random.Range(playerDropQuillsData.QuillsDroppedMin, playerDropQuillsData.QuillsDroppedMax));
			return false;
		}
		return false;
	}
}
