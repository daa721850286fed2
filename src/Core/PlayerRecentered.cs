using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

/// <summary>
/// Tells listeners whether player control now works in two or three dimensions.
/// </summary>
public class PlayerSetControlDimensionsEvent : EventParams
{
	public enum DimensionsType
	{
		Control2D,
		Control3D
	}
	public DimensionsType ControlDimensions { get; set; }
}

public class PlayerSpawnedEvent : EventParams{}

public class PlayerPickedUpItemEvent : EventParams
{
	public PlayerThrow PlayerThrow;
}
public class PlayerReleasedItemEvent : EventParams{}

public class PlayerBounceOffEvent : EventParams{}

/// <summary>
/// Called when the player processes it's first tick in the air
/// </summary>
public class PlayerReEnterAirEvent : EventParams{}

public class PlayerLogicPostStartEvent : EventParams { }

/// <summary>
/// Carries the new PlayerLayleeHandler status to listeners.
/// </summary>
public class PlayerStatusChangedEvent : EventParams
{
    public PlayerLayleeHandler.Status Status;
}

/// <summary>
/// Both the new and the previous state are sent, so listeners can react to particular transitions.
/// </summary>
public class CharStateChangedEvent : EventParams
{
    public CharState ToState;
    public CharState FromState;
}

/// <summary>
/// This is also called now by PlayerWing.GlideAction()
/// </summary>
public class PlayerEnterFreefallEvent : EventParams
{
}

public class PlayerExitFreefallEvent : EventParams
{
}
