using UnityEngine;

public class ComponentLOD : MonoBehaviour
{
	public enum DistanceFromObjectType
	{
		MainCamera,
		Player
	}

	public DistanceFromObjectType DistanceFrom = DistanceFromObjectType.MainCamera;
	public Behaviour[] Components = new Behaviour[0];
	public float InViewEnableDistance = 120;
	public float NotInViewEnableDistance = 40;

	private void Update()
	{
		Transform from = GetDistanceFromObject();
		if (from == null)
		{
			return;
		}

		Camera camera = Camera.main;
		bool inView = false;
		if (camera != null)
		{
			Vector3 viewportPos = camera.WorldToViewportPoint(transform.position);
			inView = viewportPos.z > 0f && viewportPos.x >= 0f && viewportPos.x <= 1f && viewportPos.y >= 0f && viewportPos.y <= 1f;
		}

		float enableDistance = inView ? InViewEnableDistance : NotInViewEnableDistance;
		bool enable = (from.position - transform.position).sqrMagnitude <= enableDistance * enableDistance;
		SetComponentsEnabled(enable);
	}

	private void OnDisable()
	{
		SetComponentsEnabled(true);
	}

	private Transform GetDistanceFromObject()
	{
		if (DistanceFrom == DistanceFromObjectType.Player)
		{
			ComponentLodManager manager = DestroyableMonoBehaviourSingleton<ComponentLodManager>.instance;
			return manager != null && manager.PlayerObjectForComponentLOD != null ? manager.PlayerObjectForComponentLOD.transform : null;
		}
		return Camera.main != null ? Camera.main.transform : null;
	}

	private void SetComponentsEnabled(bool enable)
	{
		for (int i = 0; i < Components.Length; i++)
		{
			if (Components[i] != null && Components[i].enabled != enable)
			{
				Components[i].enabled = enable;
			}
		}
	}
}
