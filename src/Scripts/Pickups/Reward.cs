/*
 * A ScriptableObject asset describing a reward: the prefab to spawn, large and small icons with a
 * rotation, and optional auto-collect timing and range.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Reward", menuName = "Rewards/Reward")]
public class Reward : ScriptableObject {
    public GameObject RewardPrefab;

    public GameObject RewardIconLarge;
    public GameObject RewardIconSmall;
    public float IconRotation;

    public bool AutoCollect;
    /// <summary>
    /// RewardController schedules the pickup at spawn index i after AutoCollectStartDelay + i *
    /// AutoCollectBetweenDelay.
    /// </summary>
    public float AutoCollectStartDelay;
    public float AutoCollectBetweenDelay;
    public float AutoCollectMaxDistance;
}
