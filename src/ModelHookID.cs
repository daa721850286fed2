using UnityEngine;

// Names a hook point (a transform) of a character model; ModelHookLookup finds the transform for it.
public class ModelHookID : ScriptableObject
{
}
