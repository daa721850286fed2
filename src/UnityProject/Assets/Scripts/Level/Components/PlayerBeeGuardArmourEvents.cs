/*
 * Payload types for bee guard armour events: one carries the previous and new counts, the other is
 * empty. PlayerBeeGuardArmour sends the empty depleted event whenever its armour stops protecting.
 */
using UnityEngine;

public class PlayerBeeGuardArmourAlteredEvent : EventParams
{
    public int PreviousBeeGuards;

    public int NewBeeGuards;

    /// <summary>
    /// Leaves both counts at 0.
    /// </summary>
    public PlayerBeeGuardArmourAlteredEvent()
    {
    }

    public PlayerBeeGuardArmourAlteredEvent(int previousBeeGuards, int newBeeGuards)
    {
        PreviousBeeGuards = previousBeeGuards;
        NewBeeGuards = newBeeGuards;
    }
}

public class PlayerBeeGuardArmourDepletedEvent : EventParams
{
}
