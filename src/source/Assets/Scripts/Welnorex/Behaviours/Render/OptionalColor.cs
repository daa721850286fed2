using System;
using UnityEngine;

[Serializable]
public class OptionalColor : Optional<Color>
{
}
