/*
 * PrefabHolder subtype that adds only a public parameterless constructor.
 */
using UnityEngine;

public class PlatformPrefabHolder : PrefabHolder
{
    public PlatformPrefabHolder() : base() { }
}
