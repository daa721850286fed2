using System;
using UnityEngine;

[Serializable]
public class OptionalLight : Optional<Light>
{
}
