public enum MarkerType
{
    None,
    Level,
    Paywalls,
    NPC,
    Boss,
    Player,
    Secret,
    Unselectable
}
