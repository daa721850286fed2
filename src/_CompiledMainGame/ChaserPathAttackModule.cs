/// <summary>
/// Base for chaser path attacks that adds a KeepOnScreen reference and a helper giving the player's
/// height above the attack path's transform, capped at MaxOffset.
/// </summary>
public class ChaserPathAttackModule : global::EnemyPathAttackModule<ChaserController>
{
	public float MaxOffset;

	protected global::KeepOnScreen mKeepOnScreen;

	protected override void Awake ()
	{
		base.Awake ();
		mKeepOnScreen = this.GetComponentWithAssert<global::KeepOnScreen> ();
	}

	protected float GetPlayerYOffset()
	{
		UnityEngine.Vector3 myRawPosOnScreen;
		global::ViewportUtils.Get2DPositionFromViewportPos (mKeepOnScreen.ViewportPosition, out myRawPosOnScreen);

		UnityEngine.Vector3 rawMirroredMyPoint;
		UnityEngine.Vector2 mirroredViewportPosition = mKeepOnScreen.ViewportPosition;
		mirroredViewportPosition.Scale (new UnityEngine.Vector2 (-1, 1));
		global::ViewportUtils.Get2DPositionFromViewportPos (mirroredViewportPosition, out rawMirroredMyPoint);

		UnityEngine.Vector3 playerPos = EnemyController.PlayerTransform.position;
		// The cap applies only upward: with the player at y 3, the path at y 1 and MaxOffset 1.5
		// the result is 1.5, while a player below the path gives a negative value.
		return UnityEngine.Mathf.Min(MaxOffset, playerPos.y - ((UnityEngine.Component) Params.Path).transform.position.y);
	}
}
