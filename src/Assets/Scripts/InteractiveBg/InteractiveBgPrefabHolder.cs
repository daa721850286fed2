/*
 * PrefabHolder subtype that adds only a public parameterless constructor.
 */
using UnityEngine;

public class InteractiveBgPrefabHolder : PrefabHolder
{
    #region Constructors

    public InteractiveBgPrefabHolder() : base() { }

    #endregion
}
