/// <summary>
/// A single level state by index (the old serialised form): value i is LevelState bit 1 << i.
/// </summary>
public enum LevelStateEnum
{
    State1,
    State2,
    State3,
    State4,
    State5
}
