/*
 * Scales colour and float properties on labelled groups of materials by one specification's
 * scalars, and later divides the same scalars back out. Apply stores the specification and Remove
 * acts only for that same instance, so one set of changes is live at a time and OnDestroy can undo
 * it. Specification entries pair with groups by label, and each material in a matching group is
 * edited in place.
 */
using System;
using UnityEngine;

public class MaterialPropertyModifier : DestroyableMonoBehaviourSingleton<MaterialPropertyModifier>
{
	[Serializable]
	public struct MaterialGroup
	{
		public string Label;

		public Material[] Materials;
	}

	public MaterialModMaterialLookupInfo MaterialLookupInfo;

	public MaterialPropertyModifier.MaterialGroup[] MaterialGroups;

	/// <summary>
	/// The specification currently applied, or null; it is the only one Remove will undo.
	/// </summary>
	private MaterialModSpecification mSpecification;

	protected override void OnDestroy()
	{
		if (mSpecification)
		{
			RemoveModificationsToAllMaterials(mSpecification);
		}
		base.OnDestroy();
	}

	public void ApplyModificationsToAllMaterials(MaterialModSpecification specification)
	{
		// Ignored while another specification is applied, so scalars never stack.
		if (mSpecification)
		{
			return;
		}
		ToggleModificationsToAllMaterials(specification, true);
		mSpecification = specification;
	}

	public void RemoveModificationsToAllMaterials(MaterialModSpecification specification)
	{
		// A non-matching specification returns here, so its scalars are never divided out of
		// values they were not multiplied into.
		if (!mSpecification || mSpecification != specification)
		{
			return;
		}
		ToggleModificationsToAllMaterials(specification, false);
		mSpecification = null;
	}

	private void ToggleModificationsToAllMaterials(MaterialModSpecification specification, bool apply)
	{
		// Specifications built for a different lookup asset change nothing.
		if (specification.MaterialLookupInfo != MaterialLookupInfo)
		{
			return;
		}
		for (int i = 0; i < specification.MaterialMods.Length; i++)
		{
			MaterialModSpecification.MaterialMod materialMod = specification.MaterialMods[i];
			for (int j = 0; j < MaterialGroups.Length; j++)
			{
				MaterialPropertyModifier.MaterialGroup materialGroup = MaterialGroups[j];
				// Label equality decides which groups an entry touches.
				if (!(materialGroup.Label != materialMod.AssetLabel))
				{
					ToggleModifications(materialGroup, materialMod, apply);
				}
			}
		}
	}

	private void ToggleModifications(MaterialPropertyModifier.MaterialGroup materialGroup, MaterialModSpecification.MaterialMod materialMod, bool apply)
	{
		for (int i = 0; i < materialGroup.Materials.Length; i++)
		{
			Material material = materialGroup.Materials[i];
			for (int j = 0; j < materialMod.PropertyMods.Length; j++)
			{
				MaterialModSpecification.PropertyMod propertyMod = materialMod.PropertyMods[j];
				// Materials whose shader lacks the property are skipped.
				if (material.HasProperty(propertyMod.Property.Name))
				{
					switch (propertyMod.Property.Type)
					{
					case MaterialPropertyType.ColourRGB:
					{
						// Alpha is left as it is; for example, scalar 2 turns (0.5, 0.2, 0.1, 1)
						// into (1, 0.4, 0.2, 1), and removal divides it back.
						Color color = material.GetColor(propertyMod.Property.Name);
						if (apply)
						{
							color.r *= propertyMod.Scalar;
							color.g *= propertyMod.Scalar;
							color.b *= propertyMod.Scalar;
						}
						else
						{
							color.r /= propertyMod.Scalar;
							color.g /= propertyMod.Scalar;
							color.b /= propertyMod.Scalar;
						}
						material.SetColor(propertyMod.Property.Name, color);
						break;
					}
					case MaterialPropertyType.Float:
					{
						float num = material.GetFloat(propertyMod.Property.Name);
						if (apply)
						{
							num *= propertyMod.Scalar;
						}
						else
						{
							num /= propertyMod.Scalar;
						}
						material.SetFloat(propertyMod.Property.Name, num);
						break;
					}
					}
				}
			}
		}
	}
}
