/*
 * Base for enemy add-ons; Awake finds the required controller T among the parents.
 */
using UnityEngine;

public class EnemyExtension<T> : MonoBehaviour where T : EnemyController
{
	public T EnemyController { get; private set; }

	protected virtual void Awake()
	{
		EnemyController = this.GetComponentInParentWithAssert<T>();
	}
}
