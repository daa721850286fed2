/*
 * ScriptableObject asset type with no fields of its own.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class ToolSetup3D : ScriptableObject
{

}
