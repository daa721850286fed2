/// <summary>
/// PrefabHolder subtype that adds only a public parameterless constructor.
/// </summary>
public class KeyPrefabHolder : PrefabHolder
{
    public KeyPrefabHolder()
        : base()
    {
    }
}
