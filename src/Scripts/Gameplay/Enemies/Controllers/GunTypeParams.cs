/*
 * Asset that groups a gun's material, firing mode and launcher settings. GunController applies
 * them on enable.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/Gun Type Params")]
public class GunTypeParams : ScriptableObject
{
    public Material Material;
    public GunType Type;
    public ProjectileLauncherParams LauncherParams;
}
