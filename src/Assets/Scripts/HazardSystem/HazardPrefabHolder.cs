/*
 * PrefabHolder subtype that adds only a public parameterless constructor.
 */
using DG.Tweening;
using UnityEngine;

public class HazardPrefabHolder : PrefabHolder
{
    public HazardPrefabHolder() : base()
    {
    }
}
