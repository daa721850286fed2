using System;

/// <summary>
/// A developer value shown in the inspector; reads as its value, and as 0 when unset.
/// </summary>
[Serializable]
public class DevInt
{
    public int Value;

    public DevInt()
    {
    }

    public DevInt(int value)
    {
        Value = value;
    }

    public static implicit operator int(DevInt devInt)
    {
        return devInt != null ? devInt.Value : 0;
    }

    public static implicit operator DevInt(int value)
    {
        return new DevInt(value);
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
