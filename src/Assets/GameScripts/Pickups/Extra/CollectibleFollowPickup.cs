/*
 * A pickup that hands its follower object to the collecting player. On collect, it sets the
 * follower's FollowList and Identifier, then activates it. On each unpaused enable, it moves the
 * follower to the pickup's transform and hides it again.
 */
using UnityEngine;

public class CollectibleFollowPickup : BasePickup
{
    public CollectibleFollow CollectibleFollow;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        ResetCollectibleFollow();
    }

    public override void Collect(PlayerLogic player)
    {
        base.Collect(player);

        // The list and Identifier are set before activation because the follower's OnEnable reads
        // CollectorFollowList.
        CollectibleFollow.CollectorFollowList = player.GetComponentWithAssert<FollowList>();
        CollectibleFollow.Identifier = PickupData.Identifier;
        CollectibleFollow.gameObject.SetActive(true);
    }

    void ResetCollectibleFollow()
    {
        CollectibleFollow.transform.position = transform.position;
        CollectibleFollow.transform.rotation = transform.rotation;
		CollectibleFollow.transform.localScale = transform.localScale;
        // Deactivating runs the follower's OnDisable, which removes it from any list it joined
        // before.
        CollectibleFollow.gameObject.SetActive(false);
    }
}
