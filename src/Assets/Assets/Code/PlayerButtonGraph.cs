/*
 * Holds Inspector-editable settings for a jump button graph: minimum, bottom-left position, width,
 * height and range.
 */
using UnityEngine;

public class PlayerButtonGraph : MonoBehaviour
{
	public float	ButtonJumpGraphMin;

	public Vector2	ButtonJumpGraphBottomLeft	= new Vector2(200.0f, 10.0f);
	public int		ButtonJumpGraphWidth		= 800;
	public int		ButtonJumpGraphHeight		= 40;
	public float	ButtonJumpGraphRange		= 4.0f;
}
