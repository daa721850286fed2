/// <summary>
/// Holds one boss animation state: its name, the Animator hash computed from that name, whether
/// entering it restarts, and a fixed 0.25 blend time.
/// </summary>
public class BossState
{
	public bool Restarts;
	public readonly float BlendTime = 0.25f;

	public int AnimatorHash { get; private set; }
	public string Name { get; private set; }

	public BossState(string animHash, bool restarts)
	{
		Name = animHash;
		AnimatorHash = UnityEngine.Animator.StringToHash (animHash);
		Restarts = restarts;
	}
}
