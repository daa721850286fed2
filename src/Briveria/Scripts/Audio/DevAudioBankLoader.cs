/*
 * Singleton component that only holds an AudioBankSetupData asset reference.
 */
using UnityEngine;

public class DevAudioBankLoader : MonoBehaviourSingleton<DevAudioBankLoader>
{
    public AudioBankSetupData AudioBankSetupData;
}
