/*
 * Base for HUD elements: SetElementActive toggles only the direct children, never the object
 * itself, and IsPermittedToShow returns true unless overridden.
 */
using UnityEngine;

public abstract class HudElementController : MonoBehaviour
{
	public virtual void SetElementActive(bool isActive)
	{
		SetAllChildrenActive(this.gameObject, isActive);
	}

	void SetAllChildrenActive(GameObject gameObject, bool isActive)
	{
		Transform t = gameObject.transform;
		for(int i = 0; i < t.childCount; ++i)
		{
			t.GetChild(i).gameObject.SetActive(isActive);
		}
	}

	public virtual bool IsPermittedToShow()
	{
		return true;
	}
}
