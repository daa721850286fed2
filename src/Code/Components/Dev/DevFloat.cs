using System;

/// <summary>
/// A developer value shown in the inspector; reads as its value, and as 0 when unset.
/// </summary>
[Serializable]
public class DevFloat
{
    public float Value;

    public DevFloat()
    {
    }

    public DevFloat(float value)
    {
        Value = value;
    }

    public static implicit operator float(DevFloat devFloat)
    {
        return devFloat != null ? devFloat.Value : 0f;
    }

    public static implicit operator DevFloat(float value)
    {
        return new DevFloat(value);
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
