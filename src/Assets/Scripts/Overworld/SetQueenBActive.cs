using UnityEngine;

// Sets QeenB Gameobject to active or inactive depending on if the towers have been raised
// event is fired on hivory controller
public class SetQueenBActive : MonoBehaviour
{
	/// <summary>
	/// Subscribing in Awake rather than OnEnable keeps the handler live while the object is
	/// inactive, so the event can reactivate it.
	/// </summary>
	void Awake()
	{
		EventDispatcher<TurnQueenBOffHivoryTowers>.Subscribe(OnTurnQueenBOffHivoryTowers);
	}

	void OnDestroy()
	{
		EventDispatcher<TurnQueenBOffHivoryTowers>.Unsubscribe(OnTurnQueenBOffHivoryTowers);
	}

	void OnTurnQueenBOffHivoryTowers(TurnQueenBOffHivoryTowers ev)
	{
		// TurnOff true hides the object; false shows it again.
		gameObject.SetActive(!ev.TurnOff);
	}
}
