/*
 * Asset holding an array of sprites, creatable from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Briveria/Sprite List", fileName = "SpriteList.asset", order = 1000)]
public class SpriteList : ScriptableObject
{
    public Sprite[] data;
}
