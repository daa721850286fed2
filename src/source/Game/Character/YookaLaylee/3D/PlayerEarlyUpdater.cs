/*
 * Runs PlayerLogic.PostPhysicsUpdate once after each physics step. FixedUpdate arms a flag, and
 * the next FixedUpdate or Update, whichever comes first, runs the update and clears the flag, so
 * it never runs before the first FixedUpdate.
 */
using UnityEngine;

public class PlayerEarlyUpdater : MonoBehaviour
{
    private PlayerLogic mPlayerLogic;
    private bool mRunPostPhysicsUpdate;

    void Awake()
    {
        mPlayerLogic = this.GetComponentWithAssert<PlayerLogic>();
    }

    void FixedUpdate()
    {
        if (mRunPostPhysicsUpdate)
        {
            PostPhysicsUpdate();
        }

        mRunPostPhysicsUpdate = true;
    }

    void Update()
    {
        if (mRunPostPhysicsUpdate)
        {
            PostPhysicsUpdate();
        }
    }

    void PostPhysicsUpdate()
    {
        mPlayerLogic.PostPhysicsUpdate();
        mRunPostPhysicsUpdate = false;
    }
}
