/*
 * PrefabHolder subtype that adds only a public parameterless constructor.
 */
using UnityEngine;

public class GrappleCannonPrefabHolder : PrefabHolder
{
    public GrappleCannonPrefabHolder() : base()
    {
    }
}
