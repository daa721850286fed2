/*
 * Supplies the transform of the player chosen by PlayerIndex as a tracking target, caching it at
 * Start and fetching it again from PlayerManager whenever the cached transform has been destroyed
 * or was never set.
 */
using UnityEngine;

public class PlayerTargetTracker : TargetTracker
{
    public int PlayerIndex;

    protected Transform mTarget;

    public PlayerLogic Logic
    {
        get
        {
            return PlayerManager.instance.GetPlayer(PlayerIndex);
        }
    }

    protected virtual void Start()
    {
        UpdateTarget();
    }

    private void UpdateTarget()
    {
        mTarget = Logic.transform;
    }

    public override Transform GetAsTransform()
    {
        if(!mTarget)
        {
            UpdateTarget();
        }

        return mTarget;
    }
}
