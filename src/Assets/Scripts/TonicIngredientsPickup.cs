using UnityEngine;
using System.Collections;

/// <summary>
/// Pickup for a tonic's ingredients. The pickup manager does not handle it; it decides whether it
/// is shown once the scene has finished loading.
/// </summary>
public class TonicIngredientsPickup : BasePickup
{
	public bool DisabledOnStart;
	public GameObject SpawnedByObject;

	private TonicPickupData mTonicPickupData;
	private TonicFoundSequenceEvent mTonicFoundSequenceEvent = new TonicFoundSequenceEvent();

	protected override void Awake()
	{
		base.Awake();

		mTonicPickupData = this.GetComponentWithAssert<TonicPickupData>();
		// Copied once here, so every dispatch of the event names the tonic set up on this object.
		mTonicFoundSequenceEvent.mTonic = mTonicPickupData.Tonic;

		// Subscribed in Awake so the handler runs even while the object starts inactive. The
		// handler unsubscribes itself after the first load event.
		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Subscribe(OnSceneLoaderFinishedLoadingEvent);
	}

	protected override void OnDestroy()
	{
		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Unsubscribe(OnSceneLoaderFinishedLoadingEvent);

		base.OnDestroy(); 
	}

	public override void Collect(PlayerLogic player)
	{
		base.Collect(player);

		SavegameManager.instance.CollectTonicIngredients(PickupData.Identifier, PickupData.Value, Savegame.CollectionStatus.Collected);

		// Do collection sequence in Hud
		EventDispatcher<TonicFoundSequenceEvent>.Dispatch(mTonicFoundSequenceEvent);

		if(mTonicPickupData)
			DestroyableMonoBehaviourSingleton<TonicManager>.instance.UnlockTonic(mTonicPickupData.Tonic, true);

		if (DestroyableMonoBehaviourSingleton<HudController>.exists)
			DestroyableMonoBehaviourSingleton<HudController>.instance.UpdateTonicIngredientsCounter(true);
	}

	public override Savegame.CollectionStatus GetCollectionStatus()
	{
		// Collected status follows the unlock state in TonicManager, not the savegame entry
		// written in Collect.
		if (DestroyableMonoBehaviourSingleton<TonicManager>.instance.IsTonicUnlocked(mTonicPickupData.Tonic))
		{
			return Savegame.CollectionStatus.Collected;
		}
		else
		{
			// Anything not yet unlocked reports NotSpawned.
			return Savegame.CollectionStatus.NotSpawned;
		}
	}

	// Do nothing because we don't want the default bahviour when the pickup is registered and unregistered
	public override void RegisterWithPickupManager()
	{
	}

	// Do nothing because we don't want the default bahviour when the pickup is registered and unregistered
	public override void UnregisterFromPickupManager()
	{
	}

	private void OnSceneLoaderFinishedLoadingEvent(SceneLoaderFinishedLoadingEvent ev)
	{
		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Unsubscribe(OnSceneLoaderFinishedLoadingEvent);

		// An already unlocked tonic leaves the object in whatever state the scene gave it.
		if (GetCollectionStatus() == Savegame.CollectionStatus.Collected)
			return;

		// Is this tonic pickup being controlled externally? (e.g by TonicReceivedCutsceeneController)
		// Or does it control its own state
		if(SpawnedByObject == null)
		{
			SetTonicPickupActive(!DisabledOnStart);
		}
		else
		{
			// Started on CoroutineHelper because this object may be inactive, and an inactive
			// object cannot run its own coroutines.
			CoroutineHelper.instance.StartCoroutine(SetupForSpawningByObject());
		}

	}

	private void SetTonicPickupActive(bool active)
	{
		// The spawnable is enabled only while the pickup is hidden, so the two always hold
		// opposite states.
		this.GetComponentWithAssert<OWCollectibleSpawnable>().enabled = !active;
		gameObject.SetActive(active);
	}

	private IEnumerator SetupForSpawningByObject()
	{
		// Wait for Save files to be loaded
		if (DestroyableMonoBehaviourSingleton<SerialisedDataComponentManager>.exists)
		{
			while (!DestroyableMonoBehaviourSingleton<SerialisedDataComponentManager>.instance.SerialisedDataCanBeRead)
			{
				yield return null;
			}
		}

		// If the spawning object is already inactive, the pickup is shown regardless of
		// DisabledOnStart.
		if (SpawnedByObject.activeSelf)
		{
			SetTonicPickupActive(!DisabledOnStart);
		}
		else
		{
			SetTonicPickupActive(true);
		}
	}
}
