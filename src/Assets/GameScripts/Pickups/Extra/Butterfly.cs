/*
 * Keeps the child NavMeshAgent disabled from Awake onward and disables it again whenever the
 * pooled butterfly is returned.
 */
using UnityEngine;
using UnityEngine.AI;

public class Butterfly : MonoBehaviour, IPoolableResponder
{
    NavMeshAgent NavMeshAgent;

	private void Awake()
	{
        NavMeshAgent = this.GetComponentInChildrenWithAssert<NavMeshAgent>();
        NavMeshAgent.enabled = false;
	}

	public void OnReturnedToPool()
	{
        if (NavMeshAgent != null)
        {
            NavMeshAgent.enabled = false;
        }
    }
}
