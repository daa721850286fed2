using UnityEngine;

public interface ITriggeredByWind
{
	void OnWindEnterTrigger(Transform windTransform);
	void OnWindExitTrigger(Transform windTransform);
	void OnWindDisabled(OnDisableNotifier onDisableNotifier);
}
