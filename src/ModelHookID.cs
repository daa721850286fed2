using UnityEngine;

/// <summary>
/// Names a hook point (a transform) of a character model; ModelHookLookup finds the transform for it.
/// </summary>
public class ModelHookID : ScriptableObject
{
}
