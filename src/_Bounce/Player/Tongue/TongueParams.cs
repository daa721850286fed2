using UnityEngine;

/// <summary>
/// Shared tuning asset. Editing a value here affects every component that references this asset, at
/// runtime as well as in the editor.
/// </summary>
[CreateAssetMenu(menuName = "Player/Tongue/Tongue Params", fileName = "TongueParams.asset")]
public class TongueParams : ScriptableObject
{
	public float TongueLength = 4.5f;
	public float TongueFindItemAnimBlendSpeed = 10.0f;
	public float ThrowItemRegrabDelay = 0.5f;
	[MinValue(0.01f)]
	public float MinGrabLength = 1.5f;//Min Tongue length for it to even begin

	public PlayerTongue.GrabStretchProgress[] GrabStretchProgressKeys;

	[Space]
	public PlayerTongue.TongueTweenParams TongueOutParams;
	public PlayerTongue.TongueTweenParams TongueReturnParams;

	public TweenParams TongueOutAnimBlend;
	public TweenParams TongueReturnAnimBlend;

	public float TongueTweenBlendStart = 0.2f;
	public float TongueTweenBlendEnd = 0.8f;

	public float TongueOutEndDuration = 0.2f;

	public float TongueReturnEndDistance = 0.6f;//Min distance from tongue end to player before no longer considered "returning"

	//Clip data
	[Space]
	public PlayerTongue.TongueClips TongueItemClips;
	public PlayerTongue.TongueClips TongueNoItemClips;

	public float TongueWallOffsetNoItem = 0.55f;//The distance to offset the tongue end when landing on a wall/obstacle woth no item
	public float TongueWallOffsetItem = 0.7f;//The distance to offset the tongue end when landing on a wall/obstacle woth item

	public float BlendToTongueAnimPoseDuration = 0.1f;
}
