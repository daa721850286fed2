/*
 * Holds a list of controller preset entries as one editable asset.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "ControllerPresetData")]
public class ControllerPresetData : ScriptableObject
{
	public ControllerPresetInfo[] Data;
}
