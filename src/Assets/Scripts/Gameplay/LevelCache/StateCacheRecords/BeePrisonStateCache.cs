/*
 * Saves which BeePrison gems are switched on and restores that set, rebuilding the lock and music
 * counters from it.
 */
using UnityEngine;

[RequireComponent( typeof(BeePrison))]
public class BeePrisonStateCache : AdditionalStateCache<BeePrisonDataCacheRecord>
{
}

public class BeePrisonDataCacheRecord : ObjectDataCacheRecord
{
    private BeePrison mBeePrison;

    private bool[] mGemsToggledOn;

    public override void Apply()
    {
        // Counters are recomputed from scratch: with 3 gems and 2 on, LockCounter ends at 1 and
        // MusicStateCounter at 2.
        mBeePrison.LockCounter = mBeePrison.Gems.Length;
        for ( int i = 0; i < mGemsToggledOn.Length; ++i )
        {
            mBeePrison.Gems[i].TurnObjectOn( mGemsToggledOn[i] );
            mBeePrison.LockCounter -= mGemsToggledOn[i] == false ? 0 : 1;
        }
        mBeePrison.MusicStateCounter = mBeePrison.Gems.Length - mBeePrison.LockCounter;
        mBeePrison.UpdateGemMusicState();

        // While any gem is still off, the smoke is stopped and the cage animator is rebound to its
        // default pose.
        if ( mBeePrison.LockCounter > 0 )
        {
            mBeePrison.SmokeEffect.StopEffects();
            mBeePrison.CageReleaseAnimator.Rebind();
        }
    }

    public override void Init( GameObject gameObject )
    {
        mBeePrison = gameObject.GetComponentWithAssert<BeePrison>();
        // Sized once here; Apply loops over this length.
        mGemsToggledOn = new bool[mBeePrison.Gems.Length];
        for ( int i = 0; i < mBeePrison.Gems.Length; ++i )
        {
            mGemsToggledOn[i] = mBeePrison.Gems[i].ObjectOn.activeInHierarchy;
        }
    }

    public override void Update()
    {
        for ( int i = 0; i < mBeePrison.Gems.Length; ++i )
        {
            mGemsToggledOn[i] = mBeePrison.Gems[i].ObjectOn.activeInHierarchy;
        }
    }
}
