/*
 * Extends Attacker so that, after the base handling, attack-connected and attack-successful
 * notifications are also sent as player-specific events on the object event dispatcher. Each event
 * object is created once and reused, with its hit info overwritten on every call.
 */
using UnityEngine;

public class PlayerAttacker : Attacker
{
	public DevBool IsLoggingEnabled;

	private PlayerAttackSuccessful mPlayerAttackSuccessful = new PlayerAttackSuccessful();

	private PlayerAttackConnected mPlayerAttackConnected = new PlayerAttackConnected();

	protected override void Awake()
	{
		base.Awake();
	}

	public override void OnAttackConnected(Attack.AttackHitInfo attackHitInfo)
	{
		base.OnAttackConnected(attackHitInfo);
		mPlayerAttackConnected.mAttackHitInfo = attackHitInfo;
		mObjectEventDispatcher.Dispatch(mPlayerAttackConnected);
		if ((bool)IsLoggingEnabled)
		{
			Transform parent = attackHitInfo.Attackable.transform.parent;
			// Resolves the attacked object's parent GameObject, or null when it has no parent;
			// this happens only when logging is enabled.
			GameObject gameObject = (!(parent == null)) ? parent.gameObject : null;
		}
	}

	public override void OnAttackSuccessful(Attack.AttackHitInfo attackHitInfo)
	{
		base.OnAttackSuccessful(attackHitInfo);
		mPlayerAttackSuccessful.mAttackHitInfo = attackHitInfo;
		mObjectEventDispatcher.Dispatch(mPlayerAttackSuccessful);
	}
}
