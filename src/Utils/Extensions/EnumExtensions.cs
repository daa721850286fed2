using System;

public static class EnumExtensions
{
    // True when every bit of flags is set in value.
    public static bool Has<T>(this T value, T flags) where T : struct, Enum
    {
        return value.HasFlag(flags);
    }

    public static T Append<T>(this T value, T flags) where T : struct, Enum
    {
        return (T)Enum.ToObject(typeof(T), Convert.ToInt64(value) | Convert.ToInt64(flags));
    }

    public static T Remove<T>(this T value, T flags) where T : struct, Enum
    {
        return (T)Enum.ToObject(typeof(T), Convert.ToInt64(value) & ~Convert.ToInt64(flags));
    }
}
