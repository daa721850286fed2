/// <summary>
/// Refills a shield made of child Attackable objects by reactivating every one of them whenever the
/// shield is enabled or activated again.
/// </summary>
public class BossShield : UnityEngine.MonoBehaviour
{
	private global::Attackable[] mAttackables;

	private void Awake()
	{
		mAttackables = this.GetComponentsInChildrenWithAssert<global::Attackable> (false);
	}

	private void OnEnable()
	{
		if (global::Singleton<global::PauseController>.instance.IsPaused) {
			return;
		}

		Refill ();
	}

	public void Activate()
	{
		// An object that is already active gets no OnEnable call, so it is refilled here directly.
		if (gameObject.activeSelf) {
			Refill ();
		} else {
			gameObject.SetActive (true);
		}
	}

	public void Deactivate()
	{
		gameObject.SetActive (false);
	}

	private void Refill()
	{
		for (int i = 0; i < mAttackables.Length; i++)
		{
			mAttackables[i].gameObject.SetActive (true);
		}
	}
}
