/// <summary>
/// Payload-free event types marking the player's collider being enabled and disabled.
/// </summary>
public class PlayerColliderEnabledEvent : EventParams
{
}

public class PlayerColliderDisabledEvent : EventParams
{
}
