/// <summary>
/// PrefabHolder subtype that adds only a public parameterless constructor.
/// </summary>
public class NPCPrefabHolder : PrefabHolder
{
    public NPCPrefabHolder() : base()
    {
    }
}
