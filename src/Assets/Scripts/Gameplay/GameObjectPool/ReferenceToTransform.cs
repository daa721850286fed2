using System;
using UnityEngine;

[Serializable]
public class ReferenceToTransform: MonoBehaviour
{
	public Transform ReferencedTransform;
}

[Serializable]
public class TransformReference
{
	// Just reference a scene gameObject:
	public ReferenceToTransform IndirectTransformReference;

	// At run time keep a reference to the gameObject directly:
	private Transform _RunTimeTransformReference = null;

	public Transform RunTimeTransformReference
	{
		get
		{
			// Cached on first read and fetched again only if the cached transform becomes null,
			// including when it is destroyed. IndirectTransformReference must be set.
			if (_RunTimeTransformReference == null)
			{
				_RunTimeTransformReference = IndirectTransformReference.ReferencedTransform;
			}
			return _RunTimeTransformReference;
		}
	}
}
