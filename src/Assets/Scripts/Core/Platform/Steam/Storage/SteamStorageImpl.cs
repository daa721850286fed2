/*
 * Stores save slots and the profile as files in Steam Remote Storage. SaveData and LoadData start
 * an asynchronous Steam request, bind its handle to a CallResult and poll m_asyncComplete, which
 * the matching handler sets together with m_asyncResult and, for reads, m_loadedData; m_busy makes
 * these two coroutines run one at a time. CheckData and DeleteData finish synchronously: they
 * invoke the callback, return a null enumerator and neither wait for nor set m_busy. The
 * otherApplicationId argument is not used.
 */
using System.Collections;
using Steamworks;

public class SteamStorageImpl : StorageImpl
{
    /// <summary>
    /// Buffer filled by the read handler; passed to the LoadData callback and then dropped.
    /// </summary>
    private byte[] m_loadedData;
    private bool m_busy;
    private bool m_asyncResult;
    private bool m_asyncComplete;

    /// <summary>
    /// These deliver the async outcome when the system manager pumps Steam callbacks; Set ties each
    /// one to the current request's handle.
    /// </summary>
    private CallResult<Steamworks.RemoteStorageFileWriteAsyncComplete_t> m_RemoteStorageFileWriteAsyncComplete;
    private CallResult<Steamworks.RemoteStorageFileReadAsyncComplete_t> m_RemoteStorageFileReadAsyncComplete;

    public SteamStorageImpl()
    {
        // Callback Results
        m_RemoteStorageFileWriteAsyncComplete = Steamworks.CallResult<Steamworks.RemoteStorageFileWriteAsyncComplete_t>.Create(OnRemoteStorageFileWriteAsyncComplete);
        m_RemoteStorageFileReadAsyncComplete = Steamworks.CallResult<Steamworks.RemoteStorageFileReadAsyncComplete_t>.Create(OnRemoteStorageFileReadAsyncComplete);
    }

    void OnRemoteStorageFileWriteAsyncComplete(Steamworks.RemoteStorageFileWriteAsyncComplete_t pCallback, bool bIOFailure)
    {
        if (pCallback.m_eResult != Steamworks.EResult.k_EResultOK
        || bIOFailure)
        {
            if (bIOFailure)
            {
                // No communication, sync later
            }

            // Either a failed result code or an I/O failure reports false.
            m_asyncResult = false;
        }
        else
        {
            m_asyncResult = true;
        }

        m_asyncComplete = true;
    }

    void OnRemoteStorageFileReadAsyncComplete(Steamworks.RemoteStorageFileReadAsyncComplete_t pCallback, bool bIOFailure)
    {
        if (pCallback.m_eResult != Steamworks.EResult.k_EResultOK
        || bIOFailure)
        {
            if (bIOFailure)
            {
                // No communication, sync later
            }

            m_asyncResult = false;
        }
        else
        {
            // Copy data
            m_loadedData = new byte[pCallback.m_cubRead];
            // The buffer is sized to exactly the bytes Steam read, and the copy call's return
            // value becomes the result.
            m_asyncResult = Steamworks.SteamRemoteStorage.FileReadAsyncComplete(pCallback.m_hFileReadAsync, m_loadedData, pCallback.m_cubRead);
        }

        m_asyncComplete = true;
    }

    /// <summary>
    /// Any negative slot, which covers both ProfileSlot and ToyboxSlot, maps to profile.dat;
    /// otherwise slot 2 becomes slot-patch-2.dat, or slot2.dat when isBaseGameSlot is true.
    /// </summary>
    string GetFilePath(int slot, bool isBaseGameSlot)
    {
        if (slot < 0)
            return "profile.dat";

        string versionName = GetSlotVersionName(isBaseGameSlot);
        return string.Format("slot{0}{1}.dat", versionName, slot);
    }

    public override bool IsBusy()
    {
        return m_busy;
    }

    public override IEnumerator CheckData(int slot, bool isBaseGameSlot, System.Action<bool> callback, string otherApplicationId = null)
    {
        bool result = false;
        if (SteamSystemManager.Initialized)
        {
            string path = GetFilePath(slot, isBaseGameSlot);
            if (path != string.Empty
            && Steamworks.SteamRemoteStorage.FileExists(path))
            {
                result = true;
            }
        }

        callback(result);
        return null;
    }

    public override IEnumerator SaveData(int slot, byte[] data, System.Action<bool> callback)
    {
        while (m_busy)
        {
            yield return null;
        }

        m_busy = true;

        m_asyncResult = false;
        if (SteamSystemManager.Initialized)
        {
            // Writes always use the non-base file name, since this method takes no isBaseGameSlot
            // argument.
            string path = GetFilePath(slot, false);
            // Null or empty data skips the write and reports false.
            if (path != string.Empty
            && data != null
            && data.Length > 0)
            {
                m_asyncComplete = false;
                SteamAPICall_t handle = Steamworks.SteamRemoteStorage.FileWriteAsync(path, data, (uint)data.Length);
                // An invalid handle means nothing was queued, so the coroutine reports false
                // without waiting.
                if (handle != SteamAPICall_t.Invalid)
                {
                    m_RemoteStorageFileWriteAsyncComplete.Set(handle);
                    while (!m_asyncComplete)
                    {
                        yield return null;
                    }
                }
                else
                {
                    m_asyncResult = false;
                }
            }
        }

        // The callback runs before m_busy is cleared.
        callback(m_asyncResult);
        m_busy = false;
    }

    public override IEnumerator LoadData(int slot, bool isBaseGameSlot, System.Action<bool, byte[]> callback, string otherApplicationId = null)
    {
        while (m_busy)
        {
            yield return null;
        }

        m_busy = true;

        m_asyncResult = false;
        m_loadedData = null;
        if (SteamSystemManager.Initialized)
        {
            string path = GetFilePath(slot, isBaseGameSlot);
            if (path != string.Empty)
            {
                // The whole file is read in one request, from offset 0 with the size Steam
                // reports.
                int size = Steamworks.SteamRemoteStorage.GetFileSize(path);

                m_asyncComplete = false;
                SteamAPICall_t handle = Steamworks.SteamRemoteStorage.FileReadAsync(path, 0, (uint)size);
                if (handle != SteamAPICall_t.Invalid)
                {
                    m_RemoteStorageFileReadAsyncComplete.Set(handle);
                    while (!m_asyncComplete)
                    {
                        yield return null;
                    }
                }
                else
                {
                    m_asyncResult = false;
                }
            }
        }

        // The caller gets the buffer only on success and null otherwise; the reference is dropped
        // afterwards, so the caller keeps the only one.
        callback(m_asyncResult, m_asyncResult ? m_loadedData : null);

        m_loadedData = null;
        m_busy = false;
    }

    public override IEnumerator DeleteData(int slot, bool isBaseGameSlot, System.Action<bool> callback)
    {
        bool result = false;
        if (SteamSystemManager.Initialized)
        {
            string path = GetFilePath(slot, isBaseGameSlot);
            if (path != string.Empty)
            {
                result = Steamworks.SteamRemoteStorage.FileDelete(path);
            }
        }

        callback(result);
        return null;
    }
}
