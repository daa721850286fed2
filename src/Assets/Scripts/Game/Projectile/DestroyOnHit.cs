using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Destroy))]
public class DestroyOnHit : MonoBehaviour
{
	public bool				CheckOnTriggerEnter		= true;
	public bool				CheckOnCollisionEnter	= true;
	public GameObject		OnDestroyEffect;
	public List<Collider>	IgnoreColliders			= new List<Collider>();

	private Destroy mDestroy;

	private void Awake()
	{
		mDestroy = GetComponent<Destroy>();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (CheckOnTriggerEnter)
		{
			Hit(other);
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (CheckOnCollisionEnter)
		{
			Hit(collision.collider);
		}
	}

	private void Hit(Collider other)
	{
		if (!enabled || IgnoreColliders.Contains(other) || mDestroy.IsDestroying())
		{
			return;
		}

		if (OnDestroyEffect)
		{
			DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(OnDestroyEffect, transform.position, transform.rotation);
		}

		mDestroy.DestroyObject();
	}
}
