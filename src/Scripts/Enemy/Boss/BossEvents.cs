/*
 * Event parameter types for boss happenings. None carries data except the throw event, which names
 * the thrown pickup, and CheckBossAttackedEvent checks for BossAttackedEvent.
 */
using UnityEngine;

public class BossStunnedEndEvent : EventParams {

}

public class BossRecoveredEvent : EventParams {
	
}

public class BossKilledEvent : EventParams {
	
}

public class BossStunnedEvent : EventParams {
	
}

public class BossAttackedEvent : EventParams {

}

public class CheckBossAttackedEvent : CheckEventDispatcherEvent<BossAttackedEvent> { }

public class BossThrowEvent : EventParams {
	public ThrowablePickup Throwable;
}
