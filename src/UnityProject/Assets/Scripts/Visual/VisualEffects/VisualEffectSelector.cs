/*
 * Abstract ScriptableObject asset. Subclasses receive a VisualEffects through Initialise and
 * supply the prefab to spawn from GetEffectPrefab.
 */
using UnityEngine;
using NodeCanvas.Framework;

public abstract class VisualEffectSelector : ScriptableObject
{
    public abstract void Initialise( VisualEffects visualEffects );

    public abstract GameObject GetEffectPrefab();

};
