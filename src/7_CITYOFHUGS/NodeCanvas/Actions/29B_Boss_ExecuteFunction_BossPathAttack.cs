/*
 * Actions that read the BossPathAttack's configured path and write a position or a direction value
 * into the blackboard for later nodes. Two of them hand the path and a player index to
 * BossPathUtils. One looks the player up through the PlayerManager singleton and asks the path for
 * its end nearest to that player. Each finishes in the same tick, so the stored value reflects the
 * player's position at that moment only.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("Boss")]
[Name("Boss : Get Path Start Position Furthest From Player")]
public class ExecuteFunction_BossPathAttack_GetFurthestPointFromPlayer : ActionTask<BossPathAttack>
{
	/// <summary>
	/// Must be bound to a blackboard variable, because that variable is what later nodes read.
	/// </summary>
	[BlackboardOnly]
	public BBParameter<Vector3> returnValue = new BBParameter<Vector3>();

	/// <summary>
	/// Index of the player to measure against; defaults to 0, the first player.
	/// </summary>
	public BBParameter<int> playerIndex = 0;

	protected override void OnExecute()
	{
		base.OnExecute();

		returnValue.value = BossPathUtils.GetFurthestPointFromPlayer(agent.Params.Path, playerIndex.value);

		EndAction();
	}
}

[Category("Boss")]
[Name("Boss : Get Path Start Position Nearest To Player")]
public class ExecuteFunction_BossPathAttack_GetNearestPointToPlayer : ActionTask<BossPathAttack>
{
	[BlackboardOnly]
	public BBParameter<Vector3> returnValue = new BBParameter<Vector3>();

	public BBParameter<int> playerIndex = 0;

	protected override void OnExecute()
	{
		base.OnExecute();

		var player = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(playerIndex.value);
		// The player's position is sampled once, here; if the player moves afterwards, the stored
		// end point is not updated.
		returnValue.value = agent.Params.Path.GetNearestPathEndPositionTo(player.transform.position);

		EndAction();
	}
}

[Category("Boss")]
[Name("Boss : Get Path Direction Furthest From Player")]
public class ExecuteFunction_BossPathAttack_GetDirectionFurthestFromPlayer : ActionTask<BossPathAttack>
{
	[BlackboardOnly]
	public BBParameter<float> returnValue = new BBParameter<float>();

	public BBParameter<int> playerIndex = 0;

	protected override string info => $"{base.info} : {agentInfo}";

	protected override void OnExecute()
	{
		base.OnExecute();

		returnValue.value = BossPathUtils.GetDirectionFurthestFromPlayer(agent.Params.Path, playerIndex.value);

		EndAction();
	}
}

[Category("Boss")]
[Name("Boss : Get Path Direction Nearest To Player")]
public class ExecuteFunction_BossPathAttack_GetDirectionNearestToPlayer : ActionTask<BossPathAttack>
{
	[BlackboardOnly]
	public BBParameter<float> returnValue = new BBParameter<float>();

	public BBParameter<int> playerIndex = 0;

	protected override string info => $"{base.info} : {agentInfo}";

	protected override void OnExecute()
	{
		base.OnExecute();

		returnValue.value = BossPathUtils.GetDirectionNearestToPlayer(agent.Params.Path, playerIndex.value);

		EndAction();
	}
}
