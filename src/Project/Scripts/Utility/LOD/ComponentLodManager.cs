using UnityEngine;

public class ComponentLodManager : DestroyableMonoBehaviourSingleton<ComponentLodManager>
{
	public GameObject PlayerObjectForComponentLOD;
}
