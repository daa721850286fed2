/// <summary>
/// PrefabHolder subtype that adds only a public parameterless constructor.
/// </summary>
public class LockPrefabHolder : PrefabHolder
{
    public LockPrefabHolder()
        : base()
    {
    }
}
