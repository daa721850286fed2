/*
 * Array extension testing tag membership with LINQ Contains.
 */
using System.Linq;

public static class TagUtils
{
    public static bool HasTag<T>( this T[] tags, T tag ) where T : Tag
    {
        return tags.Contains( tag );
    }
}
