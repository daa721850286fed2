/*
 * Status effect that, on activation, resets the first IControllable found on the owner or its
 * parents to its start state.
 */
using System.Linq;

public class ResetToStartStateStatusEffect : StatusEffect
{
    public ResetToStartStateStatusEffect(StatusEffectData data) : base(data)
    {
    }

	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		base.Activate(owner, hitInfo);

		var controllables = mOwner.gameObject.FindInterfacesOnObjectAndParents(typeof(IControllable));
		if (controllables.Any())
		{
			var iControllable = controllables[0] as IControllable;
			iControllable.ResetStateToStartState();
		}

		// Reports success whether or not a controllable was found.
		return true;
	}
}
