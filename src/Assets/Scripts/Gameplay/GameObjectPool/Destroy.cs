using UnityEngine;

[DisallowMultipleComponent]
public class Destroy : MonoBehaviour, IPoolableResponder
{
	[Tooltip("Seconds between asking for the object to go and it going")]
	public float Delay = 0f;

	private bool mIsDestroying;
	private float mTimeLeft;

	public PoolableGameObject PoolableGameObject { get; private set; }

	private void Awake()
	{
		PoolableGameObject = GetComponent<PoolableGameObject>();
	}

	private void OnEnable()
	{
		mIsDestroying = false;
	}

	private void Update()
	{
		if (!mIsDestroying)
		{
			return;
		}

		mTimeLeft -= Time.deltaTime;
		if (mTimeLeft <= 0f)
		{
			DestroyObjectImmediate();
		}
	}

	public bool IsDestroying()
	{
		return mIsDestroying;
	}

	public void DestroyObject()
	{
		if (mIsDestroying)
		{
			return;
		}

		if (Delay <= 0f)
		{
			DestroyObjectImmediate();
			return;
		}

		mIsDestroying = true;
		mTimeLeft = Delay;
	}

	public void DestroyObjectImmediate()
	{
		mIsDestroying = true;
		if (PoolableGameObject)
		{
			PoolableGameObject.ReturnToPool();
		}
		else
		{
			Object.Destroy(gameObject);
		}
	}

	public void OnReturnedToPool()
	{
		mIsDestroying = false;
	}
}
