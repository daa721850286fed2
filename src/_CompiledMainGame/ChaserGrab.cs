/// <summary>
/// Decides when a ghost chaser grabs. ShouldGrab counts its delay down on each call and passes once
/// the delay is negative and the player is close enough; Grab triggers the animation and restarts
/// the Delay countdown.
/// </summary>
public class ChaserGrab : global::EnemyExtension<global::GhostChaserController>
{
    private static readonly int sGrabHash = UnityEngine.Animator.StringToHash("Grab");

	public float Delay = 2f;
	public float Distance = 5;

	private float mGrabDelay;

	public bool ShouldGrab()
	{
		mGrabDelay -= UnityEngine.Time.deltaTime;

		if(mGrabDelay < 0 && Vector3Extensions.SquareDistance(EnemyController.PlayerTransform.position, transform.position) < Distance)
		{
            return true;
		}

        return false;
	}

	public void Grab()
	{
		mGrabDelay = Delay;
		EnemyController.Animator.SetTrigger (sGrabHash);
	}
}
