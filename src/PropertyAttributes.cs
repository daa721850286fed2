/*
 * Unity property attribute with a field for a StringSelectionValues asset.
 */
using UnityEngine;

public class StringSelectionAttribute : PropertyAttribute
{
    public StringSelectionValues ValuesAsset;

    public StringSelectionAttribute( string valuesAssetPath )
    {
    }
}
