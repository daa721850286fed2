/*
 * Data components and a helper for mesh combining: CombineMeshesActivator holds a list of objects,
 * CombineMeshesBase holds shared settings that the empty CombineMeshes subclass makes attachable,
 * IgnoreCombineMeshes has no members of its own, and TransformComparer wraps a delegate as an
 * IComparer<Transform>.
 */
using UnityEngine;
using System.Collections;

public class CombineMeshesActivator : MonoBehaviour
{
	public System.Collections.Generic.List<GameObject> ObjectsToActivate = new System.Collections.Generic.List<GameObject>();
}

public class CombineMeshes : CombineMeshesBase
{
}

public abstract class CombineMeshesBase : MonoBehaviour
{
	public bool Enabled = true;
	[Tooltip("Combined meshes will not extend beyond a bounding box of this size, causing meshes to be grouped by proximity. Set to 0 to disable")]
	public float MaxCombinedSize = 50f;
	public DevBool DebugMe = false;
}

public class IgnoreCombineMeshes : MonoBehaviour
{
}

public class TransformComparer : System.Collections.Generic.IComparer<Transform>
{
	private System.Func<Transform, Transform, int> mComparer;

	public TransformComparer(System.Func<Transform, Transform, int> comparer)
	{
		mComparer = comparer;
	}

	public int Compare(Transform x, Transform y)
	{
		return mComparer(x, y);
	}
}
