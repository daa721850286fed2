using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationRumble : MonoBehaviour
{
    [Serializable]
    public class RumbleEffect
    {
        public string Identifier;
        public RumbleData Data;
    }

    public int PlayerId;
    public List<RumbleEffect> Effects = new List<RumbleEffect>();

    private Dictionary<string, int> mContinuousRumbles = new Dictionary<string, int>();

    public void Rumble(string identifier)
    {
        RumbleData data = GetRumbleData(identifier);
        if (data != null && MonoBehaviourSingleton<RumbleManager>.exists)
        {
            MonoBehaviourSingleton<RumbleManager>.instance.Rumble(PlayerId, data);
        }
    }

    public void StartRumble(string identifier)
    {
        RumbleData data = GetRumbleData(identifier);
        if (data != null && !mContinuousRumbles.ContainsKey(identifier) && MonoBehaviourSingleton<RumbleManager>.exists)
        {
            mContinuousRumbles[identifier] = MonoBehaviourSingleton<RumbleManager>.instance.StartContinuousRumble(PlayerId, data);
        }
    }

    public void StopRumble(string identifier)
    {
        int uniqueId;
        if (mContinuousRumbles.TryGetValue(identifier, out uniqueId))
        {
            mContinuousRumbles.Remove(identifier);
            if (MonoBehaviourSingleton<RumbleManager>.exists)
            {
                MonoBehaviourSingleton<RumbleManager>.instance.StopContinuousRumble(PlayerId, uniqueId);
            }
        }
    }

    public void KillRumble(string identifier)
    {
        int uniqueId;
        if (mContinuousRumbles.TryGetValue(identifier, out uniqueId))
        {
            mContinuousRumbles.Remove(identifier);
            if (MonoBehaviourSingleton<RumbleManager>.exists)
            {
                MonoBehaviourSingleton<RumbleManager>.instance.KillRumble(PlayerId, uniqueId);
            }
        }
    }

    private void OnDisable()
    {
        foreach (string identifier in new List<string>(mContinuousRumbles.Keys))
        {
            KillRumble(identifier);
        }
    }

    private RumbleData GetRumbleData(string identifier)
    {
        for (int i = 0; i < Effects.Count; i++)
        {
            if (Effects[i].Identifier == identifier)
            {
                return Effects[i].Data;
            }
        }
        return null;
    }
}
