/*
 * Names a material slot on a MaterialManager. It converts to true whenever the reference is
 * non-null.
 */
using UnityEngine;
using System;

[Serializable]
public class RendererMaterialReference
{
	public MaterialManager MaterialManager;
	public int MaterialIndex;

	public static implicit operator bool(RendererMaterialReference value)
	{
		return value != null;
	}
}
