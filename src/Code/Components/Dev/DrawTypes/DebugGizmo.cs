/*
 * Holds per-object gizmo settings: a GizmoType shape, size, colour and a selected-only flag.
 */
using UnityEngine;

public class DebugGizmo : EditorOnlyMonoBehaviour {
	public enum GizmoType
	{
		Sphere,
		Cube,
		Cross,
		AxisAlignedCross,
		ArrowForward,
		ArrowRight,
		ArrowUp,
	}

	public GizmoType Type;
	public bool OnlySelected = false;
	public float Size = 1f;
	public Color Color = Color.white;
}
