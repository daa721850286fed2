/*
 * Holds settings only: a prefab, a colour and an only-when-selected flag.
 */
using UnityEngine;

public class DebugPrefabPreview : EditorOnlyMonoBehaviour {
	public GameObject Prefab;
	public bool OnlySelected = false;
	public Color Color = Color.red;
}
