/*
 * Abstract base for steps that run after the player dies. Each instance registers itself with the
 * PlayerDeathManager singleton in Start and unregisters in OnDestroy, in both cases only when that
 * manager exists. Subclasses implement StartProcess and call NotifyEnd when finished.
 */
using UnityEngine;
using System;

public abstract class PostPlayerDeathProcess : MonoBehaviour
{
	public Action<PostPlayerDeathProcess> mListeners;



	private void Start()
	{
		if( DestroyableMonoBehaviourSingleton<PlayerDeathManager>.exists )
			DestroyableMonoBehaviourSingleton<PlayerDeathManager>.instance.RegisterPostDeathProcess( this );
	}
	private void OnDestroy()
	{
		if( DestroyableMonoBehaviourSingleton<PlayerDeathManager>.exists )
			DestroyableMonoBehaviourSingleton<PlayerDeathManager>.instance.UnregisterPostDeathProcess( this );
	}

	public abstract void StartProcess();

	public void Subscribe( Action<PostPlayerDeathProcess> callback )
	{
		mListeners += callback;
	}
	public void Unsubscribe( Action<PostPlayerDeathProcess> callback )
	{
		mListeners -= callback;
	}
	public void NotifyEnd()
	{
		// Invoking a null delegate would throw, so with no subscribers NotifyEnd does nothing.
		if( mListeners != null )
			mListeners( this );
	}
}
