using UnityEngine;

/**

  Script to draw CPU/GC stats as on an in game hud (visible on device) in a chart combing a "simple" view and "detailed" over 
  a number of graphs, with many configuration options.
  
  */
public class CPUGraphDetailedMulti : MonoBehaviour
{
	// Commonly used/default values. 

	// X axis is in Us. 16ms = 16000Us graph width 880 on target device/UI.
	private const int CommonGraphUpdateWidth = 880;
	/// <summary>
	/// OriginX and OriginY equal the fixed update graph's default bottom-left, the top of the
	/// stack. The defaults then step down 60 pixels each: 450, 390, 330, 270, 210, 150. That is 40
	/// pixels of height plus a 20 pixel gap.
	/// </summary>
	private const float OriginX = 35f;
	private const float OriginY = 450f;
	/// <summary>
	/// Matches every per-graph height default, so change them together to keep the spacing.
	/// </summary>
	private const int CommonGraphUpdateHeight = 40;
	/// <summary>
	/// With zero horizontal spacing, every graph shares the same left edge, as the 35 x defaults
	/// show.
	/// </summary>
	private const float GraphSpaceX = 0f;
	// Pixels between the graphs. Can be negative to make closer (start of next graph will start with space in pixels from above graphs end.
	private const float GraphSpaceY = -60f;

	// Fixed Update
	public float GraphFixedUpdateMin;
	// Physics
	public float GraphPhysicsMin;
	// Update / Animation and PS / Late Update
	public float GraphUpdateMin;
	// Wait For CPU Render
	public float GraphWaitForCPURenderMin;
	// CPU Render
	public float GraphCPURenderMin;
	// GC Collect
	public float GraphGCCollectMin;

	// Fixed Update
	[Header( "Fixed Update - Graph position" )]
	public Vector2 GraphFixedUpdateBottomLeft = new Vector2( 35f, 450f );
	/// <summary>
	/// Every graph's width defaults to CommonGraphUpdateWidth, 880.
	/// </summary>
	public int GraphFixedUpdateWidth = 880;
	// Pixels of y to count up from leftBottom.
	public int GraphFixedUpdateHeight = 40;
	// Range. These means it can go from 0 to range in x and be 40 pixels in height. Can go higher than this and will show red marker not a green bar. Range 6 default.
	public float GraphFixedUpdateRange = 6f;

	// Physics
	[Header( "Physics - Graph position" )]
	public Vector2 GraphPhysicsBottomLeft = new Vector2( 35f, 390f );
	public int GraphPhysicsWidth = 880;
	public int GraphPhysicsHeight = 40;
	public float GraphPhysicsRange = 6f;

	// Update / Animation and PS / Late Update
	[Header( "Update / Animation and PS / Late Update - Graph position" )]
	public Vector2 GraphUpdateBottomLeft = new Vector2( 35f, 330f );
	public int GraphUpdateWidth = 880;
	public int GraphUpdateHeight = 40;
	public float GraphUpdateRange = 6f;

	// Wait For CPU Render
	[Header( "Wait For CPU Render - Graph position" )]
	public Vector2 GraphWaitForCPURenderBottomLeft = new Vector2( 35f, 270f );
	public int GraphWaitForCPURenderWidth = 880;
	public int GraphWaitForCPURenderHeight = 40;
	/// <summary>
	/// The render graphs default to a range of 10 rather than 6, so their bars scale differently
	/// from the update graphs.
	/// </summary>
	public float GraphWaitForCPURenderRange = 10f;

	// CPU Render
	[Header( "CPU Render - Graph position" )]
	public Vector2 GraphCPURenderBottomLeft = new Vector2( 35f, 210f );
	public int GraphCPURenderWidth = 880;
	public int GraphCPURenderHeight = 40;
	public float GraphCPURenderRange = 10f;

	// GC Collect
	[Header( "GC Collect - Graph position" )]
	public Vector2 GraphGCCollectBottomLeft = new Vector2( 35f, 150f );
	public int GraphGCCollectWidth = 880;
	public int GraphGCCollectHeight = 40;
	public float GraphGCCollectRange = 1f;
}
