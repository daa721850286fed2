/// <summary>
/// PrefabHolder subtype that also holds a LevelEntrance reference in Logic.
/// </summary>
public class LevelEntrancePrefabHolder : PrefabHolder
{
    public LevelEntrance Logic;
}
