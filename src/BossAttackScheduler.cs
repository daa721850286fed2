/*
 * Runs a boss through a BossAttackPatternSequence. SetSequence stops whatever is running,
 * initialises the new sequence with the pattern FSM owner found in a parent during Awake, and
 * starts its next pattern. Stop resets the look direction and halts both the sequence and the
 * controller's active attack modules.
 */
using UnityEngine;

public class BossAttackScheduler : EnemyExtension<BossController>, IResettable
{
    public DevBool ShowSequencePatterns;

    public bool     CanBeInterrupted;

    public BossAttackPatternSequence CurrentSequence { get; private set; }

    private NodeCanvas.StateMachines.FSMOwner mPatternFSMOwner;
    
    protected override void Awake()
    {
        base.Awake();
        
        mPatternFSMOwner = this.GetComponentInParentWithAssert<NodeCanvas.StateMachines.FSMOwner>();
    }

    public void DoReset()
    {
        Stop();
        CurrentSequence = null;
    }
    
    public void SetSequence(BossAttackPatternSequence sequence)
    {
        // A dead boss ignores new sequences and leaves the current one untouched.
        if (EnemyController.IsDead)
            return;
        
        Stop();
        CurrentSequence = sequence;
        CurrentSequence.Init(mPatternFSMOwner);
        CurrentSequence.StartNextAttackPattern();
    }

    public void Stop()
    {
        EnemyController.LookAt.SetDefault();
        if (CurrentSequence)
            CurrentSequence.StopPattern();
        EnemyController.StopActiveAttackModules();
    }

    public void StartNextAttackPattern()
    {
        if (CurrentSequence)
            CurrentSequence.StartNextAttackPattern();    
    }
}
