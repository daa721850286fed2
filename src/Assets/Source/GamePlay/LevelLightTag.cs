/*
 * Asset that labels LevelLights for tag lookups, created from the Tags/LevelLightTag menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelLightTag", menuName = "Tags/LevelLightTag")]
public class LevelLightTag : Tag
{
}
