/*
 * PrefabHolder subtype that adds only a public parameterless constructor.
 */
using UnityEngine;

public class ThrowablePrefabHolder : PrefabHolder
{
    #region Constructor

    public ThrowablePrefabHolder() : base() { }

    #endregion Constructor
}
