/*
 * Declares an empty PrefabHolder subclass with no members; all behaviour comes from its base type.
 */
using UnityEngine;

public class ConveyorPrefabHolder : PrefabHolder
{
}
