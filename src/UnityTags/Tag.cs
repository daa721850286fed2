/*
 * Abstract base for tags stored as ScriptableObject assets.
 */
using UnityEngine;

public abstract class Tag : ScriptableObject
{
}
