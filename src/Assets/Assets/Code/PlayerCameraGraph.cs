/*
 * Holds Inspector-editable bottom-left position, size, minimum and range settings for a camera
 * graph.
 */
using UnityEngine;

public class PlayerCameraGraph : MonoBehaviour
{
	public Vector2 BottomLeft	= new Vector2(600.0f, 10.0f);
	public int		Width		= 300;
	public int		Height		= 50;
	public float	Min			= -25.0f;
	public float	Range		= 50.0f;
}
