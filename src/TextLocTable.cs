/*
 * Asset, created from the asset menu, that lists string tables per locale.
 */
using UnityEngine;

[CreateAssetMenu]
public class TextLocaleTable : ScriptableObject
{
    public TextLocaleData[] localeData;
}
