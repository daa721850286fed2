/*
 * Declares an empty Tag subclass, creatable as an asset from the Tags menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TonicTag", menuName = "Tags/TonicTag")]
public class TonicTag : Tag
{
}
