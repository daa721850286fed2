/*
 * Keeps a swarm's bees flying along the MovementPath found under this object. Each new or arriving
 * bee is attached to that path at a start progress taken from a counter that cycles through ten
 * evenly spaced slots, and it gets a random travel direction. New bees come from the
 * GameObjectPooler, and CreateBee returns null when no pooler exists. Popping a bee stops its path
 * following before it leaves the list.
 */
using System;
using UnityEngine;

public class PathBeeSwarm : BeeSwarm
{
    private static readonly float sDistributionIntervals = 10;

    private float mBeeCreationIndex;
    private MovementPath mBeesPath;
    /// <summary>
    /// With ten intervals this is 0.1, the spacing between start slots.
    /// </summary>
    private float mCreationInterval = 1f / sDistributionIntervals;

    protected override Bee CreateBee()
    {
        if (!DestroyableMonoBehaviourSingleton<GameObjectPooler>.exists)
        {
            return null;
        }

        PoolableGameObject newItemGameObject = GameObjectPooler.instance.GetPooledGameObject(BeePrefab,
            Vector3.zero, Quaternion.identity);
        Bee newBee = newItemGameObject.GetComponentWithAssert<Bee>();

        AttachBeeToPath(newBee, GetInitBeeProgress());

        newBee.TrailRenderer.Clear();

        return newBee;
    }

    private void AttachBeeToPath(Bee bee, float progress)
    {
        bee.PathFollowerAgent.Params.Path = mBeesPath;
        // Whether a bee runs the path inverted is chosen at random on each attach, so roughly half
        // of them do.
        bee.PathFollowerAgent.Params.Inverted = UnityEngine.Random.value > 0.5f;

        bee.PathFollowerAgent.Initialise(bee.PathFollowerAgent.Params);
        bee.PathFollowerAgent.RunFromPoint(progress, PathFollower.DirectionType.Forward);
        bee.PathFollowerAgent.enabled = true;
    }

    protected override void Awake()
    {
        base.Awake();
        mBeesPath = ComponentExtensions.GetComponentInChildrenWithAssert<MovementPath>(this, false);
    }

    public float GetInitBeeProgress()
    {
        // The counter increments before use, so the sequence is 0.1, 0.2, … 0.9, then 0, and back
        // to 0.1. Both CreateBee and GetBeeAttachTarget advance it.
        mBeeCreationIndex = (mBeeCreationIndex + 1f) % sDistributionIntervals;
        return mBeeCreationIndex * mCreationInterval;
    }

    protected override IBeeTransitionTarget GetBeeAttachTarget()
    {
        BeeTransitionTargetPath target = new BeeTransitionTargetPath();
        target.Path = mBeesPath;
        target.Progress = GetInitBeeProgress();

        return target;
    }

    protected override void OnIncomingBeeArrived(BeeTransitionEnd ev)
    {
        base.OnIncomingBeeArrived(ev);
        BeeTransitionTargetPath target = ev.Target as BeeTransitionTargetPath;
        AttachBeeToPath(ev.Bee, target.Progress);
    }

    protected override Bee PopBee()
    {
        // Takes the last bee, so the list must not be empty.
        Bee bee = mBees[mBees.Count - 1];
        bee.PathFollowerAgent.enabled = false;
        mBees.Remove(bee);
        return bee;
    }
}
