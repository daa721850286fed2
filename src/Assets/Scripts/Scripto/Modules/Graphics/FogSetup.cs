using System;
using UnityEngine;

[Serializable]
public class FogSetup
{
    public bool Enabled = true;
    public FogMode Mode = FogMode.Linear;
    public Color Colour = Color.grey;
    public float Density = 0.01f;
    public float StartDistance = 0.0f;
    public float EndDistance = 300.0f;

    public static FogSetup FromRenderSettings()
    {
        return new FogSetup
        {
            Enabled = RenderSettings.fog,
            Mode = RenderSettings.fogMode,
            Colour = RenderSettings.fogColor,
            Density = RenderSettings.fogDensity,
            StartDistance = RenderSettings.fogStartDistance,
            EndDistance = RenderSettings.fogEndDistance
        };
    }

    public static FogSetup Lerp(FogSetup from, FogSetup to, float t)
    {
        return new FogSetup
        {
            Enabled = (t < 1.0f) ? (from.Enabled || to.Enabled) : to.Enabled,
            Mode = to.Mode,
            Colour = Color.Lerp(from.Colour, to.Colour, t),
            Density = Mathf.Lerp(from.Density, to.Density, t),
            StartDistance = Mathf.Lerp(from.StartDistance, to.StartDistance, t),
            EndDistance = Mathf.Lerp(from.EndDistance, to.EndDistance, t)
        };
    }

    public void Apply()
    {
        RenderSettings.fog = Enabled;
        RenderSettings.fogMode = Mode;
        RenderSettings.fogColor = Colour;
        RenderSettings.fogDensity = Density;
        RenderSettings.fogStartDistance = StartDistance;
        RenderSettings.fogEndDistance = EndDistance;
    }
}
