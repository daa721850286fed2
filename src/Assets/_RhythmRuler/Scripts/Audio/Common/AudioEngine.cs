using UnityEngine;

public class AudioEngine : MonoBehaviourSingleton<AudioEngine>
{
    [Header("PostEvent")]
    public bool DevLogPostEvent = false;
    [Space(10)]
    public bool DevDrawPostEvent = false;
    [Space(10)]
    public bool DevMutePostEvent = false;

    [Header("Bank Loading")]
    public bool DevLogLoadBank = false;
    public bool DevLogUnloadBank = false;

    [Header("Misc")]
    public bool DevLogSetSwitch             = false;
    public bool DevLogSetRTPCValue          = false;
    public bool DevLogSetState              = false;

    public float DevDrawPostEventDuration = 0.25f;

    public static WwiseID EventPlayGameOver = new WwiseID("Play_Game_Over");

    public static WwiseID AudioStateNone = new WwiseID("None");

    // =======================================================================
    public static uint PostEvent(WwiseID eventID, GameObject in_gameObjectID)
    {
        return AkSoundEngine.PostEvent((uint)eventID, in_gameObjectID);
    }

    // =======================================================================
    public static void SetSwitch(WwiseID switchGroupID, WwiseID switchID, GameObject in_gameObjectID)
    {
#if UNITY_EDITOR
        if (instance.DevLogSetSwitch)
            Debug.Log(switchGroupID + " = " + switchID + "" + (in_gameObjectID.GetNull() ? "" : "  " + in_gameObjectID), in_gameObjectID);
#endif

        AkSoundEngine.SetSwitch((uint)switchGroupID, (uint)switchID, in_gameObjectID);
    }

    // =======================================================================
    public static AKRESULT SetRTPCValue(WwiseID rtpcID, float in_value)
    {
#if UNITY_EDITOR
        if (instance.DevLogSetRTPCValue)
            Debug.Log(rtpcID + " = " + in_value);
#endif

        return AkSoundEngine.SetRTPCValue((uint)rtpcID, in_value);
    }

    // =======================================================================
    public static AKRESULT SetRTPCValue(WwiseID rtpcID, float in_value, GameObject in_gameObjectID)
    {
#if UNITY_EDITOR
        if (instance.DevLogSetRTPCValue)
            Debug.Log(rtpcID + " = " + in_value + "" + (in_gameObjectID.GetNull() ? "" : "  " + in_gameObjectID), in_gameObjectID);
#endif

        return AkSoundEngine.SetRTPCValue((uint)rtpcID, in_value, in_gameObjectID);
    }

    // =======================================================================
    public static AKRESULT SetState(WwiseID stateGroupID, WwiseID stateID)
    {
#if UNITY_EDITOR 
        if (instance.DevLogSetState)
            Debug.Log( stateGroupID + " = " + stateID);
#endif

        return AkSoundEngine.SetState((uint)stateGroupID, (uint)stateID);
    }

    public static void LoadBank(string bankName, bool loadAsynchronous)
    {
#if UNITY_EDITOR
        if (instance.DevLogLoadBank)
            Debug.Log("Loading bank: " + bankName);
#endif

        if (loadAsynchronous)
        {
            AkBankManager.LoadBankAsync(bankName, null);
        }
        else
        {
            AkBankManager.LoadBank(bankName, false, false);
        }
    }

    public static void UnloadBank(string bankName)
    {
#if UNITY_EDITOR
        if (instance.DevLogUnloadBank)
            Debug.Log("Unloading bank: " + bankName);
#endif

        AkBankManager.UnloadBank(bankName);
    }
}
