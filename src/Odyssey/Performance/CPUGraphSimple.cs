using UnityEngine;

/**

  Script to draw CPU/GC stats as on an in game hud (visible on device)- "simple" view

*/
public class CPUGraphSimple : MonoBehaviour
{
	public Vector2 BottomLeft = new Vector2( 70f, 4f );
	// Width and height of the graph.
	public int Width = 880;
	public int Height = 80;
	// Ranges of the min and max. What this is proportional to. BL
	// This lets us be more accurate to deviation.
	public float GraphCPUMin;
	public float GraphCPURange = 33.33f;
	// GC Collect. BL
	public float GraphGCCollectMin;
	/// <summary>
	/// Each Min and Range pair is separate, so the CPU and GC bars scale independently.
	/// </summary>
	public float GraphGCCollectRange = 1f;
}
