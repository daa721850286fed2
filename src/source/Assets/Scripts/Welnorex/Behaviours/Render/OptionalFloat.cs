using System;

[Serializable]
public class OptionalFloat : Optional<float>
{
}
