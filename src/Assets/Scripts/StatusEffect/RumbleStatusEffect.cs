/// <summary>
/// Status effect that triggers a rumble from its RumbleStatusEffectData and then returns false, so
/// StatusEffects never stores it.
/// </summary>
public class RumbleStatusEffect : StatusEffect
{
	public RumbleStatusEffect(StatusEffectData data)
		: base(data)
	{
	}

	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		MonoBehaviourSingleton<RumbleManager>.instance.Rumble(0, ((RumbleStatusEffectData)mBaseData).RumbleData);
		return false;
	}
}
