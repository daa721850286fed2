using UnityEngine;

/// <summary>
/// Base class for player status effects.
/// </summary>
[System.Serializable]
public class PlayerStatusEffectData : StatusEffectData
{
    /// <summary>
    /// Adds no fields or behaviour of its own to StatusEffectData.
    /// </summary>
    public PlayerStatusEffectData() : base()
    {
    }
}
