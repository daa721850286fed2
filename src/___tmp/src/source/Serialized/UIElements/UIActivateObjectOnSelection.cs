/*
 * Keeps ObjectToActivate active only while this element is selected, turning it on at selection
 * and off at deselection.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIActivateObjectOnSelection : MonoBehaviour, ISelectHandler, IDeselectHandler
{
	public GameObject ObjectToActivate;

	private void Awake() { }

	public void OnSelect(BaseEventData eventData)
	{
		ObjectToActivate.SetActive(true);
	}

	public void OnDeselect(BaseEventData eventData)
	{
		ObjectToActivate.SetActive(false);
	}
}
