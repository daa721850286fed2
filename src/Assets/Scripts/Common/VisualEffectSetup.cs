/*
 * On enable, sets the object's rotation to its parent's or to identity and then optionally
 * unparents it, doing nothing while PauseController reports a pause.
 */
using UnityEngine;

public class VisualEffectSetup : MonoBehaviour 
{
	public bool DetachFromParent = false;
	public bool InheritRotation = true;

	private void OnEnable()
	{
		if(Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}

		if(InheritRotation && transform.parent)
		{
			transform.rotation = transform.parent.rotation;
		}
		else
		{
			transform.rotation = Quaternion.identity;
		}

		// The rotation is set before the detach, so the object keeps the rotation it was just
		// given.
		if(DetachFromParent)
		{
			transform.parent = null;
		}
	}
}
