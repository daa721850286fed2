using System;
using UnityEngine.Rendering;

[Serializable]
public class OptionalAmbientMode : Optional<AmbientMode>
{
}
