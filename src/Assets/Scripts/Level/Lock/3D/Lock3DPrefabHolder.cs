/// <summary>
/// LockPrefabHolder subtype that adds only a public parameterless constructor.
/// </summary>
public class Lock3DPrefabHolder : LockPrefabHolder
{
    public Lock3DPrefabHolder()
        : base()
    {
    }
}
