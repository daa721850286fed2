/*
 * Pooled object whose trails are wiped on start and on return. The default return sends
 * StartDestroyEvent and waits out the longest trail lifetime before pooling.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ObjectEventDispatcher))]
public class PoolableTrailRenderer: PoolableGameObject
{
	private ObjectEventDispatcher mObjectEventDispatcher;
	private TrailRenderer[] MyTrailRenderers;

	protected override void Awake()
	{
		base.Awake();
		mObjectEventDispatcher = GetComponent<ObjectEventDispatcher>();
		MyTrailRenderers = this.GetComponentsInChildrenWithAssert<TrailRenderer>(false);
	}

	private void Start()
	{
		// Drops any trail segment recorded before the first frame.
		ClearTrailRenderers();
	}

	public override void ReturnToPool()
	{
		ClearTrailRenderers();

		base.ReturnToPool();
	}

	public override void ReturnToPoolDefaultBehaviour()
	{
		ReturnToPoolAfterFade();
	}

	public void ReturnToPoolAfterFade()
	{
		if (mObjectEventDispatcher)
		{
			mObjectEventDispatcher.Dispatch<StartDestroyEvent>();
		}

		StartCoroutine(WaitForTrailToFade());
	}

	public IEnumerator WaitForTrailToFade()
	{
		PauseController pauseController = PauseController.instance;

		// The timer starts at the longest trail time: with times 0.5 and 1.2, pooling waits 1.2
		// seconds. This indexing needs at least one trail renderer.
		float timer = MyTrailRenderers[0].time;
		for (int i = 1; i < MyTrailRenderers.Length; i++)
		{
			timer = Mathf.Max(timer, MyTrailRenderers[i].time);
		}

		while(timer > 0)
		{
			// The countdown freezes while the game is paused.
			if (pauseController.IsPaused == false)
			{
				timer -= Time.deltaTime;
			}

			yield return null;
		}

		ReturnToPool();
	}

	public void ClearTrailRenderers()
	{
		for (int i = 0; i < MyTrailRenderers.Length; i++)
		{
			MyTrailRenderers[i].Clear();
		}
	}
}
