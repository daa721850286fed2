/// <summary>
/// Event payload naming a status effect type and whether it was activated or, as
/// StatusEffect.Deactivate sends it, deactivated.
/// </summary>
public class StatusEffectStateChangedEvent : EventParams
{
	public StatusEffectType mEffectType;

	public bool mActivated = true;

	public StatusEffectStateChangedEvent()
	{
	}

	public StatusEffectStateChangedEvent(StatusEffectType effectType, bool activated = true)
	{
		mEffectType = effectType;
		mActivated = activated;
	}
}
