/*
 * DoorPrefabHolder subtype that adds only a public parameterless constructor.
 */
using DG.Tweening;

public class Door3DPrefabHolder : DoorPrefabHolder
{
    public Door3DPrefabHolder() : base()
    {
    }
}
