// Replacement of Wwise: the AkGameObj, AkAudioListener and AkTriggerBase components of the Unity integration.
using System.Collections.Generic;
using UnityEngine;

public class AkGameObj : MonoBehaviour
{
	public bool isStaticObject;
	public bool isEnvironmentAware = true;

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

	public virtual Vector3 GetForward()
	{
		return transform.forward;
	}

	public virtual Vector3 GetUpward()
	{
		return transform.up;
	}
}

[RequireComponent(typeof(AkGameObj))]
public class AkAudioListener : MonoBehaviour
{
	static readonly List<AkAudioListener> s_DefaultListeners = new List<AkAudioListener>();

	public bool isDefaultListener = true;

	public static IList<AkAudioListener> DefaultListeners
	{
		get
		{
			s_DefaultListeners.RemoveAll(l => l == null);
			return s_DefaultListeners.AsReadOnly();
		}
	}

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
