/*
 * Plays an enemy's death once the object's dispatcher sends EnemyKilledEvent. InitDeathSequence
 * can stop the NodeCanvas graph, turn the animator and fire the death trigger, then enables the
 * component. The trigger is the per-attack-type one when the last hit's type is mapped, otherwise
 * DeathTrigger. Update and FixedUpdate then poll for the animation end flag or the Timeout,
 * disable the component and optionally destroy the enemy. Finished is true once the component is
 * disabled again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serialized pair that maps an attack type to an animator trigger name.
/// </summary>
[System.Serializable]
public class EnemDeathTrigger
{
	public AttackTypes Type;
	public string Trigger;
}

[DisallowMultipleComponent]
public class EnemyDeath : EnemyExtension<EnemyController>, IResettable
{
	public bool InterruptFSM;
	public bool DestroyOnAnimEndEvent = true;
	public string DeathTrigger;
    public List<EnemDeathTrigger> DeathTriggerByType;
	public string DeathAnimEndEvent;
	public float Timeout = 5f;
	public bool LookAtCamera;

	private NodeCanvas.Framework.GraphOwner mFSM;
	private float mCurrentTime;

    public Dictionary<AttackTypes, string> DeathTriggerByTypeHash { get; set;}
    
	public bool Finished { get { return !enabled; } }
	public ObjectEventDispatcher mObjEventDispatcher;

	protected override void Awake ()
	{
		base.Awake();

		mObjEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
		mObjEventDispatcher.Subscribe<EnemyKilledEvent>(OnEnemyKilledEvent);

		mFSM = GetComponent<NodeCanvas.Framework.GraphOwner>();

        // With an empty list the dictionary stays null, which CustomDeathTriggerApplies checks
        // for.
        if (DeathTriggerByType.Count > 0)
            HashDeathTriggersByType();
	}

	public void DoReset()
	{
		enabled = false;
    }

    void OnEnemyKilledEvent(EnemyKilledEvent obj)
    {
        InitDeathSequence();
    }

    void HashDeathTriggersByType()
    {
        DeathTriggerByTypeHash = new Dictionary<AttackTypes, string>();

        for (int i = 0; i < DeathTriggerByType.Count; ++i)
        {
            var deathTrigger = DeathTriggerByType[i];
            // Indexer assignment, so a later entry with the same Type replaces an earlier one.
            DeathTriggerByTypeHash[deathTrigger.Type] = deathTrigger.Trigger;
        }
    }

	void OnDestroy()
	{
		mObjEventDispatcher.Unsubscribe<EnemyKilledEvent>(OnEnemyKilledEvent);
	}

    void OnDisable()
    {
		if (Singleton<PauseController>.instance.IsPaused)
			return;

        // When a dead enemy is disabled outside a pause, its model and animator return to their
        // recorded local pose.
        if(EnemyController.IsDead)
            EnemyController.ResetTransform();
    }

    public void InitDeathSequence()
    {
        if (InterruptFSM && mFSM)
            mFSM.StopBehaviour(false);

        mCurrentTime = 0;

		if(LookAtCamera)
			EnemyController.Animator.transform.rotation = Quaternion.LookRotation(-Vector3.forward, EnemyController.Animator.transform.up);

        // If the animator's object is inactive no trigger is set, but the rest of the sequence
        // still runs.
        if (EnemyController.Animator.gameObject.activeSelf)
            EnemyController.Animator.SetTrigger(GetDeathTrigger());

        enabled = true;
    }

	void Update()
	{
		// Timeout counts here for every animator update mode. With Timeout 5, the sequence ends
		// after just over 5 scaled seconds even without the end flag, and modes other than Normal
		// and AnimatePhysics end only this way.
		mCurrentTime += Time.deltaTime;
		// update if animator is dynamic
		if ((EnemyController.Animator.updateMode == AnimatorUpdateMode.Normal &&
			EnemyController.AnimEventHandler.IsEndFlagSet(DeathAnimEndEvent)) ||
			mCurrentTime > Timeout)
		{
			enabled = false;
			if (DestroyOnAnimEndEvent)
				EnemyController.Destroy();
		}
	}

	void FixedUpdate()
	{
		// update if animator is synced with physics
		if (EnemyController.Animator.updateMode == AnimatorUpdateMode.AnimatePhysics &&
			EnemyController.AnimEventHandler.IsEndFlagSet(DeathAnimEndEvent))
		{
			enabled = false;
			if (DestroyOnAnimEndEvent)
				EnemyController.Destroy();
		}
	}

    string GetDeathTrigger()
    {
        if (CustomDeathTriggerApplies())
            return DeathTriggerByTypeHash[EnemyController.Attackable.LastAttackHitInfo.Value.AttackType];
        return DeathTrigger;
    }

    bool CustomDeathTriggerApplies()
    {
        return (DeathTriggerByTypeHash != null && DeathTriggerByTypeHash.Count > 0 &&
                EnemyController.Attackable.LastAttackHitInfo.HasValue && DeathTriggerByTypeHash.ContainsKey(EnemyController.Attackable.LastAttackHitInfo.Value.AttackType));
    }
}
