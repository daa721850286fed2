/*
 * Holds a prefab reference and a privately serialized object field, with no behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NestedPrefab : MonoBehaviour
{
	public GameObject Prefab = null;

	[SerializeField]
	private GameObject mInstance = null;
}
