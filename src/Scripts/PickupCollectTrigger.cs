/*
 * Marks a player's collect collider and caches the PlayerLogic from its parents.
 */
using UnityEngine;

public class PickupCollectTrigger : MonoBehaviour {

	public PlayerLogic PlayerLogic { get; private set; }

	private void Awake() {
		PlayerLogic = this.GetComponentInParentWithAssert<PlayerLogic>();
	}
}
