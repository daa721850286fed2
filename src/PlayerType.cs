/// <summary>
/// The input players: the main player, the player that reads any input, and the count.
/// </summary>
public enum PlayerType
{
    MainPlayer,
    AnyInput,
    Max
}
