/*
 * Component marking which unlock an object represents. WorldUnlockVarNames maps World to index 0
 * and WorldExtension to index 1; None (-1) has no entry.
 */
using UnityEngine;

public class WorldUnlockState : MonoBehaviour
{
    public enum WorldUnlockType
    {
        None = -1,
        World,
        WorldExtension
    }

    public static string[] WorldUnlockVarNames = new string[] { "worldUnlocked", "extensionUnlocked" };
    public WorldUnlockType UnlockType = WorldUnlockType.None;
}
