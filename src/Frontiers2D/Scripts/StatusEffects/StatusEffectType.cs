// The kinds of status effect an actor can be under.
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
