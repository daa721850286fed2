/*
 * Event parameter types for pickup resets, token resets, unlocks and unlock animations, plus Check
 * Unlock and Check Unlock Anim graph nodes built on the unlock events.
 */
using UnityEngine;

public class PickupsReset : EventParams {
	public bool ReachedCheckpoint;
}

public class TrowzaTokenPickupResetEvent : EventParams {
	public int Identifier;
	public bool HasBeenCollected;
}

public class UnlockedEvent : EventParams {

}

[ParadoxNotion.Design.Name("Check Unlock")]
[ParadoxNotion.Design.Category("Scriptos/Event Dispatcher")]
public class CheckUnlockEvent : CheckEventDispatcherEvent<UnlockedEvent> {
	
}

public class UnlockAnimEvent : EventParams {

}

[ParadoxNotion.Design.Name("Check Unlock Anim")]
[ParadoxNotion.Design.Category("Scriptos/Event Dispatcher")]
public class CheckUnlockAnimEvent : CheckEventDispatcherEvent<UnlockAnimEvent> {

}
