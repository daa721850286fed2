/*
 * Static table of the project's physics layers. Each LayerItem pairs a layer index and name with
 * its precomputed bit mask and inverse mask. Helpers test whether a layer belongs to a LayerMask
 * and build the mask for a raw layer index.
 */
using UnityEngine;

public class Layers
{
    /// <summary>
    /// Value type holding one layer's index, name, single-bit mask and the mask with every bit set
    /// except that one.
    /// </summary>
    public struct LayerItem
    {
        public string Name;
        public int ID;
        public int Mask;
        public int MaskInverse;

        public LayerItem(int layerID, string layerName)
        {
            Name = layerName;
            ID = layerID;
            // Example: ID 11 gives 1 << 11 = 2048.
            Mask = (1 << ID);
            // -1 has all 32 bits set, and XOR clears only this layer's bit. For ID 11 the result
            // is -2049. For ID 31, Mask is int.MinValue and MaskInverse is int.MaxValue.
            MaskInverse = -1 ^ Mask;
        }
    }

    /// <summary>
    /// Indices 3, 6 and 7 have no entry in this table, so each entry states its index explicitly
    /// rather than relying on position.
    /// </summary>
    public static LayerItem LayerDefault = new LayerItem(0, "Default");
    public static LayerItem LayerTransparentFX = new LayerItem(1, "TransparentFX");
    public static LayerItem LayerIgnoreRaycast = new LayerItem(2, "Ignore Raycast");
    public static LayerItem LayerWater = new LayerItem(4, "Water");
    public static LayerItem LayerUI = new LayerItem(5, "UI");

    public static LayerItem LayerUnusedA = new LayerItem(8, "UnusedA");
    public static LayerItem LayerMovable = new LayerItem(9, "Movable");
    public static LayerItem LayerUnusedB = new LayerItem(10, "UnusedB");

    public static LayerItem LayerPlayer = new LayerItem(11, "Player");
    public static LayerItem LayerCollidesWithBackgroundAndItself = new LayerItem(12, "CollidesWithBackgroundAndItself");
    public static LayerItem LayerUnusedC = new LayerItem(13, "UnusedC");
    public static LayerItem LayerEnemy = new LayerItem(14, "Enemy");

    public static LayerItem LayerOnlyCollidesWithPlayer = new LayerItem(15, "OnlyCollidesWithPlayer");
    public static LayerItem LayerDetectionTrigger = new LayerItem(16, "DetectionTrigger");
    public static LayerItem LayerDoesntCollideWithPlayer = new LayerItem(17, "DoesntCollideWithPlayer");
    public static LayerItem LayerThrowable = new LayerItem(18, "Throwable");

    public static LayerItem LayerAudio = new LayerItem(19, "Audio");
    public static LayerItem LayerAttack = new LayerItem(20, "Attack");
    public static LayerItem LayerAttackable = new LayerItem(21, "Attackable");
    public static LayerItem LayerHiddenArea = new LayerItem(22, "HiddenArea");

    public static LayerItem LayerOnlyCollidesWithDetectionTrigger = new LayerItem(23, "OnlyCollidesWithDetectionTrigger");
    public static LayerItem LayerOnlyCollidesWithDynamicGround = new LayerItem(24, "OnlyCollidesWithDynamicGround");
    public static LayerItem LayerGunProjectiles = new LayerItem(25, "GunProjectiles");
    public static LayerItem LayerDynamicGround = new LayerItem(26, "DynamicGround");

    public static LayerItem LayerCollidesWithEnemies = new LayerItem(27, "CollidesWithEnemies");
    public static LayerItem LayerAudioReverb = new LayerItem(28, "AudioReverb");
    public static LayerItem LayerCollidesWithThrowables = new LayerItem(29, "CollidesWithThrowables");
    public static LayerItem LayerOnlyCollidesWithDefault = new LayerItem(30, "OnlyCollidesWithDefault");

    public static LayerItem LayerInteriorObject = new LayerItem(31, "InteriorObject");

    /// <summary>
    /// True when the layer's bit is set in the mask. For example, layer 14 against a mask
    /// containing 16384 is in the mask.
    /// </summary>
    public static bool IsInLayerMask(int layer, LayerMask mask)
    {
        return !(((int)mask & GetMaskForLayer(layer)) == 0);
    }

    /// <summary>
    /// The layer must be in 0..31. C# masks int shift counts to five bits, so 32 would produce the
    /// same mask as layer 0.
    /// </summary>
    public static int GetMaskForLayer(int layer)
    {
        return (1 << layer);
    }
}
