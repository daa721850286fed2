using System;
using UnityEngine;

[Serializable]
public class OptionalMaterial : Optional<Material>
{
}
