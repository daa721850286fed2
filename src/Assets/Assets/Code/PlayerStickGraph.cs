/*
 * Holds Inspector-editable layout settings for four stick graphs: angle, delta angle, average
 * delta angle and magnitude. Each graph has a bottom-left position, a width, a height, a minimum
 * and a range. The bottom-left X defaults step by 350 (200, 550, 900, 1250), and each graph
 * defaults to 300 wide.
 */
using UnityEngine;

public class PlayerStickGraph : MonoBehaviour
{
	/// <summary>
	/// These two minimums have no initialiser, so they default to 0. The angle defaults therefore
	/// give 0 plus 360, and the magnitude defaults give 0 plus 1.1.
	/// </summary>
	public float	StickAngleGraphMin;
	public float	StickMagnitudeGraphMin;

	public Vector2 StickAngleGraphBottomLeft	= new Vector2(200.0f, 10.0f);
	public int					StickAngleGraphWidth		= 300;
	public int					StickAngleGraphHeight		= 300;
	public float				StickAngleGraphRange		= 360.0f;

	public Vector2 StickDeltaAngleGraphBottomLeft			= new Vector2(550.0f, 10.0f);
	public int					StickDeltaAngleGraphWidth	= 300;
	public int					StickDeltaAngleGraphHeight	= 300;
	/// <summary>
	/// A minimum of -180 with a range of 360 sums to 180, which is symmetric about zero.
	/// </summary>
	public float				StickDeltaAngleGraphMin		= -180.0f;
	public float				StickDeltaAngleGraphRange	= 360.0f;

	public Vector2 StickAverageDeltaAngleGraphBottomLeft	= new Vector2(900.0f, 10.0f);
	public int					StickAverageDeltaAngleGraphWidth  = 300;
	public int					StickAverageDeltaAngleGraphHeight = 300;
	public float				StickAverageDeltaAngleGraphMin	  = -180.0f;
	public float				StickAverageDeltaAngleGraphRange  = 360.0f;

	public Vector2 StickMagnitudeGraphBottomLeft			= new Vector2(1250.0f, 10.0f);
	public int					StickMagnitudeGraphWidth	 = 300;
	public int					StickMagnitudeGraphHeight	 = 300;
	public float				StickMagnitudeGraphRange	 = 1.1f;
}
