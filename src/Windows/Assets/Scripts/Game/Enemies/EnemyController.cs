/*
 * Base controller for an enemy. Awake caches its components, records the local pose of EnemyMain
 * and the animator for ResetTransform, and subscribes to HealthAlteredEvent on the object's
 * dispatcher. When health reports dead, SetDead(true) turns off physics and colliders and
 * deactivates the DeactivateOnDeath objects. It then dispatches EnemyKilledEvent both globally and
 * on the object's dispatcher. DoReset brings the enemy back alive.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour, ITriggerEventReceiver<EnemyControllerTriggerEventSender, EnemyController>, IResettable
{
	#region Editor
	public GameObject EnemyMain;
	public List<Collider> Colliders;
	[Tooltip("Game Objects with these components will be deactivated when enemy killed")]
	public List<GameObject> DeactivateOnDeath;
	public Rigidbody RigidBody;
	public List<Behaviour> TriggerableComponents;
	public ObjectEventDispatcher ObjEventDispatcher;
	public Destroy DestroyableObject;
	#endregion

	#region Properties
	public bool IsDead { get { return Health.IsDead(); } }

	public Attackable Attackable { get; private set; }
	public Attacker Attacker { get; private set; }
	public Animator Animator { get; private set; }
	public AnimationEventHandler AnimEventHandler { get; private set; }
	public HealthArmour Armour { get; private set; }
	public ModelHookLookup ModelHookLookup { get; private set; }
	protected Health Health { get; set; }
	#endregion

	protected Vector3 mOriginalPosition;
	protected Quaternion mOriginalRotation;

	protected Vector3 mAnimatorOriginalPosition;
	protected Quaternion mAnimatorOriginalRotation;

	private bool mUsesGravity;
	private EnemyKilledEvent mKilledEvent;

    protected virtual void Awake()
    {
        // The animator must sit under EnemyMain; AnimEventHandler is read from the animator's own
        // object.
        Animator = EnemyMain.GetComponentInChildren<Animator>();
        AnimEventHandler = Animator.GetComponent<AnimationEventHandler>();
        Attackable = GetComponent<Attackable>();
		Attacker = GetComponent<Attacker>();
        Health = this.GetComponentWithAssert<Health>();
		Armour = this.GetComponentWithAssert<HealthArmour>();
		ModelHookLookup = this.GetComponentInChildrenWithAssert<ModelHookLookup>();

        if (!DestroyableObject)
            DestroyableObject = GetComponent<Destroy>();

        if (!RigidBody)
            RigidBody = GetComponent<Rigidbody>();

		// The initial gravity setting is kept, so re-enabling physics restores it instead of
		// forcing gravity on.
		if (RigidBody)
			mUsesGravity = RigidBody.useGravity;

		if (!ObjEventDispatcher)
			ObjEventDispatcher = GetComponent<ObjectEventDispatcher>();
		
		mOriginalPosition = EnemyMain.transform.localPosition;
		mOriginalRotation = EnemyMain.transform.localRotation;

		mAnimatorOriginalPosition = Animator.transform.localPosition;
		mAnimatorOriginalRotation = Animator.transform.localRotation;

		// ObjEventDispatcher must be assigned or present on this object by now, since it is used
		// here without a check.
		ObjEventDispatcher.Subscribe<HealthAlteredEvent>(OnHealthAlteredEvent);

		// One event object is built here and reused for every death dispatch.
		mKilledEvent = new EnemyKilledEvent();
		mKilledEvent.Enemy = this;
    }

	public virtual void DoReset()
	{
		// Revives physics and the DeactivateOnDeath objects without dispatching a death; the pose
		// is restored separately by ResetTransform.
		SetDead(false);

		if(RigidBody)
		{
			RigidBody.velocity = Vector3.zero;
			RigidBody.angularVelocity = Vector3.zero;
		}

		Armour.SetMaxArmour(0);
	}

    protected virtual void OnEnable()
    {
    }

    protected virtual void Start()
    {
	}

	public void ResetTransform()
	{
		EnemyMain.transform.localPosition = mOriginalPosition;
		EnemyMain.transform.localRotation = mOriginalRotation;

		Animator.transform.localPosition = mAnimatorOriginalPosition;
		Animator.transform.localRotation = mAnimatorOriginalRotation;
    }

	public void Kill()
	{
		Health.Kill();
	}

    protected virtual void SetDead(bool dead)
    {
		SetPhysicsEnabled(!dead);

        for(int i = 0; i < DeactivateOnDeath.Count; ++i)
            DeactivateOnDeath[i].SetActive(!dead);

		// Notification comes last, so listeners see the colliders and listed objects already
		// disabled.
		if (dead)
			NotifyDeath();
    }

	void SetPhysicsEnabled(bool enabled)
	{
		if (RigidBody)
		{
			if (!enabled)
			{
				RigidBody.Sleep();
				RigidBody.useGravity = false;
			}
			else
			{
				RigidBody.WakeUp();
				RigidBody.useGravity = mUsesGravity;
			}
		}

		SetCollidersEnabled(enabled);
	}

	protected void NotifyDeath()
	{
		EventDispatcher<EnemyKilledEvent>.Dispatch(mKilledEvent);
		ObjEventDispatcher.Dispatch<EnemyKilledEvent>(mKilledEvent);
	}

	protected virtual void OnHealthAlteredEvent(HealthAlteredEvent e)
	{
		if (Health.IsDead())
			SetDead(true);
	}

	protected void SetCollidersEnabled(bool enabled)
	{
		for (int i = 0; i < Colliders.Count; i++)
		{
			Colliders[i].enabled = enabled;
		}
	}

	public void Destroy()
	{
        // Without a Destroy component this does nothing.
        if (DestroyableObject)
            DestroyableObject.DestroyObjectImmediate();
	}

	protected virtual void OnDestroy()
	{
		ObjEventDispatcher.Unsubscribe<HealthAlteredEvent>(OnHealthAlteredEvent);
	}

	public virtual void OnTriggerEnterEvent(Collider collider, EnemyControllerTriggerEventSender sender)
	{
		
	}

	public virtual void OnTriggerExitEvent(Collider collider, EnemyControllerTriggerEventSender sender)
	{

	}
}
