using UnityEngine;

/// <summary>
/// Start fields shared by scene start parameters; T is the concrete subclass, so each gets its own
/// singleton.
/// </summary>
public abstract class SceneStartParametersBase<T> : MonoBehaviourSingleton<T> where T : MonoBehaviourSingleton<T>
{
	// General setting the start transform to spawn at
	public string StartTransform;
	
	// used to set level states for various puzzle/storm etc
	public string StartFSM;
}
