using System;
using UnityEngine;

[Serializable]
public class OptionalCubemap : Optional<Cubemap>
{
}
