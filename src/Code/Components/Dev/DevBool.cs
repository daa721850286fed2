using System;

/// <summary>
/// A developer switch shown in the inspector; reads as its value, and as false when unset.
/// </summary>
[Serializable]
public class DevBool
{
    public bool Value;

    public DevBool()
    {
    }

    public DevBool(bool value)
    {
        Value = value;
    }

    public static DevBool True
    {
        get { return new DevBool(true); }
    }

    public static DevBool False
    {
        get { return new DevBool(false); }
    }

    public static implicit operator bool(DevBool devBool)
    {
        return devBool != null && devBool.Value;
    }

    public static implicit operator DevBool(bool value)
    {
        return new DevBool(value);
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
