/*
 * Declares a serializable ScriptableObject subclass with no members of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerDisplacementRecord : ScriptableObject
{
}
