/// <summary>
/// The states a level can be entered in, as flags; None (no state set up) first, then one bit per state.
/// </summary>
[System.Flags]
public enum LevelState
{
    None = 0,
    State1 = 1 << 0,
    State2 = 1 << 1,
    State3 = 1 << 2,
    State4 = 1 << 3,
    State5 = 1 << 4
}
