/*
 * A throwable key that stays hidden once marked used: SetHasBeenUsed and DoReset deactivate it,
 * and SpawnFromBreakableObject shows it only if it is unused.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyPickup : ThrowablePickup, ISpawnableFromBreakableObject
{
    private bool mHasBeenUsed;

    public override void DoReset()
    {
        base.DoReset();
        if (mHasBeenUsed)
        {
            gameObject.SetActive(false);
        }
    }

    public void InitSpawnable() { }

    /// <summary>
    /// The breakable hooks have nothing to do for a key.
    /// </summary>
    public void OnBreakableDisable(bool isBroken) { }

    public void OnBreakableEnable() { }

    public void SpawnFromBreakableObject(Vector3 hitPoint)
    {
        if (mHasBeenUsed)
        {
            return;
        }

        gameObject.SetActive(true);
    }

    public void SetHasBeenUsed(bool hasBeenUsed)
    {
        mHasBeenUsed = hasBeenUsed;
        if (mHasBeenUsed)
        {
            gameObject.SetActive(false);
        }
    }
}
