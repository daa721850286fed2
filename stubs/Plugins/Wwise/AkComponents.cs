// Replacement of Wwise: the AkGameObj, AkAudioListener and AkTriggerBase components of the Unity integration.
using System.Collections.Generic;
using UnityEngine;

public class AkGameObj : MonoBehaviour
{
	public bool isStaticObject;

	protected virtual void Awake()
	{
		AkSoundEngine.RegisterGameObj(gameObject, gameObject.name);
		AkSoundEngine.SetObjectPosition(gameObject, transform);
	}

	protected virtual void Update()
	{
		if (!isStaticObject)
			AkSoundEngine.SetObjectPosition(gameObject, transform);
	}

	protected virtual void OnDestroy()
	{
		AkSoundEngine.UnregisterGameObj(gameObject);
	}

	public virtual Vector3 GetPosition()
	{
		return transform.position;
	}
}

[RequireComponent(typeof(AkGameObj))]
public class AkAudioListener : MonoBehaviour
{
	static readonly List<AkAudioListener> s_DefaultListeners = new List<AkAudioListener>();

	public bool isDefaultListener = true;

	void Awake()
	{
		if (GetComponent<AkGameObj>() == null)
			gameObject.AddComponent<AkGameObj>();
	}

	void OnEnable()
	{
		if (isDefaultListener && !s_DefaultListeners.Contains(this))
			s_DefaultListeners.Add(this);
	}

	void OnDisable()
	{
		s_DefaultListeners.Remove(this);
	}
}

public class AkTriggerBase : MonoBehaviour
{
	public delegate void Trigger(GameObject in_gameObject);

	public Trigger triggerDelegate;
}
