/*
 * Decides when and where a ghost chaser teleports near the player. ShouldTeleport combines a
 * heading test on the player's normalized velocity with a squared-distance test. A caller then
 * takes GetTeleportPosition and passes it to Teleport, which moves the object and fires the
 * Teleport animator trigger.
 */
using UnityEngine;

public class ChaserTeleport : EnemyExtension<GhostChaserController>
{
	static readonly int sTeleportHash = Animator.StringToHash("Teleport");

	[Range(0f, 90f)]
	[Tooltip("This determines the angle at which we consider the player is not going towards the chaser")]
	public float DirectionThreshold = 70f;
	[Range(0f, 1f)]
	public float HorizontalAnticipation;
	[Range(0f, 1f)]
	public float VerticalAnticipation;
	[Tooltip("This determines the distance at which we consider the player is far enough so the chaser should teleport")]
	public float TeleportDistanceThreshold = 10.0f;
	public float SpawnDistanceFromPlayer = 10.0f;

	private Vector3 PlayerDirection
	{
		get { return EnemyController.PlayerLogic.VelocityCache.GetVelocity().normalized; }
	}

	private float mSqrTeleportDistanceThreshold;

	protected override void Awake()
	{
		base.Awake();
		// Squared once here so ShouldTeleport needs no square root; edits to
		// TeleportDistanceThreshold after Awake are not picked up.
		mSqrTeleportDistanceThreshold = TeleportDistanceThreshold * TeleportDistanceThreshold;
	}

	public bool ShouldTeleport()
	{
		if (IsPlayerGoingTowardsChaser() && Vector3Extensions.SquareDistance(EnemyController.PlayerTransform.position, this.transform.position) > mSqrTeleportDistanceThreshold)
			return true;
		else
			return false;
	}

	bool IsPlayerGoingTowardsChaser()
	{
		Vector3 toPlayer = this.transform.position - EnemyController.PlayerTransform.position;

		// The vector runs from player to chaser and is not normalized. DirectionThreshold 70 gives
		// a limit of 20/90 ≈ 0.22. A zero velocity normalizes to zero, so the dot is 0 and the
		// test passes for any threshold below 90.
		return Vector3.Dot(toPlayer, PlayerDirection) < (90 - DirectionThreshold) / 90;
	}

	public Vector3 GetTeleportPosition()
	{
		Vector3 playerForwardAnticipation = EnemyController.PlayerTransform.forward * HorizontalAnticipation;
		Vector3 playerMoveDirAnticipation = PlayerDirection.Multiply(Vector3.up) * VerticalAnticipation;

		// Only the direction is kept, and SpawnDistanceFromPlayer sets the distance. If both
		// weights are zero, the sum normalizes to zero and the result is the player's own
		// position.
		Vector3 teleportOffset = (playerForwardAnticipation + playerMoveDirAnticipation).normalized;

		return EnemyController.PlayerTransform.position + (teleportOffset * SpawnDistanceFromPlayer);
	}

	public void Teleport(Vector3 position)
	{
		transform.position = position;
		EnemyController.Animator.SetTrigger(sTeleportHash);
	}
}
