/*
 * Makes an object wander around its local start position: it picks a random point, moves toward it
 * at Speed, idles for IdleTimeAtDestination and picks again. On an unpaused disable it snaps back
 * to the start.
 */
using Briveria;
using UnityEngine;

public class ButterflyMovement : MonoBehaviour
{
	const float ARRIVED_AT_DESTINATION_THRESHOLD = 0.01f;

	public float MinMoveDistance = .5f;
	public float MaxMoveDistance = .8f;

	public float Speed = .3f;
	public float IdleTimeAtDestination = .5f;

	Vector3 mStartPosition;
	Vector3 mDestination;
	float mElapsedIdleTime;

	void Awake()
	{
		mStartPosition = transform.localPosition;
		// The clamp guarantees that Max is at least Min.
		MaxMoveDistance = Mathf.Max(MaxMoveDistance, MinMoveDistance);

		ChooseNewDestination();
	}

	void OnDisable()
	{
		if (Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}

		transform.localPosition = mStartPosition;
	}

	void Update()
	{
		var distance = mDestination - transform.localPosition;
		var sqrMag = Vector3.SqrMagnitude(distance);
		
		// The check uses the squared distance, so 0.01 means within 0.1 units of the destination.
		if (sqrMag <= ARRIVED_AT_DESTINATION_THRESHOLD)
		{	
			mElapsedIdleTime += Time.deltaTime;
			if (mElapsedIdleTime >= IdleTimeAtDestination)
			{
				ChooseNewDestination();
				mElapsedIdleTime = 0;
			}
		}
		else
		{	
			transform.localPosition += distance.normalized * Speed * Time.deltaTime;
		}
	}

	void ChooseNewDestination()
	{
		Vector3 dir = UnityEngine.Random.insideUnitSphere;
		// The two terms add up to dir * MaxMoveDistance. Because dir lies inside the unit sphere,
		// the destination falls anywhere up to MaxMoveDistance from the start.
		mDestination = mStartPosition + (dir * (MaxMoveDistance - MinMoveDistance) + dir * MinMoveDistance);
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, MaxMoveDistance);
	}
}
