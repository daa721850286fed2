/*
 * A follower that adds its transform to the assigned FollowList when enabled and removes it when
 * disabled, posting a sound on adding. Both steps are skipped while paused or when no list is
 * assigned. The pickup that owns it sets the list and Identifier before activating it.
 */
using UnityEngine;

public class CollectibleFollow : MonoBehaviour
{
    public AK.Wwise.Event AkEventCollectibleFollowPickup;

    public FollowList CollectorFollowList { get; set; }
    public int Identifier { get; set; }

    protected virtual void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        if (CollectorFollowList != null)
        {
            CollectorFollowList.AddToList(transform);
            AkEventCollectibleFollowPickup.Post(this.gameObject);
        }
    }

    protected virtual void OnDisable()
    {
        // Enables and disables caused by pausing must leave the follow list unchanged.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        if (CollectorFollowList != null)
        {
            CollectorFollowList.RemoveFromList(transform);
        }
    }
}
