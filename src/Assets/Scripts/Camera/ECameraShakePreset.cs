public enum ECameraShakePreset
{
    Default = 1,
    GroundPound = 2,
    GroundPoundCharged = 3
}
