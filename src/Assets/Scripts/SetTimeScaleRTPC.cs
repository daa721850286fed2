/*
 * Each frame this pushes the TimeMachine's audio time scale to a Wwise RTPC. It also sets the
 * freeze-time audio state while Time.timeScale is near zero, and clears that state on destroy.
 */
using UnityEngine;

public class SetTimeScaleRTPC : MonoBehaviour
{
    public AK.Wwise.RTPC RTPC;

    /// <summary>
    /// Holds the last state sent, so SetState is only called when the frozen state actually
    /// changes.
    /// </summary>
    private bool mTimeFrozenStateSet;

    private void Awake()
    {
        SetFreezeTimeState(IsTimeFrozen());
    }

    private void Update()
    {
        // Without a TimeMachine, neither the RTPC nor the freeze state is updated.
        if (!TimeMachine.exists)
            return;

        RTPC.SetGlobalValue(TimeMachine.instance.GetTimeScaleForFlags(TimeStateFlag.InfluenceAudio));

        bool isTimeFrozen = IsTimeFrozen();
        if (isTimeFrozen != mTimeFrozenStateSet)
        {
            SetFreezeTimeState(isTimeFrozen);
        }
    }

    private void OnDestroy()
    {
        SetFreezeTimeState(false);
    }

    private bool IsTimeFrozen()
    {
        return Mathf.Approximately(Time.timeScale, 0.0f);
    }

    private void SetFreezeTimeState(bool isTimeFrozen)
    {
        if (isTimeFrozen)
        {
            AudioEngine.SetState((WwiseID)AK.STATES.FREEZE_TIME.GROUP, (WwiseID)AK.STATES.FREEZE_TIME.STATE.ACTIVE);
        }
        else
        {
            AudioEngine.SetState((WwiseID)AK.STATES.FREEZE_TIME.GROUP, AudioEngine.AudioStateNone);
        }

        mTimeFrozenStateSet = isTimeFrozen;
    }
}
