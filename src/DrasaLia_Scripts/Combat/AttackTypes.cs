/// <summary>
/// Every kind of attack, of the player and of enemies.
/// </summary>
public enum AttackTypes
{
    BasicGround,
    BasicGroundProp,
    JumpOn,
    RollAttack,
    RollRebound,
    GroundPound,
    GroundPoundProp,
    GroundPoundUpgrade,
    GroundPoundUpgradeProp,
    SwimBoost,
    LayleeThrow,
    SharpHead,
    SpikeySnailRoll,
    SpikeySnailNoRoll,
    HomingProjectileDelayed,
    BomberLaser,
    BossGeneric
}
