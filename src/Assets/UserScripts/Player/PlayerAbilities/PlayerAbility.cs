/*
 * Base asset for player abilities; all four hooks are empty virtuals that subclasses override as
 * needed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerAbility", menuName = "PlayerAbility/PlayerAbility")]
public class PlayerAbility : ScriptableObject
{
	public virtual void Initialise(PlayerAbilities owner)
	{
	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void Activate()
	{
	}

	public virtual void Deactivate()
	{
	}
}
