using System;
using System.Collections;
using AK.Wwise;

public class AsyncLoaderAudioBankTask : AsyncLoader.LoadTask
{
    private readonly Bank mBank;
    private bool mIsLoaded;

    public AsyncLoaderAudioBankTask(Bank bank)
    {
        mBank = bank;
    }

    public IEnumerator Load()
    {
        mIsLoaded = false;
        AkBankManager.LoadBankAsync(mBank.Name, OnBankLoaded);
        while (!mIsLoaded)
        {
            yield return null;
        }
    }

    private void OnBankLoaded(uint bankID, IntPtr inMemoryBankPtr, AKRESULT result, uint memPoolId, object cookie)
    {
        mIsLoaded = true;
    }

    public void Unload()
    {
        AkBankManager.UnloadBank(mBank.Name);
    }

    public AsyncLoader.LoadType GetLoadType()
    {
        return AsyncLoader.LoadType.AudioBank;
    }

    public override bool Equals(object obj)
    {
        AsyncLoaderAudioBankTask other = obj as AsyncLoaderAudioBankTask;
        return other != null && other.mBank.Name == mBank.Name;
    }

    public override int GetHashCode()
    {
        return mBank.Name.GetHashCode();
    }
}
