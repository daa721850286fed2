using UnityEngine;

public class DynamicMaterial : MonoBehaviour
{
    public Material[] Materials = new Material[0];
    public Renderer[] Renderers = new Renderer[0];

    public void SetMaterial(int materialIndex)
    {
        if (materialIndex >= 0 && materialIndex < Materials.Length)
        {
            SetMaterial(Materials[materialIndex]);
        }
    }

    public void SetMaterial(Material material)
    {
        if (material == null)
        {
            return;
        }
        if (Renderers == null || Renderers.Length == 0)
        {
            Renderers = GetComponentsInChildren<Renderer>(true);
        }
        for (int i = 0; i < Renderers.Length; i++)
        {
            if (Renderers[i] != null)
            {
                Renderers[i].sharedMaterial = material;
            }
        }
    }
}
