/// <summary>
/// Base for player effects: once the base activation succeeds, it caches the owner's PlayerLogic
/// for subclasses and fails if there is none.
/// </summary>
public class PlayerStatusEffect : StatusEffect
{
	protected PlayerLogic mPlayerLogic;

	public PlayerStatusEffect(StatusEffectData data) : base(data)
	{
	}

	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		if (base.Activate(owner, hitInfo))
		{
			mPlayerLogic = owner.GetComponent<PlayerLogic>();
			return mPlayerLogic != null;
		}
		return false;
	}
}
