/*
 * Two tasks share one SpawnEffectParams field: one shows the player's spawn effect, the other the
 * despawn effect, and each ends at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public abstract class PlayerPlaySpawnEffectBase : PlayerActionTask
{
	/// <summary>
	/// A plain field, so it is set in the inspector rather than through the blackboard.
	/// </summary>
	public PlayerSpawnEffect.SpawnEffectParams Params;
}

[Name("Player Play Spawn Effect")]
[Category ("Scriptos/Player")]
public class PlayerPlaySpawnEffect : PlayerPlaySpawnEffectBase
{
	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.MyPlayerSpawnEffect.ShowSpawnEffect(Params);

		EndAction();
	}
}

[Name("Player Play Despawn Effect")]
[Category ("Scriptos/Player")]
public class PlayerPlayDespawnEffect : PlayerPlaySpawnEffectBase
{
	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.MyPlayerSpawnEffect.ShowDespawnEffect(Params);

		EndAction();
	}
}
