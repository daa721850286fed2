using System;

// Collects garbage at moments the player can't see, such as behind a screen fade.
public class GarbageCollectionManager : DestroyableMonoBehaviourSingleton<GarbageCollectionManager>
{
	public void Collect()
	{
		GC.Collect();
	}
}
