/*
 * PrefabHolder subtype that adds only a public parameterless constructor.
 */
using UnityEngine;

public class SwitchPrefabHolder : PrefabHolder
{
    public SwitchPrefabHolder() : base() { }
}
