/*
 * PrefabHolder subtype that adds only a public parameterless constructor.
 */
using UnityEngine;

public class ZipwirePrefabHolder : PrefabHolder
{
    #region Constructor

    public ZipwirePrefabHolder() : base() { }

    #endregion Constructor
}
