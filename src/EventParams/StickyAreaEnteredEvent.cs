/*
 * Empty payload dispatched on the player when a sticky area is entered.
 */
using UnityEngine;

public class StickyAreaEnteredEvent : EventParams
{
}
