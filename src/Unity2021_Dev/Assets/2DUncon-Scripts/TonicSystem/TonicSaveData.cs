/*
 * Per-tonic save record. Guid and three progress flags are serialized; overworldTonic and
 * dlcUnlocked are runtime-only.
 */
using System;

[System.Serializable]
public class TonicSaveData
{
    public string guid;
    public bool unlocked;
    public bool purchased;
    public bool viewed;

    [NonSerialized]
    public bool overworldTonic;

    [NonSerialized]
    public bool dlcUnlocked;

    public void UpdateData(TonicSaveData sourceTonicSaveData)
    {
        // Merging only turns flags on. For example, unlocked false merged with true becomes true,
        // and a true flag is never cleared.
        unlocked = unlocked || sourceTonicSaveData.unlocked;
        purchased = purchased || sourceTonicSaveData.purchased;
        viewed = viewed || sourceTonicSaveData.viewed;
    }
}
