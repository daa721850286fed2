/*
 * Attack module that moves a PathFollowerAgent along a path and ends the attack when the movement
 * finishes. StartAttack runs the path from whichever end is nearer the agent. PreparePath lets
 * subclasses adjust things first, and the look-at component is on only when UseLookAt is set. When
 * the follower reports it has finished, the module stops itself and then raises OnAttackFinished.
 */
using UnityEngine;

public abstract class EnemyPathAttackModule<T> : EnemyAttackModule<T> where T : EnemyController
{
    public PathFollower.InitialiseParams Params;
    public PathFollowerAgent PathFollowerAgent;
    public bool UseLookAt;

    private PathFollowerAgentLookAt mPathFollowerAgentLookAt;

    protected override void Awake()
    {
        base.Awake();

        mPathFollowerAgentLookAt = this.PathFollowerAgent.GetComponentWithAssert<PathFollowerAgentLookAt>();
    }

    protected virtual void PreparePath() { }

    public override void StartAttack()
    {
        base.StartAttack();

        float startSqrMagn, endSqrMagn;
        Params.Path.GetStartEndSqrDistances(PathFollowerAgent.transform.position, out startSqrMagn, out endSqrMagn);

        // Squared distances compare like real ones: an agent 2 units from the end and 5 from the
        // start gives 4 < 25, so the path is inverted and run from 1 to 0.
        if (endSqrMagn < startSqrMagn)
        {
            Params.Inverted = true;
            this.PathFollowerAgent.Initialise(Params);
            this.StartAttack(1, 0, PathFollowerAgent.GetDuration());
        }
        else
        {
            Params.Inverted = false;
            this.PathFollowerAgent.Initialise(Params);
            this.StartAttack(0, 1, PathFollowerAgent.GetDuration());
        }

        mPathFollowerAgentLookAt.enabled = UseLookAt;
    }

    public override void StopAttack()
    {
        base.StopAttack();

        PathFollowerAgent.enabled = false;

        // Unsubscribing here keeps repeated attacks from stacking handlers on OnMovementFinish;
        // removing a handler that is not attached does nothing.
        this.PathFollowerAgent.PathFollower.OnMovementFinish -= OnPathMovementEnd;
        this.PathFollowerAgent.PathFollower.Stop();

        mPathFollowerAgentLookAt.enabled = false;
    }

    /// <summary>
    /// Calling this overload directly skips the start event and the choice of direction that the
    /// parameterless StartAttack performs.
    /// </summary>
    public void StartAttack(float from, float to, float duration)
    {
        PreparePath();

        this.PathFollowerAgent.enabled = true;
        this.PathFollowerAgent.PathFollower.RunSection(from, to, duration);
        this.PathFollowerAgent.PathFollower.OnMovementFinish += OnPathMovementEnd;
    }

    private void OnPathMovementEnd()
    {
        StopAttack();
        if (OnAttackFinished != null)
        {
            OnAttackFinished();
        }
    }

    private void OnDestroy()
    {
        this.PathFollowerAgent.PathFollower.OnMovementFinish -= OnPathMovementEnd;
    }
}
