/*
 * Declares an empty EnemyPrefabHolder subclass with no members, requiring two observer and
 * dispatcher components.
 */
using UnityEngine;

[RequireComponent(typeof(TriggerAreaObserver))]
[RequireComponent(typeof(ObjectEventDispatcher))]
public class Enemy3DPrefabHolder : EnemyPrefabHolder
{
}
