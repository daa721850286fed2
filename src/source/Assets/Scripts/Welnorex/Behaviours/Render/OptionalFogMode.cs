using System;
using UnityEngine;

[Serializable]
public class OptionalFogMode : Optional<FogMode>
{
}
