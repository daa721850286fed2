/*
 * ScriptableObject asset type with no fields of its own.
 */
using UnityEngine;

[System.Serializable]
public class ToolSetup2D : ScriptableObject
{



}
