using System;

[Serializable]
public class OptionalInt : Optional<int>
{
}
