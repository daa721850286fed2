/// <summary>
/// The kinds of status effect an actor can be under.
/// </summary>
public enum StatusEffectType
{
    None,
    Stun,
    Shield,
    Boost,
    AccelerationScalar,
    ResetToStartState,
    Knockback
}
