using System;

/// <summary>
/// Collects garbage at moments the player can't see, such as behind a screen fade.
/// </summary>
public class GarbageCollectionManager : DestroyableMonoBehaviourSingleton<GarbageCollectionManager>
{
	public void Collect()
	{
		GC.Collect();
	}
}
