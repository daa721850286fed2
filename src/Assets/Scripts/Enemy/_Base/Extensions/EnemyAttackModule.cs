/*
 * Base for enemy attack modules that announce the start and stop of an attack through an
 * ObjectEventDispatcher, looked up in the parents when none is assigned. The two event objects are
 * created once, tagged with this module in Awake and reused for every dispatch. OnAttackFinished
 * is left for subclasses to raise.
 */
using System;
using UnityEngine;

public abstract class EnemyAttackModule<T> : EnemyExtension<T>, IEnemyAttackModule where T : EnemyController
{
    public ObjectEventDispatcher ObjectEventDispatcher;

    public Action OnAttackFinished;

    private EnemyAttackModuleStartAttackEvent mEnemyAttackModuleStartAttackEvent = new EnemyAttackModuleStartAttackEvent();
    private EnemyAttackModuleStopAttackEvent mEnemyAttackModuleStopAttackEvent = new EnemyAttackModuleStopAttackEvent();

    protected override void Awake()
    {
        base.Awake();

        if (!ObjectEventDispatcher)
        {
            ObjectEventDispatcher = this.GetComponentInParentWithAssert<ObjectEventDispatcher>();
        }

        mEnemyAttackModuleStartAttackEvent.AttackModule = this;
        mEnemyAttackModuleStopAttackEvent.AttackModule = this;
    }

    public virtual void StartAttack()
    {
        NotifyAttackStart();
    }

    protected void NotifyAttackStart()
    {
        ObjectEventDispatcher.Dispatch(mEnemyAttackModuleStartAttackEvent);
    }

    public virtual void StopAttack()
    {
        ObjectEventDispatcher.Dispatch(mEnemyAttackModuleStopAttackEvent);
    }
}

public class EnemyAttackModuleStartAttackEvent : EventParams
{
    public IEnemyAttackModule AttackModule;
}

public class EnemyAttackModuleStopAttackEvent : EventParams
{
    public IEnemyAttackModule AttackModule;
}
