/*
 * Names a material property and whether it is read as colour or float.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Property", menuName = "MaterialMod/Property")]
public class MaterialModProperty : ScriptableObject
{
	public string Name;

	public MaterialPropertyType Type;
}
