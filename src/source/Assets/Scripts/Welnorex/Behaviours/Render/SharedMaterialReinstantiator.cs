/*
 * Replaces this renderer's shared materials with copies. A static cache keeps one copy per
 * original material across all these components, so an edit to a copy reaches every such object
 * using it but not the asset.
 */
using System.Collections.Generic;
using UnityEngine;

public class SharedMaterialReinstantiator : MonoBehaviour
{
	private static Dictionary<Material, Material> mMaterialCache = new Dictionary<Material, Material>();

	void Awake()
	{
		Renderer renderer = GetComponent<Renderer>();
		if (renderer)
		{
			Material[] materials = renderer.sharedMaterials;
			for (int i = 0; i < materials.Length; ++i)
			{
				Material material = materials[i];
				Material newMaterial = null;

				if (mMaterialCache.TryGetValue(material, out newMaterial) == true)
				{
					materials[i] = newMaterial;
				}
				else
				{
					newMaterial = new Material(material);
					mMaterialCache.Add(material, newMaterial);
					materials[i] = newMaterial;
				}
			}

			renderer.sharedMaterials = materials;
		}
	}
}
