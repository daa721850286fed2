/*
 * Event payload types dispatched about player actions and state. Most carry no data; some carry
 * attack hit info, an invulnerability period, or a spawn point and player. Three wrap events as
 * named conditions under the Event Dispatcher category.
 */
using ParadoxNotion.Design;

public class PlayerTransformedEvent : EventParams
{
}

public class PlayerMotionWaterLimitToSurface : EventParams
{
	/// <summary>
	/// A shared static instance can be dispatched without allocating each time; the type has no
	/// fields, so sharing it carries no state.
	/// </summary>
	public static PlayerMotionWaterLimitToSurface ev = new PlayerMotionWaterLimitToSurface();
}

public class PlayerAttackConnected : EventParams
{
	public Attack.AttackHitInfo mAttackHitInfo;

	/// <summary>
	/// The parameterless constructor leaves mAttackHitInfo at its default value.
	/// </summary>
	public PlayerAttackConnected()
	{
	}

	public PlayerAttackConnected(Attack.AttackHitInfo attackHitInfo)
	{
		mAttackHitInfo = attackHitInfo;
	}  
}

public class PlayerAttackSuccessful : EventParams
{
	public Attack.AttackHitInfo mAttackHitInfo;

	public PlayerAttackSuccessful()
	{
	}

	public PlayerAttackSuccessful(Attack.AttackHitInfo attackHitInfo)
	{
		mAttackHitInfo = attackHitInfo;
	}  
}

/// <summary>
/// Broadcasts whenever the player has been attacked.
/// </summary>
public class PlayerAttackedEvent : EventParams
{
	public Attack.AttackHitInfo AttackHitInfo;
	/// <summary>
	/// Set only by the two-argument constructor; the parameterless one leaves it at 0.
	/// </summary>
	public float mInvulnerabilityPeriod;

	public PlayerAttackedEvent()
	{
	}

	public PlayerAttackedEvent(Attack.AttackHitInfo attackHitInfo, float invulnerabilityPeriod)
	{
		AttackHitInfo = attackHitInfo;
		mInvulnerabilityPeriod = invulnerabilityPeriod;
	}
}

[Name("Player Attacked")]
[Category("Scriptos/Event Dispatcher")]
public class CheckPlayerAttackedEvent : CheckEventDispatcherEvent<PlayerAttackedEvent>
{

}

public class PlayerKilledEvent : EventParams{} //This is called by the PlayerController "OnDeath()" method, so PlayerStatus.Dying

public class PlayerJumpEvent : EventParams
{
}

public class PlayerRollEvent : EventParams
{
}
    
[Name("Player Killed")]
[Category("Scriptos/Event Dispatcher")]
public class CheckPlayerKilledEvent : CheckEventDispatcherEvent<PlayerKilledEvent>
{

}

public class PlayerGlobalPassThroughEnable : EventParams
{
}

public class PlayerGlobalPassThroughDisable : EventParams
{
}

public class PlayerTeleportedEvent : EventParams{}

/// <summary>
/// There is no constructor, so senders must fill SpawnPoint and PlayerLogic directly; otherwise
/// they stay null.
/// </summary>
public class PlayerWarpedToSpawnPointEvent : EventParams
{
	public SpawnPoint SpawnPoint;
	public PlayerLogic PlayerLogic;
}
