/*
 * Asset that configures PlayerDropQuills: the spawned prefab, its offset in the player's local
 * space, and the drop range.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerDropQuills", menuName = "StatusEffects/PlayerDropQuills")]
[System.Serializable]
public class PlayerDropQuillsData : PlayerStatusEffectData
{
    public PlayerDropQuills DefaultStatusEffect;

    public GameObject QuillsLossPrefab;
    public Vector3 Offset;
    /// <summary>
    /// The minimum and maximum are counted in points and multiplied by the player's value per
    /// collection.
    /// </summary>
    public int QuillsDroppedMin;
    public int QuillsDroppedMax;
    
    private void OnEnable()
    {
        DefaultStatusEffect = new PlayerDropQuills(this);
    }

    public override StatusEffect CreateStatusEffect()
    {
        DefaultStatusEffect.Reset();

        return DefaultStatusEffect;
    }
}
