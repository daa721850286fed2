/*
 * Map marker for a level entrance that carries its world and warp data. SetLevelMarker activates
 * the marker only when the warp's overworld area is unlocked, and toggles its object by
 * LevelMarkerUnlocked. An entrance whose area is unlocked but whose marker is still locked is
 * shown as already revealed.
 */
using UnityEngine.EventSystems;

public class UIMenuMapLevelEntranceController : UIMenuMapItemController, ISelectHandler, ICancelHandler, ISubmitHandler
{
	public WorldID WorldID;

	public bool IndoorLevelEntrance;

	private ObjectToggle mObjectToggle;

	public LevelEntranceWarpData LevelEntranceWarpData { get; set; }

	public bool LevelMarkerUnlocked { get; set; }

	public bool IsWorldCompleted
	{
		get
		{
			SavegameManager instance = MonoBehaviourSingleton<SavegameManager>.instance;
			// True as soon as any level of the world has at least one successful attempt with
			// challenge type None; a world with no levels gives false.
			for (int i = 0; i < WorldID.worldData.levels.Length; i++)
			{
				if (instance.GetLevelSuccessfulAttempts(WorldData.ChallengeType.None, WorldID.worldIndex, i) > 0)
				{
					return true;
				}
			}
			return false;
		}
	}

	public override void Awake()
	{
		base.Awake();
		mObjectToggle = this.GetComponentWithAssert<ObjectToggle>();
	}

	public void SetLevelMarker()
	{
		// LevelEntranceWarpData must be assigned before this is called.
		bool isAreaUnlocked = LevelEntranceWarpData.OverworldArea.IsAreaUnlocked;
		mObjectToggle.TurnObjectOn(LevelMarkerUnlocked);
		base.gameObject.SetActive(isAreaUnlocked);
		if (isAreaUnlocked && !LevelMarkerUnlocked)
		{
			MarkerAlreadyRevealed();
		}
	}
}
