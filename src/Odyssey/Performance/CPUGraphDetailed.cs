using UnityEngine;

/**

  Script to draw CPU stats as on an in game hud (visible on device) - "detailed" view

*/
public class CPUGraphDetailed : MonoBehaviour
{
	public float Min;

	[Header( "Graph position" )]
	public Vector2 BottomLeft = new Vector2( 60f, 5f );
	/// <summary>
	/// BottomLeft anchors the graph, and Width and Height size it from there.
	/// </summary>
	public int Width = 200;
	public int Height = 600;
	public float Range = 34f;
}
