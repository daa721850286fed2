/*
 * Measures how deep the player sits in a sticky area and announces each new area entered.
 */
using UnityEngine;

public class StickyAreaTracker : StickyTracker<StickyArea>
{
    private static readonly float mTotallyCoveredHeight = 2.5f;

    private StickyAreaEnteredEvent mAreaEnteredEvent = new StickyAreaEnteredEvent();

    public float GetStickyDepth()
    {
        if ( IsInSticky == false )
        {
            return 0;
        }

        // Depth is the active sticky's top minus the player's y: a top at 3.0 and a player at 1.75
        // give 1.25. The result is negative above the top.
        return ActiveSticky.bounds.max.y - PlayerLogic.transform.position.y;
    }

    public float GetNormalizedStickyDepth()
    {
        // Depth over 2.5, clamped: 1.25 gives 0.5 and negative depths give 0.
        return Mathf.Clamp01( GetStickyDepth() / mTotallyCoveredHeight );
    }

    protected override void OnStickyEntered( Collider area )
    {
        base.OnStickyEntered( area );
        this.PlayerLogic.MyObjectEventDispatcher.Dispatch<StickyAreaEnteredEvent>( mAreaEnteredEvent );
    }
}
