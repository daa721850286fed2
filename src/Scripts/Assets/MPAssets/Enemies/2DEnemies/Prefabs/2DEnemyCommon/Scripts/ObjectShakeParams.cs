using System;
using UnityEngine;

[Serializable]
public struct ObjectShakeParams
{
    public Vector3 ShakeAxis;
    public float ShakeMaxAngle;
    public AnimationCurve ShakeStrengthCurve;
}
