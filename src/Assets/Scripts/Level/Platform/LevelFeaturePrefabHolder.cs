/*
 * PrefabHolder subtype that adds only a public parameterless constructor.
 */
using UnityEngine;

public class LevelFeaturePrefabHolder : PrefabHolder
{
    public LevelFeaturePrefabHolder() : base() { }
}
