/*
 * Holds a weight value and raises OnDisableGameObject when disabled, except while paused, so
 * WeightScale can drop it.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

public class Weight : MonoBehaviour
{
	public float	Value = 1.0f;

	public	Action<Weight>	OnDisableGameObject;


	private void OnDisable()
	{
		if(Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}

		if(OnDisableGameObject != null)
		{
			OnDisableGameObject(this);
		}
	}
}
