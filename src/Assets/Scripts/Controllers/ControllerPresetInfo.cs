using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One controller preset: integer layout and category ids plus a localised name for display.
/// </summary>
[CreateAssetMenu(fileName = "ControllerPresetInfo")]
public class ControllerPresetInfo : ScriptableObject
{
	public int PresetLayout;	// It's in the editor so we can easily change the name (easier than searching rewired) and it can be sorted in the editor)
	public int PresetCategory;  // It's in the editor so we can easily change the name (easier than searching rewired) and it can be sorted in the editor)
	public LocalisedTextObject PresetName;
}
