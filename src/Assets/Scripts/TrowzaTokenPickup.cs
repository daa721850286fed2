using UnityEngine;

public class TrowzaTokenPickup : BasePickup
{
	/// <summary>
	/// Also sizes the model arrays in TrowzerTokenModelSelector. Identifier indexes the material
	/// toggle arrays, so it must stay below their length.
	/// </summary>
	public static readonly int MaxTrowzaTokenPickupsPerState = 5;

	public MaterialToggle[] ModelMaterialTogglesStatic;
	public MaterialToggle[] ModelMaterialTogglesDynamic;
	public float GizmoScale = 20f;
	public Vector3 GizmoOffset = Vector3.zero;

	private bool mGhostTokenPickup;

	protected override void OnEnable()
	{
		base.OnEnable();

		// If we are in pause mode then exit
		if (Singleton<PauseController>.instance.IsPaused)
			return;

		EventDispatcher<LevelEndSequenceStartedEvent>.Unsubscribe(OnLevelEndSequenceStarted);
	}

	protected override void OnDestroy()
	{
		// Unsubscribe from events
		EventDispatcher<LevelEndSequenceStartedEvent>.Unsubscribe(OnLevelEndSequenceStarted);
		base.OnDestroy();
	}

	public override void DoSpawn()
	{
		base.DoSpawn();

		// A token already saved as collected for this level state is a ghost. Its materials are
		// switched off and it does not tween to the HUD when collected.
		mGhostTokenPickup = SavegameManager.instance.GetCollectTrowzaToken(PickupData.Identifier, PickupData.LevelState) == Savegame.CollectionStatus.Collected;
		// Identifier must be a valid index into both toggle arrays.
		ModelMaterialTogglesStatic[PickupData.Identifier].SetMaterialOn(!mGhostTokenPickup);
		ModelMaterialTogglesDynamic[PickupData.Identifier].SetMaterialOn(!mGhostTokenPickup);
	}

	public override void Collect(PlayerLogic player)
	{
		base.Collect(player);

		// Subscribe to level end sequence events. We need to wait until the end of the level so we can accurately save what the player collected
		EventDispatcher<LevelEndSequenceStartedEvent>.Subscribe(OnLevelEndSequenceStarted);

		// Tween trowza token from world to HUD
		if (DestroyableMonoBehaviourSingleton<HudController>.exists && !mGhostTokenPickup)
			DestroyableMonoBehaviourSingleton<HudController>.instance.TweenTrowzerTokenToHud(Dynamic.transform.position, transform.lossyScale, PickupData.Value, PickupData.Identifier);
	}

	// Save collected state
	private void OnLevelEndSequenceStarted(LevelEndSequenceStartedEvent ev)
	{
		// Unsubscribe from level end events 
		EventDispatcher<LevelEndSequenceStartedEvent>.Unsubscribe(OnLevelEndSequenceStarted);

		// Save the data now. Don't wait to be destroyed in case something goes wrong that would mean we dont get to be destroyed
		// It's then up to the game to call WriteToDisk
		SavegameManager savegameManager = SavegameManager.instance;
		// The Unity object check skips saving when no manager instance is alive.
		if (savegameManager)
		{
			savegameManager.CollectTrowzaToken(PickupData.Identifier, PickupData.LevelState, PickupData.Value, Savegame.CollectionStatus.Collected);
		}
	}
}
