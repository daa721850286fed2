/*
 * Declares an empty DoorPrefabHolder subclass with no members; all behaviour comes from its base
 * types.
 */
using UnityEngine;
using UnityEngine.Events;

public class Door2DPrefabHolder : DoorPrefabHolder
{
}
