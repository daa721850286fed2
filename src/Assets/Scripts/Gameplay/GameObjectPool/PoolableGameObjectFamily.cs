using UnityEngine;
using System.Collections.Generic;

public class PoolableGameObjectFamily: PoolableGameObject
{
	public List<Transform> TransformsToReset; // Loads up our original transforms.

	public bool TransformsToResetAreLocal;

	public bool ResetParentGameObject = true;

	// NOTE: We store these off as instances, because the prefab values are overwritten by scale animations
	private List<Vector3> mOriginalPositions = new List<Vector3>();
	private List<Quaternion> mOriginalRotations = new List<Quaternion>();
	private List<Vector3> mOriginalScales = new List<Vector3>();

	private Vector3 mOriginalParentScale;

	protected override void Awake()
	{
		base.Awake();

		// Store off original transforms.
		for (int i = 0; i < TransformsToReset.Count; i++)
		{
			Transform t = TransformsToReset[i];
			// World or local space is chosen once here. ReturnToPool restores in the space given
			// by the flag at that time, so the flag must not change after Awake.
			mOriginalPositions.Add((TransformsToResetAreLocal == false) ? t.position : t.localPosition);
			mOriginalRotations.Add((TransformsToResetAreLocal == false) ? t.rotation : t.localRotation);
			// Scale is always stored and restored as local.
			mOriginalScales.Add(t.localScale);
		}

		// Grab parent scale without this component because its not loaded into scene.
		if (ResetParentGameObject)
		{
			// When ResetParentGameObject is false, this stays zero and is never used.
			mOriginalParentScale = transform.localScale;
		}
	}

	public override void ReturnToPool()
	{
		// Restore defaults.
		if (ResetParentGameObject)
		{
			// The pooler is only a temporary parent, because base.ReturnToPool sets the parent to
			// null again.
			transform.parent = GameObjectPooler.instance.transform;
			transform.position = Vector3.zero;
			transform.rotation = Quaternion.identity;
			transform.localScale = mOriginalParentScale;
		}

		// Restore transforms.
		for (int i = 0; i < TransformsToReset.Count; i++)
		{
			if (TransformsToResetAreLocal)
			{
				TransformsToReset[i].localPosition = mOriginalPositions[i];
				TransformsToReset[i].localRotation = mOriginalRotations[i];
				TransformsToReset[i].localScale = mOriginalScales[i];
			}
			else
			{
				TransformsToReset[i].position = mOriginalPositions[i];
				TransformsToReset[i].rotation = mOriginalRotations[i];
				TransformsToReset[i].localScale = mOriginalScales[i];
			}
		}

		base.ReturnToPool();
	}
}
