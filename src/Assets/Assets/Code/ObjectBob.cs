using UnityEngine;

public class ObjectBob : MonoBehaviour
{
	public Vector3 BobAxis    = Vector3.up;
	public float   BobHeight  = 0.25f;
	public float   BobSeconds = 2.0f;

	private Vector3 mStartLocalPosition;
	private float   mElapsedSeconds;

	private void OnEnable()
	{
		mStartLocalPosition = transform.localPosition;
		mElapsedSeconds     = 0.0f;
	}

	private void OnDisable()
	{
		transform.localPosition = mStartLocalPosition;
	}

	private void Update()
	{
		if (BobSeconds <= 0.0f)
			return;

		mElapsedSeconds += Time.deltaTime;
		float offset = Mathf.Sin((mElapsedSeconds / BobSeconds) * Mathf.PI * 2.0f) * BobHeight;
		transform.localPosition = mStartLocalPosition + (BobAxis * offset);
	}
}
