/*
 * Asset holding a list of strings, creatable from the Utils asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Utils/StringSelectionValues", fileName = "StringSelectionValues")]
public class StringSelectionValues : ScriptableObject
{
    public string[] Values;
}
