using UnityEngine;

/// <summary>
/// Reward Multiplier that is added to scripetable object rewards
/// </summary>
public class RewardMultiplier : MonoBehaviour
{
    public float Multiplier = 1.0f;

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        // Returns to 1 on every enable except one that happens while paused, so a value set before
        // the pause is kept.
        Multiplier = 1.0f;
    }
}
