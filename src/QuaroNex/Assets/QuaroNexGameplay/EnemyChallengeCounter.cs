/*
 * Counts EnemyKilledEvent notifications, and DoReset zeroes the count through IResettable.
 * Enabling and disabling subscribe and unsubscribe except during pause, so a pause leaves the
 * subscription in place; OnDestroy also unsubscribes.
 */
using UnityEngine;

public class EnemyChallengeCounter : MonoBehaviour, IResettable
{
	int mEnemiesKilledCount;

	// Properties ----------------------------------------------------------------------------------

	public int EnemiesKilledCount
	{
		get { return mEnemiesKilledCount; }
	}

	// Unity Methods -------------------------------------------------------------------------------

	void OnEnable()
	{
		// OnDisable also skips unsubscribing while paused, so skipping here keeps subscriptions
		// paired across a pause.
		if( Singleton<PauseController>.instance.IsPaused )
		{
			return;
		}

		EventDispatcher<EnemyKilledEvent>.Subscribe( OnEnemyKilledEvent );
	}

	void OnDisable()
	{
		if( Singleton<PauseController>.instance.IsPaused )
		{
			return;
		}

		EventDispatcher<EnemyKilledEvent>.Unsubscribe( OnEnemyKilledEvent );
	}

	void OnDestroy()
	{
		EventDispatcher<EnemyKilledEvent>.Unsubscribe( OnEnemyKilledEvent );
	}

	void OnEnemyKilledEvent( EnemyKilledEvent ev )
	{
		mEnemiesKilledCount++;
	}

	public void DoReset()
	{
		mEnemiesKilledCount = 0;
	}
}
