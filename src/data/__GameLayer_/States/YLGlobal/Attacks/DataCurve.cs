using System;
using UnityEngine;

[Serializable]
public class DataCurve
{
  public AnimationCurve Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

  public float Evaluate(float time)
  {
    return Curve != null ? Curve.Evaluate(time) : 0f;
  }
}
