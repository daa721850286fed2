using System;

public static class StringExtensions
{
    // Contains with a configurable comparison, an empty or null source never contains anything
    public static bool Contains(this string source, string value, StringComparison comparisonType)
    {
        if (string.IsNullOrEmpty(source))
            return false;

        // A null value throws from IndexOf; an empty value matches any non-empty source.
        return source.IndexOf(value, comparisonType) >= 0;
    }
}
