/*
 * Static checks that decide whether a collider counts as a hit by a throwable item.
 * CheckHitByThrowable first filters by tag, then finds the owning pickup through its
 * ThrowableTrigger. It applies the held, type and specific-item filters, then asks IsValidHit, and
 * writes the matching pickup back into the HitParams object.
 */
using System;
using UnityEngine;

public class HitByThrowable
{
    public class HitParams
    {
        public Collider Collider;
        public ThrowableType FilterByTag;
        public bool HitWhenThrown;
        public bool HitWhenPickedUp;
        public bool HitWhenNotThrown;
        public ThrowablePickup SpecificThrowable;
        public ThrowablePickup ThrowableHit;
    }

    public static bool CheckHitByThrowable(HitParams hitParams)
    {
        // Cleared first so that a false result always leaves ThrowableHit null, even when the same
        // HitParams object is reused.
        hitParams.ThrowableHit = null;
        
        if (!hitParams.Collider.CompareTag(Tags.TagThrowable))
        {
            return false;
        }

        ThrowablePickup throwablePickup = GetThrowablePickup(hitParams.Collider.gameObject);
        if (throwablePickup)
        {
            if (IsItemHeldByPlayer(throwablePickup) && !hitParams.HitWhenPickedUp)
            {
                return false;
            }

            // Untagged means no type filter; any other value must equal the pickup's type.
            if (hitParams.FilterByTag != ThrowableType.Untagged && hitParams.FilterByTag != throwablePickup.Type)
            {
                return false;
            }

            if (hitParams.SpecificThrowable && hitParams.SpecificThrowable != throwablePickup)
            {
                return false;
            }

            if (IsValidHit(throwablePickup, hitParams.HitWhenThrown, hitParams.HitWhenPickedUp, hitParams.HitWhenNotThrown))
            {
                hitParams.ThrowableHit = throwablePickup;
                return true;
            }
        }

        return false;
    }

    public static bool IsItemHeldByPlayer(ThrowablePickup pickup)
    {
        // Only the item held by player 0 is checked.
        ThrowablePickup currentPickup = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).MyPlayerThrow.Item;

        if (currentPickup == null)
        {
            return false;
        }

        if (currentPickup == pickup)
        {
            return true;
        }

        return false;
    }

    public static ThrowablePickup GetThrowablePickup(GameObject go)
    {
        var tt = go.GetComponent<ThrowableTrigger>();
        if (tt)
        {
            return tt.Owner;
        }

        return null;
    }

    public static bool IsValidHit(ThrowablePickup throwable, bool hitWhenThrown, bool hitWhenPickedUp, bool hitWhenNotThrown)
    {
        bool isItemHeldByPlayer = IsItemHeldByPlayer(throwable);
        var projectileEnabled = throwable.Projectile.enabled;

        // Returns true as soon as a state matches its flag. hitWhenNotThrown is checked last and
        // on its own, so setting it accepts the item in any state.
        if (projectileEnabled)
        {
            if (hitWhenThrown)
            {
                return true;
            }
        }

        if (isItemHeldByPlayer)
        {
            if (hitWhenPickedUp)
            {
                return true;
            }
        }

        if (hitWhenNotThrown)
        {
            return true;
        }

        return false;
    }
}
