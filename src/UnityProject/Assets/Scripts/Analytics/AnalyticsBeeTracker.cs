/*
 * Records the player's x and y each time the player's armour drops, and sends them in batches to
 * AnalyticsEngine as one hex string under the "lost_bees" custom event. A batch is sent when 20
 * positions fill the buffer, when a boss is killed, or when the level end sequence starts. Awake
 * subscribes to these three events and OnDestroy removes each subscription.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsBeeTracker : MonoBehaviour
{
    PlayerLogic mPlayerLogic;
    /// <summary>
    /// Indexes floats, not bees: it grows by 2 per hit, one slot for x and one for y.
    /// </summary>
    int mCurrentBee = 0;
    /// <summary>
    /// 20 bees times two coordinates gives 40 floats.
    /// </summary>
    float[] mPoints = new float[sBeesPerEvent * 2];
    /// <summary>
    /// 40 floats times 4 bytes gives 160 bytes.
    /// </summary>
    byte[] mBytes = new byte[sBeesPerEvent * 2 * sizeof(float)];
    Dictionary<string, object> mEventData = new Dictionary<string, object>();

    static readonly int sBeesPerEvent = 20;

    void Awake()
    {
        mPlayerLogic = this.GetComponentInParentWithAssert<PlayerLogic>();
        mPlayerLogic.MyObjectEventDispatcher.Subscribe<HealthArmourAlteredEvent>(OnBeeShieldAltered);
        EventDispatcher<BossKilledEvent>.Subscribe(OnBossKilledEvent);
        EventDispatcher<LevelEndSequenceStartedEvent>.Subscribe(OnLevelEndSequenceStarted);
    }
 
    void OnDestroy()
    {
        mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<HealthArmourAlteredEvent>(OnBeeShieldAltered);
        EventDispatcher<BossKilledEvent>.Unsubscribe(OnBossKilledEvent);
        EventDispatcher<LevelEndSequenceStartedEvent>.Unsubscribe(OnLevelEndSequenceStarted);
    }
    void SendEvent()
    {
        // No hits since the last send means nothing is reported.
        if(mCurrentBee == 0)
        {
            return;
        }
        // Copies all 160 bytes every time, so the slots past mCurrentBee still hold whatever an
        // earlier batch left there, or zeros on first use.
        Buffer.BlockCopy(mPoints, 0, mBytes, 0, mBytes.Length);
        // BitConverter writes bytes as "AB-CD-..."; dropping the dashes leaves 320 hex characters.
        string data = BitConverter.ToString(mBytes).Replace("-", string.Empty);
        mEventData["positions"] = data;
        MonoBehaviourSingleton<AnalyticsEngine>.instance.TriggerCustomEvent("lost_bees", AnalyticsEngine.EventTrigger.BeeLoss, mEventData);
        // The next hit writes to slot 0 again.
        mCurrentBee = 0;
    }

    void OnBeeShieldAltered(HealthArmourAlteredEvent obj)
    {
        //get only fired when damaged, so only record those events and don't clean up.
        if(obj.NewArmour >= obj.PreviousArmour)
        {
            return;
        }
        // Example: the third hit writes mPoints[4] and mPoints[5] and leaves mCurrentBee at 6. The
        // twentieth hit brings it to 40 and sends the batch. The z coordinate is not recorded.
        mPoints[mCurrentBee] = mPlayerLogic.transform.position.x;
        mPoints[mCurrentBee + 1] = mPlayerLogic.transform.position.y;
        mCurrentBee += 2;
        if(mCurrentBee >= mPoints.Length )
        {
            SendEvent();
        }
    }

    public void OnBossKilledEvent(BossKilledEvent ev)
    {
        //need to cleanup when boss is killed.
        SendEvent();
    }

    public void OnLevelEndSequenceStarted(LevelEndSequenceStartedEvent ev)
    {
        //need to cleanup when the level ends.
        SendEvent();
    }
}
