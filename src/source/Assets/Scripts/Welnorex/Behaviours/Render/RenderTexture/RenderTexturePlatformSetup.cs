/*
 * Holds a default and three platform-specific render textures and materials, alongside a camera,
 * renderer, material slot index and raw image. It declares fields only.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenderTexturePlatformSetup : EditorOnlyMonoBehaviour
{
    public Camera Camera;
    public Renderer Renderer;
    public int MaterialIndex;
    public RawImage Image;
    public RenderTexture DefaultRenderTexture;
    public RenderTexture SwitchRenderTexture;
    public RenderTexture PS4RenderTexture;
    public RenderTexture XboxOneRenderTexture;
    public Material DefaultMaterial;
    public Material SwitchMaterial;
    public Material PS4Material;
    public Material XboxOneMaterial;
}
