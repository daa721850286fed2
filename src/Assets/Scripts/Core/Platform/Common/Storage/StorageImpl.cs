using System;
using System.Collections;

public abstract class StorageImpl
{
    /// <summary>
    /// Reserved non-numbered slots. SteamStorageImpl sends every negative slot to the same
    /// "profile.dat" file.
    /// </summary>
    public const int ProfileSlot = -1;
    public const int ToyboxSlot = -2;

    public abstract bool IsBusy();
    public abstract IEnumerator CheckData(int slot, bool isBaseGameSlot, Action<bool> callback, string otherApplicationId = null);
    public abstract IEnumerator SaveData(int slot, byte[] data, Action<bool> callback);
    public abstract IEnumerator LoadData(int slot, bool isBaseGameSlot, Action<bool, byte[]> callback, string otherApplicationId = null);
    public abstract IEnumerator DeleteData(int slot, bool isBaseGameSlot, Action<bool> callback);

    public virtual void Update() { }

    /// <summary>
    /// These overloads always address the non-base-game (patch) copy of a slot.
    /// </summary>
    public IEnumerator CheckData(int slot, Action<bool> callback) { return CheckData(slot, false, callback); }
    public IEnumerator LoadData(int slot, Action<bool, byte[]> callback) { return LoadData(slot, false, callback); }
    public IEnumerator DeleteData(int slot, Action<bool> callback) { return DeleteData(slot, false, callback); }

    protected string GetSlotVersionName(bool isBaseGameSlot)
    {
        // This goes into file names: slot 2 gives "slot2.dat" for the base game and
        // "slot-patch-2.dat" otherwise.
        return isBaseGameSlot ? string.Empty : "-patch-";
    }

    /// <summary>
    /// Import saves from another application with the same savegame advanced features, returns if the operation has succeeded.
    /// You must call EndImport after using all ImportSaves.
    /// </summary>
    public virtual IEnumerator BeginImport(string applicationId, Action<bool> callback)
    {
        // The default has nothing to prepare, so it reports success at once.
        callback(true);
        yield return null;
    }

    /// <summary>
    /// End the use of import savees.
    /// </summary>
    public virtual void EndImport()
    {

    }

    /// <summary>
    /// Import a save slot from another application with the same savegame advanced features. Returns operation result.
    /// </summary>
    public virtual IEnumerator ImportSaveSlot(int slot, string applicationId, Action<bool> callback)
    {
        // Copies a slot from another application into the same slot here. A failed check, load or
        // save, or an empty read, leaves the result false, and the callback always runs exactly
        // once.
        bool didImportSlot = false;

        bool checkResult = false;
        yield return CheckData(slot, false, (bool _result) => { checkResult = _result; }, applicationId);
        if (checkResult)
        {
            bool loadResult = false;
            byte[] data = null;
            yield return LoadData(slot, false, (bool _result, byte[] _data) => { loadResult = _result; data = _data; }, applicationId);
            if (loadResult && data.Length > 0)
            {
                bool saveResult = false;
                yield return SaveData(slot, data, (bool _result) => { saveResult = _result; });
                if (saveResult)
                {
                    didImportSlot = true;
                }
            }
        }

        callback(didImportSlot);
    }
}
