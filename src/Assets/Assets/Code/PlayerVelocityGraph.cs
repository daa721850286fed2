/*
 * Holds Inspector-editable layout settings for four velocity graphs: all, XZ, X and Y. Each graph
 * has a bottom-left position, a width, a height, a minimum and a range. The positions step along X
 * by 350 pixels from 200.
 */
using UnityEngine;

public class PlayerVelocityGraph : MonoBehaviour
{
	/// <summary>
	/// These have no initialiser, so both minimums default to 0, giving 0 to 50 with their ranges.
	/// </summary>
	public float	VelocityAllGraphMin;
	public float	VelocityXZGraphMin;

	public Vector2 VelocityAllGraphBottomLeft = new Vector2(200.0f, 10.0f);
	public int					VelocityAllGraphWidth  = 300;
	public int					VelocityAllGraphHeight = 300;
	public float				VelocityAllGraphRange  = 50.0f;

	public Vector2 VelocityXZGraphBottomLeft  = new Vector2(550.0f, 10.0f);
	public int					VelocityXZGraphWidth		  = 300;
	public int					VelocityXZGraphHeight		  = 300;
	public float				VelocityXZGraphRange		  = 50.0f;

	public Vector2 VelocityXGraphBottomLeft   = new Vector2(900.0f, 10.0f);
	public int					VelocityXGraphWidth			  = 300;
	public int					VelocityXGraphHeight		  = 300;
	/// <summary>
	/// The signed X and Y graphs pair each minimum with twice its size as the range: -50 with 100,
	/// and -100 with 200.
	/// </summary>
	public float				VelocityXGraphMin			  = -50.0f;
	public float				VelocityXGraphRange			  = 100.0f;

	public Vector2 VelocityYGraphBottomLeft   = new Vector2(1250.0f, 10.0f);
	public int					VelocityYGraphWidth			  = 300;
	public int					VelocityYGraphHeight		  = 300;
	public float				VelocityYGraphMin			  = -100.0f;
	public float				VelocityYGraphRange			  = 200.0f;
}
