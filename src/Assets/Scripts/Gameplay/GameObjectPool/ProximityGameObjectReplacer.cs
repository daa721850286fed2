/*
 * When a Player-tagged collider enters the trigger, SourceObject is hidden and a replacement is
 * shown. The replacement is either a pooled copy of ReplacementObject or the ReplacementObject
 * scene object itself. When the player leaves, the copy is returned to the pool or the scene
 * object is hidden, and SourceObject is shown again.
 */
using UnityEngine;

public class ProximityGameObjectReplacer : MonoBehaviour
{
	public GameObject SourceObject;
	public GameObject ReplacementObject;
	public bool ReplacementObjectIsPoolablePrefab = true;
	public bool ParentToSelfOnReplacement = true;

	private PoolableGameObject mPoolableReplacementObject = null;

	private void OnTriggerEnter( Collider other )
	{
		if (other.CompareTag("Player"))
		{
			// Stops a second enter from taking another pooled copy while one is out; the
			// scene-object path leaves this null.
			if (mPoolableReplacementObject == null)
			{
				Transform parent = (ParentToSelfOnReplacement) ? transform : null;

				if (ReplacementObjectIsPoolablePrefab)
				{
					// The copy takes the source's scale and world pose. Because relativeToParent
					// is false, the position stays in world space even when parented here.
					mPoolableReplacementObject = GameObjectPooler.instance.GetPooledGameObject(prefab:ReplacementObject,
																							   targetPosition:SourceObject.transform.position,
																							   targetRotation:SourceObject.transform.rotation,
																							   targetScale:SourceObject.transform.localScale,
																							   targetParent:parent,
																							   relativeToParent:false,
																							   activate:true);
				}
				else
				{
					ReplacementObject.SetActive(true);
				}

				SourceObject.SetActive(false);
			}
		}
	}

	private void OnTriggerExit( Collider other )
	{
		if (other.CompareTag("Player"))
		{
			if (mPoolableReplacementObject)
			{
				mPoolableReplacementObject.ReturnToPool();
				mPoolableReplacementObject = null;
			}
			else
			{
				ReplacementObject.SetActive(false);
			}
			
			SourceObject.SetActive(true);
		}
	}
}
