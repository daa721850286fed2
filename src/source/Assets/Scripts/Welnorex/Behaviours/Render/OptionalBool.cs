using System;

[Serializable]
public class OptionalBool : Optional<bool>
{
}
