/*
 * Base for snail state behaviours. EnterState clears HasFinished, and Finish sets it and raises
 * OnFinish only while the component is enabled. Because Pause disables the component, a paused
 * behaviour still records that it finished but raises no callback.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(SnailController))]
public abstract class SnailBehaviour : EnemyExtension<SnailController>
{
    public Action OnFinish;

    protected SnailController Snail
    {
        get { return EnemyController; }
    }

    public virtual bool AttendsInstructions
    {
        get { return false; }
    }

    public bool HasFinished { get; protected set; }

    protected void Finish()
    {
        HasFinished = true;

        if (enabled && OnFinish != null)
            OnFinish();
    }

    public virtual void EnterState()
    {
        HasFinished = false;
    }

    public virtual void ExitState()
    {
    }

    public virtual void Pause()
    {
        enabled = false;
    }

    public virtual void Resume()
    {
        enabled = true;
    }
}
