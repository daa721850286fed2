/*
 * Picks the first tracked throwable that is still active as the highlighted item, with head
 * tracking switched off, and measures its distance from the tongue start point on the horizontal
 * plane only.
 */
using UnityEngine;

public class PlayerSight2DThrowableTracker : PlayerSightItemTracker<ThrowablePickup>
{
	private PlayerTongue mPlayerTongue;

    public override bool UseHeadTracker
    {
        get
        {
            return false;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        PlayerLogic playerLogic = this.GetComponentInParentWithAssert<PlayerLogic>();
        mPlayerTongue = playerLogic.MyPlayerTongue;
    }

    public override TrackedItem? FindHighlightedItem()
    {
        if(mHighlightedItems.Count == 0)
        {
            return null;
        }

        // There is no increment: RemoveItem(i) shifts the next entry into slot i, so the loop
        // either returns the first active item or strips out every inactive one and falls through
        // to null.
        for(int i = 0; i < mHighlightedItems.Count;)
        {
            TrackedItem item = mHighlightedItems[i];
            if(item.Item.gameObject.activeInHierarchy)
            {
                Vector3 itemPosition = mHighlightedItems[i].Item.transform.position;
                Vector3 tongueStartPosition = mPlayerTongue.TongueStartPosition;
                // Matching heights makes the distance horizontal, so an item 2 units above and 3
                // units across gives 3 rather than about 3.6.
                itemPosition.y = tongueStartPosition.y;
                float distanceFromPlayer = Vector3.Distance(itemPosition, tongueStartPosition);

                return new TrackedItem(mHighlightedItems[i].Item, mHighlightedItems[i].OnDisableNotifier, itemPriority: 1, distanceFromPlayer: distanceFromPlayer, angleFromPlayerForward: 0);
            }
            else
            {
                RemoveItem(i);
            }
        }

        return null;
    }
}
