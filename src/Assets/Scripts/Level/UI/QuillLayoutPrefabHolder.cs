/*
 * PrefabHolder subtype that adds only a public parameterless constructor.
 */
using UnityEngine;

public class QuillLayoutPrefabHolder : PrefabHolder
{
    public QuillLayoutPrefabHolder() : base() { }
}
