/*
 * Each property reads or writes Unity's static RenderSettings directly, so every instance shares
 * one global state. A write through any instance changes what all the others read.
 */
using UnityEngine;

/// <summary>
/// Exposes RenderSettings as a MonoBehaviour as NodeCanvas
/// doesn't support static interfaces 
/// </summary>
public class RenderSettingsProxy : MonoBehaviour
{
    /// <summary>
    /// Scales the strength of ambient lighting.
    /// </summary>
    public float ambientIntensity
    {
        get
        {
            return RenderSettings.ambientIntensity;
        }
        set
        {
            RenderSettings.ambientIntensity = value;
        }
    }

    /// <summary>
    /// Sky, equator and ground are the three colours Unity blends when the ambient mode is
    /// Trilight.
    /// </summary>
    public Color ambientSkyColor
    {
        get
        {
            return RenderSettings.ambientSkyColor;
        }
        set
        {
            RenderSettings.ambientSkyColor = value;
        }
    }

    public Color ambientEquatorColor
    {
        get
        {
            return RenderSettings.ambientEquatorColor;
        }
        set
        {
            RenderSettings.ambientEquatorColor = value;
        }
    }

    public Color ambientGroundColor
    {
        get
        {
            return RenderSettings.ambientGroundColor;
        }
        set
        {
            RenderSettings.ambientGroundColor = value;
        }
    }
}
