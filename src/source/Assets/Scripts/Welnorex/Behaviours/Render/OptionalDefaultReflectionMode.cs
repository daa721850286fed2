using System;
using UnityEngine.Rendering;

[Serializable]
public class OptionalDefaultReflectionMode : Optional<DefaultReflectionMode>
{
}
