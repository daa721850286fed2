/*
 * Mirrors a HealthArmour with a swarm of bees. The object stays active only while the armour
 * protects. Each armour loss kills one visual bee, and any other change rebuilds the swarm. In
 * bee-guard or final-boss worlds, a loss also plays hit effects, briefly freezes time, and can fly
 * in a replacement bee.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class BeeGuardVisuals : MonoBehaviour
{
	public HealthArmour Armour;
	public GameObject BeeLossFX;
	public float HitDuration = 0.25f;

	public int BeesOnArmour;

	public AK.Wwise.Event AudioEventBeeGuardDestroyed;

	private EventDispatcher<HealthArmourAlteredEvent>.EventCallback mOnArmourAltered;

	// Visual representation of armour

	private TimeMachineStateID mTimeStateID;
	private BeeGuardArmourVisual mArmourVisual;

	private void Awake()
	{
		mArmourVisual = this.GetComponentInChildrenWithAssert<BeeGuardArmourVisual>(false);

		// One delegate is created here and reused for both subscribing and unsubscribing.
		mOnArmourAltered = OnArmourAlteredEvent;
		SubscribeToArmourAltered();
	}

	private void OnEnable()
	{
		if (Singleton<PauseController>.instance.IsPaused)
			return;

		// Restore time settings
		DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
	}

	private void OnDisable()
	{
		if (Singleton<PauseController>.instance.IsPaused)
			return;

		// This can get called after quitting the application
		if(DestroyableMonoBehaviourSingleton<TimeMachine>.exists)
			// Restore time settings
			DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
	}
	
	private void SubscribeToArmourAltered()
	{
		ObjectEventDispatcher eventDispatcher = Armour.GetComponentWithAssert<ObjectEventDispatcher>();
		eventDispatcher.Subscribe<HealthArmourAlteredEvent>(mOnArmourAltered);
	}

	private void OnDestroy()
	{
		Armour.ObjEventDispatcher.Unsubscribe<HealthArmourAlteredEvent>(mOnArmourAltered);
	}

	private void Start()
	{
		// Start sets the initial visibility after Awake has subscribed; later changes arrive
		// through OnArmourAlteredEvent.
		gameObject.SetActive(Armour.IsProtecting);
	}

	private void OnArmourAlteredEvent(HealthArmourAlteredEvent ev)
	{
		gameObject.SetActive(Armour.IsProtecting);

		// Example: armour going from 3 to 2 kills a bee, while any change that is not a decrease,
		// even an equal value, re-initialises the swarm from the current armour.
		if (ev.NewArmour < ev.PreviousArmour)
		{
			KillBee();
		}
		else
		{
			mArmourVisual.Initialise();
		}
	}

	private void KillBee()
	{
		var worldInfo = DestroyableMonoBehaviourSingleton<WorldInfo>.exists ? DestroyableMonoBehaviourSingleton<WorldInfo>.instance : null;

		//Check if the world specific variable 'UseBeeGuards' is true, or if a world is being played, and it is a challenge type world, and that world's challenge is 'FinalBoss'.
		if ((worldInfo && worldInfo.UseBeeGuards) || (worldInfo && worldInfo.worldData && worldInfo.worldData.challengeType == WorldData.ChallengeType.FinalBoss))
		{
			PlayHitFX();
			if (HitDuration > 0f && DestroyableMonoBehaviourSingleton<TimeMachine>.exists)
			{
				// Freeze time
				mTimeStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.FreezeTime(HitDuration);
			}
			// Example: with BeesOnArmour 5, dropping to 5 brings in a replacement bee before
			// KillOne removes one, so the count is restored once it arrives; dropping to 4 only
			// removes.
			if (Armour.CurrentArmour >= BeesOnArmour || Armour.Infinite)
			{
				mArmourVisual.InstantiateAndBringFrom(GetBeesSourcePosition());
			}
		}
		mArmourVisual.KillOne();
	}

	private Vector3 GetBeesSourcePosition()
	{
		if (Armour.Infinite)
		{
			return mArmourVisual.transform.position;
		}

		// Get the position from where the bee will be tweened from
		Camera camera = DestroyableMonoBehaviourSingleton<CameraManager>.instance.Camera;
		Ray ray = camera.ScreenPointToRay(DestroyableMonoBehaviourSingleton<HudController>.instance.bigBeeGuardCounterController.GetTweenPosition());
		// The start point lies on the ray through the HUD counter's screen position, at a distance
		// equal to the camera's negated z.
		return ray.origin + (ray.direction * -camera.transform.position.z);
	}

	public void PlayHitFX()
	{
		Vector3 pos = mArmourVisual.transform.position;
		if (BeeLossFX)
		{
			GameObject eff = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(BeeLossFX, pos, Quaternion.identity).gameObject;
		}

		if (AudioEventBeeGuardDestroyed.IsValid()) {
			AudioEngine.PostEvent((WwiseID)AudioEventBeeGuardDestroyed.ID, gameObject);
		}
	}
}
