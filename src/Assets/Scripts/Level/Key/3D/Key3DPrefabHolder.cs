/// <summary>
/// KeyPrefabHolder subtype that adds only a public parameterless constructor.
/// </summary>
public class Key3DPrefabHolder : KeyPrefabHolder
{
    public Key3DPrefabHolder()
        : base()
    {
    }
}
