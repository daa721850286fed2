/*
 * Serializable pair of an ease type and an AnimationCurve for tween settings.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TweenCurve
{
    public ETweens TweenType;

    public AnimationCurve AnimationCurve;
}
