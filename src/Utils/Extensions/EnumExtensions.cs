using System;

public static class EnumExtensions
{
    // True when every bit of flags is set in value.
    public static bool Has<T>(this T value, T flags) where T : struct, Enum
    {
        return value.HasFlag(flags);
    }
}
