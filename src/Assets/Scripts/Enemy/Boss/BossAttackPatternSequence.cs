/*
 * Runs a boss's attack patterns, each a NodeCanvas FSM, one after another on one FSMOwner, looping
 * back to the first after the last. Init must be called first. Each pattern that completes
 * successfully starts the next. An interrupt is allowed only after SetInterruptable(true), and it
 * sends the running FSM to its Interrupted state or stops it. While the interrupted flag stays
 * set, patterns without that state are skipped, and the chosen pattern is sent there at once.
 */
using System;
using UnityEngine;
using NodeCanvas.StateMachines;

[CreateAssetMenu(fileName = "BossAttackPatternSequence.asset", menuName = "Enemy/Boss/Boss Attack Pattern Sequence")]
public class BossAttackPatternSequence : ScriptableObject
{
    public FSM[] AttackPatterns;

    public int CurrentPattern { get; private set; }
    public bool IsInterruptable { get; private set; }
    public bool IsInterrupted { get; private set; }

    private static string sOnInterruptStateName = "Interrupted";

    private FSMOwner mFSMOwner;
    private Action<bool> mOnPatternComplete;

    public void Init(FSMOwner fsmOwner)
    {
        mFSMOwner = fsmOwner;
        // Caching the method as a delegate avoids a new delegate allocation on every
        // SwitchBehaviour call.
        mOnPatternComplete = OnPatternComplete;
        CurrentPattern = -1;
        IsInterruptable = false;
        IsInterrupted = false;
    }

    public void StartNextAttackPattern()
    {
        // Starting from -1 the first call picks 0; with three patterns, index 2 wraps back to 0.
        CurrentPattern = (CurrentPattern + 1) % AttackPatterns.Length;

        if(IsInterrupted && AttackPatterns[CurrentPattern].GetStateWithName(sOnInterruptStateName) == null)
        {
            StartNextAttackPattern();
        }
        else
        {
            mFSMOwner.SwitchBehaviour(AttackPatterns[CurrentPattern], mOnPatternComplete);
            if (IsInterrupted)
            {
                Interrupt();
            }
        }
    }

    private void OnPatternComplete(bool fsmComplete)
    {
        if (fsmComplete)
        {
            StartNextAttackPattern();
        }
    }

    public void StopPattern()
    {
        mFSMOwner.StopBehaviour(false);
    }

    public bool Interrupt()
    {
        if (!IsInterruptable)
        {
            return false;
        }

        if (mFSMOwner.isRunning)
        {
            if (mFSMOwner.behaviour.GetStateWithName(sOnInterruptStateName) != null)
            {
                mFSMOwner.TriggerState(sOnInterruptStateName);
            }
            else
            {
                mFSMOwner.StopBehaviour(true);
            }
        }

        IsInterrupted = true;

        return true;
    }

    public void SetInterruptable(bool interruptable)
    {
        IsInterruptable = interruptable;
        IsInterrupted = false;
    }
}
