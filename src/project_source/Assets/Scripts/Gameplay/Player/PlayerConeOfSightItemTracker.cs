/*
 * Chooses the highlighted item the player is most likely aiming at, using a horizontal cone that
 * starts at ConeStartPosition and points along ConeDirection. Each tracked item is flattened to
 * the cone's height. It is rejected if it is farther than ConeLength or outside ConeAngle;
 * otherwise it is scored by multiplying a distance curve by a side-angle curve. Inactive items are
 * removed during the scan, and the winner is returned as a new TrackedItem carrying its priority,
 * distance and signed angle.
 */
using UnityEngine;

public abstract class PlayerConeOfSightItemTracker<T> : PlayerSightItemTracker<T> where T : Component
{
    public float ConeAngle = 80f;
    public float ConeLength = 7f;

    public AnimationCurve PriorityFalloffLeftRight;
    public AnimationCurve PriorityFalloffForward;
    public Gradient ItemPriorityGradient;

    public DevBool DrawDebugLines = false;
    public DevBool DrawItemPriority = false;

    private float mConeSquareLength;

    public override bool UseHeadTracker
    {
        get { return true; }
    }

    public override TrackedItem? FindHighlightedItem()
    {
        Vector3 coneStart = ConeStartPosition();
        Vector3 coneDir = ConeDirection();
        float coneDotThreshold = ConeDotThreshold();
        // IsInConeOfSight reads this field, so it is set before the loop runs.
        mConeSquareLength = ConeLength * ConeLength;

        Vector3 itemPos;
        Vector3 debugItemDir = new Vector3(0f, 0f, 0f);

        if (mHighlightedItems.Count == 0)
        {
            return null;
        }

        // Check the highlighted items one at a time to detect item's distance from player
        // and calculate the item priority
        int bestPickupIndex = -1;
        float bestPickupPriority = -1f;
        float bestItemDistanceFromPlayer = 0f;
        float bestItemAngle = 0f;
        for (int i = 0; i < mHighlightedItems.Count; ++i)
        {
            TrackedItem pickup = mHighlightedItems[i];
            if (!pickup.Item.gameObject.activeInHierarchy)
            {
                RemoveItem(i);
                // Stepping back keeps the loop on index i, so the item that follows the removed
                // one is not skipped.
                --i;
                continue;
            }

            float dotProduct = -1f;
            if (!IsInConeOfSight(mHighlightedItems[i].Item.transform, out itemPos, ref debugItemDir,
                ref dotProduct, coneStart, coneDir, coneDotThreshold))
            {
                continue;
            }

            float distanceFromConeOrigin = Vector3.Distance(itemPos, coneStart);
            float pickupPriority = CalculateItemPriority(distanceFromConeOrigin, dotProduct, coneDotThreshold);

            // Strictly greater keeps the earlier item on ties. Every priority is at least 0, so
            // the first item inside the cone always beats the initial -1.
            if (pickupPriority > bestPickupPriority)
            {
                bestPickupPriority = pickupPriority;
                bestPickupIndex = i;
                bestItemDistanceFromPlayer = distanceFromConeOrigin;
                // Measured around world up, positive when the item lies to the right of the cone
                // direction.
                bestItemAngle = Vector3.SignedAngle(coneDir, debugItemDir, Vector3.up);
            }
        }

        // If the best candidate is found, return it as it has the best priority
        if (bestPickupIndex != -1)
        {
            TrackedItem cachedPickup = mHighlightedItems[bestPickupIndex];
            return new TrackedItem(cachedPickup.Item, cachedPickup.OnDisableNotifier, bestPickupPriority, bestItemDistanceFromPlayer, bestItemAngle);
        }

        return null;
    }

    protected abstract Vector3 ConeStartPosition();

    protected abstract Vector3 ConeDirection();

    protected float ConeDotThreshold()
    {
        // ConeAngle is measured from the centre line. At 80 degrees the threshold is about 0.17,
        // so items up to 80 degrees to either side pass.
        return Mathf.Cos(Mathf.Deg2Rad * ConeAngle);
    }

    protected bool IsInConeOfSight(Transform item, out Vector3 itemPos, ref Vector3 itemDirection, ref float dotProduct,
        Vector3 coneStart, Vector3 coneDirection, float coneDotThreshold)
    {
        itemPos = item.position;
        // Matching the cone's height makes the distance and direction purely horizontal.
        itemPos.y = coneStart.y;

        float sqrDistance = itemPos.SquareDistance(coneStart);
        if (sqrDistance > mConeSquareLength)
        {
            return false;
        }

        itemDirection = (itemPos - coneStart).normalized;
        dotProduct = Vector3.Dot(itemDirection, coneDirection);
        if (dotProduct < coneDotThreshold)
        {
            return false;
        }

        return true;
    }

    protected float CalculateItemPriority(float coneStartDistance, float coneDotProduct, float coneDotThreshold)
    {
        // Distance is normalised by ConeLength, so an item 3.5 away in a cone of length 7 samples
        // the curve at 0.5.
        float distancePriorityScore = PriorityFalloffForward.Evaluate(coneStartDistance / ConeLength);
        // Before sampling, the dot is mapped so that 1 (straight ahead) becomes 0 and the
        // threshold (the cone edge) becomes 1.
        float anglePriorityScore = PriorityFalloffLeftRight.Evaluate(
            MoveMath.MapClamped(
                coneDotProduct, 1f, coneDotThreshold,
                0f, 1f));
        return Mathf.Clamp01(distancePriorityScore * anglePriorityScore);
    }
}
