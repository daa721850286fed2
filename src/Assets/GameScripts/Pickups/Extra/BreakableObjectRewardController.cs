/*
 * A reward attached to a breakable object. When the object breaks, the reward prefab spawns if one
 * is set. On disable, a small or large icon is created once under IconParent. The remaining
 * spawnable callbacks do nothing.
 */
using UnityEngine;

public class BreakableObjectRewardController : RewardController, ISpawnableFromBreakableObject
{
    public Transform IconParent;
    public bool LargeIcon;

    private GameObject mRewardIcon;

    /// <summary>
    /// The icon is created on the first disable only, because SetIcon skips the call once
    /// mRewardIcon is set.
    /// </summary>
    public void OnDisable()
    {
        if (LargeIcon)
        {
            SetIcon(Reward.RewardIconLarge);
        }
        else
        {
            SetIcon(Reward.RewardIconSmall);
        }
    }

    public void InitSpawnable()
    {

    }

    public void OnBreakableEnable()
    {
        
    }

    public void OnBreakableDisable(bool isBroken)
    {
        
    }

    public void SpawnFromBreakableObject(Vector3 hitPoint)
    {
        if (Reward.RewardPrefab != null)
        {
            SpawnReward();
        }
    }

    private void SetIcon(GameObject RewardIconPrefab)
    {
        if (RewardIconPrefab && mRewardIcon == null)
        {
            mRewardIcon = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(RewardIconPrefab, IconParent).gameObject;
            // With IconParent unrotated and unscaled, negating its local offset puts the icon at
            // the origin of IconParent's own parent.
            mRewardIcon.transform.localPosition = -IconParent.localPosition;
            
            // Rotating IconParent then swings the icon around IconParent's position by
            // Reward.IconRotation degrees about Z.
            IconParent.localEulerAngles = new Vector3(0f, 0f, Reward.IconRotation);
        }
    }
}
