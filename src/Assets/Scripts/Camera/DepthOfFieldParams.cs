using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[Serializable]
public struct DepthOfFieldParams
{
    public bool Visualize;
    public float FocalDistance;
    public float FocalSize;
    public Transform FocusOnTransform;
    public float Aperture;
    public DepthOfField.BlurSampleCount BlurSampleCount;
    public float MaxBlurSize;
    public bool HighResolution;
    public bool NearBlur;
    public float ForegroundOverlap;
}
