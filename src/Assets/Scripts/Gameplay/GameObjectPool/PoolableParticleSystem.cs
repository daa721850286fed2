/*
 * Pooled object for particle effects. An immediate return stops and clears every child particle
 * system, including inactive ones, before normal pooling. The default return only stops emission,
 * then checks each update through TimedCallbackManager until no system is both playing and alive,
 * and only then pools the object.
 */
using UnityEngine;

public class PoolableParticleSystem: PoolableGameObject
{
	private ParticleSystem[] mParticleSystems = new ParticleSystem[0];

	private System.Action mWaitForParticlesToFadeAction;
	private TimedCallbackManager.TimedCallbackData mTimedCallbackData;

	protected override void Awake()
	{
		base.Awake();
		mParticleSystems = this.GetComponentsInChildrenWithAssert<ParticleSystem>(true);
		mWaitForParticlesToFadeAction = WaitForParticlesToFade;
	}

	public override void ReturnToPool()
	{
		for (int i = 0; i < mParticleSystems.Length; ++i)
		{
			ParticleSystem ps = mParticleSystems[i];
			ps.Stop();
			ps.Clear();
		}

		base.ReturnToPool();
	}

	public override void ReturnToPoolDefaultBehaviour()
	{
		ReturnToPoolAfterFade();
	}

	public void ReturnToPoolAfterFade()
	{
		// A live callback handle means a fade wait is already pending, so repeated calls don't
		// queue a second one.
		if (mTimedCallbackData == false)
		{
			// Immediately stop all particle effects.
			for (int i = 0; i < mParticleSystems.Length; ++i)
			{
				mParticleSystems[i].Stop();
			}

			mTimedCallbackData = TimedCallbackManager.instance.AddUpdateAction(mWaitForParticlesToFadeAction, 0f, false);
		}
	}

	public void OnEnable()
	{
		// While paused, the pooler store toggles objects on and off, so a restart here would fire
		// during that setup.
		if (PauseController.instance.IsPaused)
		{
			return;
		}

		for (int i = 0; i < mParticleSystems.Length; ++i)
		{
			ParticleSystem ps = mParticleSystems[i];
			// Resets the systems to time zero before playing, so a reused instance doesn't resume
			// its previous state.
			ps.Simulate(0f, false, true);
			ps.Play(true);
		}
	}

	public void OnDisable()
	{
		if (PauseController.instance.IsPaused)
		{
			return;
		}

		RemoveUpdateAction();
	}

	private void OnDestroy()
	{
		RemoveUpdateAction();
	}

	private void RemoveUpdateAction()
	{
		if (TimedCallbackManager.exists && mTimedCallbackData)
		{
			TimedCallbackManager.instance.RemoveUpdateAction(mTimedCallbackData);
			mTimedCallbackData = null;
		}
	}

	private void WaitForParticlesToFade()
	{
		for (int i = 0; i < mParticleSystems.Length; ++i)
		{
			ParticleSystem ps = mParticleSystems[i];
			
			// This returns on the first system still playing and alive, so pooling waits for the
			// slowest system.
			while (ps.isPlaying && ps.IsAlive(true))
			{
				return;
			}
		}
	
		ReturnToPool();
		// Clearing the handle after pooling lets a later ReturnToPoolAfterFade schedule a new
		// wait.
		RemoveUpdateAction();
	}
}
