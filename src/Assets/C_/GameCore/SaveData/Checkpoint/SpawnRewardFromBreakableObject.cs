/*
 * Lets a breakable object spawn a reward: InitSpawnable leaves this object inactive, and
 * SpawnFromBreakableObject reactivates it and enables the reward at this transform's position, not
 * hitPoint.
 */
using UnityEngine;

[RequireComponent(typeof(SpawnReward))]
public class SpawnRewardFromBreakableObject : MonoBehaviour, ISpawnableFromBreakableObject
{
    private SpawnReward mSpawnReward;

    public void InitSpawnable()
    {
        mSpawnReward = this.GetComponentWithAssert<SpawnReward>();
        // Activating once before hiding lets the components run their first activation callbacks.
        gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

	public void OnBreakableDisable (bool isBroken)
	{
	}

	public void OnBreakableEnable ()
	{
	}

	public virtual void SpawnFromBreakableObject (Vector3 hitPoint)
	{
        gameObject.SetActive(true);
        mSpawnReward.EnableReward(transform.position);
	}
}
