/*
 * Base for enemies moved by a PathFollowerAgent found on this object or its children; the agent is
 * disabled while dead and re-enabled when not.
 */
using UnityEngine;

[RequireComponent(typeof(PathFollowerAgent))]
public class MobileEnemyController : EnemyController
{
    protected PathFollowerAgent mPathFollower;

    public PathFollowerAgent PathFollowerAgent => mPathFollower;

    protected override void Awake()
    {
        base.Awake();

        mPathFollower = GetComponentInChildren<PathFollowerAgent>();
    }

    protected override void SetDead(bool dead)
    {
        base.SetDead(dead);

        mPathFollower.enabled = !dead;
    }
}
