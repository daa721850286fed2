using UnityEngine;

[RequireComponent(typeof(Destroy))]
public class DestroySelf : MonoBehaviour
{
	[Tooltip("Seconds the object lives once enabled")]
	public float Life = 1f;

	private Destroy mDestroy;
	private float mTimeLeft;

	private void Awake()
	{
		mDestroy = GetComponent<Destroy>();
	}

	private void OnEnable()
	{
		mTimeLeft = Life;
	}

	private void Update()
	{
		mTimeLeft -= Time.deltaTime;
		if (mTimeLeft > 0f)
		{
			return;
		}

		enabled = false;
		if (mDestroy)
		{
			mDestroy.DestroyObject();
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
