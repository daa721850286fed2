/*
 * Runs an interactive overworld map screen. Each frame it reads map input, tweens the map between
 * a zoomed-in and a zoomed-out scale, and moves a cursor that is pulled toward the nearest active
 * marker; a marker is selected when the cursor rests exactly on it. Awake flattens the level,
 * paywall, NPC and single markers into one indexed list, which zoom rescaling, cursor gravity and
 * left/right cycling all share. Selecting or submitting a marker arrives through the delegate
 * callbacks, which show info or ask for a warp confirmation. A confirmed warp then runs in order:
 * fade-out end, teleport, area entry, fade-in end. Two coroutines, one revealing a newly unlocked
 * area and one playing a bee rescue, take over the cursor and the zoom with unscaled waits and
 * restore the defaults when they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen is the select delegate of every marker prepared in Awake and the bee tween delegate.
/// It also receives select and cancel events whenever the screen's own GameObject is the
/// EventSystem selection, which is how "no marker selected" is represented.
/// </summary>
public class MapScreenController : UiMenuScreenController, IUIMapSelectionDelegate, ISelectHandler, ICancelHandler, IUIBeeTweenDelegate
{
    /// <summary>
    /// During left/right cycling, the progress added each unscaled second is passed to
    /// Vector3.MoveTowards as the maximum distance from the fixed start point, so the cursor covers
    /// this many local units per second.
    /// </summary>
    [SerializeField] private float mMoveTowardSpeed = 2.5f;
    /// <summary>
    /// Used as a per-second lerp factor: at 2.5 and 60 fps the focused marker closes about 4% of
    /// the remaining gap to its enlarged scale each frame.
    /// </summary>
    [SerializeField] private float mMarkerFocusScaleSpeed = 2.5f;
    /// <summary>
    /// Temporarily replaced by an area's ZoomScale during RevealUnlockedArea and restored from
    /// mDefaultZoomIn afterwards.
    /// </summary>
    [SerializeField] private float mZoomInScale = 1f;
    [SerializeField] private float mZoomOutScale = 0.33f;
    /// <summary>
    /// Target local scale for markers and the bee while zoomed out; zoomed in they aim for 1.
    /// </summary>
    [SerializeField] private float mIconScale = 0.5f;
    /// <summary>
    /// Target local scale for the cursor at both zoom levels; RecalculateZoomedPosition lerps
    /// toward it as zoom progresses.
    /// </summary>
    [SerializeField] private float mCurosrScale = 1f;

    /// <summary>
    /// Local units per second at full stick deflection. For example, zoomed out with an axis value
    /// of 0.5 the speed is 90 units/s, about 1.5 units per frame at 60 fps.
    /// </summary>
    [SerializeField] private float mMapCursorSpeedZoomedIn = 280f;
    [SerializeField] private float mMapCursorSpeedZoomedOut = 180f;

    /// <summary>
    /// Inside the distance, the cursor is pulled toward the closest marker at this speed times the
    /// cursor's local x scale. Zoomed in at 60 fps with unit scale that is 5 units per frame once
    /// within 80 units.
    /// </summary>
    [SerializeField] private float mMarkerGravitationalSpeedZoomedIn = 300f;
    [SerializeField] private float mMarkerGravitationalDistanceZoomedIn = 80f;
    [SerializeField] private float mMarkerGravitationalSpeedZoomedOut = 150f;
    [SerializeField] private float mMarkerGravitationalDistanceZoomedOut = 40f;

    public Camera MapCam;

    /// <summary>
    /// World-space corners of the overworld area that RealWorldToMapPositionConversion projects
    /// through MapCam onto the map; BottomLeft is also the origin the projected position is
    /// measured from.
    /// </summary>
    public Vector3 BottomLeft;
    public Vector3 TopRight;
    public Vector2 MapNormalisedScrollPositionClamp;

    public Transform MapImage;
    public Transform MapView;
    public GameObject ScrollRectMap;
    public GameObject MapCursor;
    public RectTransform PlayerMarker;
    public RectTransform QueenBeeTransform;

    public LocalisedTextObject WarpConfirmMessage;
    public ObjectToggle LegendTextWarpToggle;

    public GameObject Legends;

    /// <summary>
    /// The order here matters. Awake lays markers into mMapItems as levels, paywalls, NPCs, then
    /// boss, player, hidden and bee start. Each controller receives its position within its own
    /// array as listIndex, and OnSelectionChange and OnSelectionSubmit index back into that array.
    /// </summary>
    public UIMenuMapLevelEntranceController[] MapItemsLevels;
    public UIMenuMapPaywallController[] MapItemsPaywalls;
    public UIMenuMapNPCController[] MapItemsNPCs;
    public GameObject[] MiscMapItems;
    public UIMenuMapLevelEntranceController MapItemBoss;
    public UIMenuMapItemController MapItemPlayer;
    public UIMenuMapBeeItemController MapItemBee;
    public UIMenuMapItemController HiddenMapItem;
    /// <summary>
    /// Wrapped as an Unselectable map item, so it is rescaled with the zoom but skipped by gravity
    /// and selection.
    /// </summary>
    public UIMenuMapItemController BeeTweenStartPositionTransform;

    public OverworldAreaSetup AreaSetup;
    /// <summary>
    /// Indexed by paywall identifier, the same index passed to IsPaywallUnlocked and stored in
    /// OverworldAreaData.PaywallIdentifiers.
    /// </summary>
    public PaywallMarkerGroup[] PaywallMarkerGroups;
    public MapAreaRevealDelay MapRevealDelay;
    /// <summary>
    /// Parallel to AreaSetup.OverworldAreas: entry i belongs to area i. Awake and PreparePaywalls
    /// read both arrays with the same index.
    /// </summary>
    public UIMapRevealData[] MapRevealData;
    public BeeRescueFlowData BeeRescueFlow;

    public MapItemInfoContainerController MapItemInfoContainerController;

    public float MarkerHighlightScale;
    public TweenParams MarkerHighlightScaleTweenParams;
    public TweenParams ZoomTweenParams;
    public AK.Wwise.Event AKZoomIn;
    public AK.Wwise.Event AKZoomOut;
    public AK.Wwise.Event AKCycleLeftStart;
    public AK.Wwise.Event AKCycleLeftEnd;
    public AK.Wwise.Event AKCycleRightStart;
    public AK.Wwise.Event AKCycleRightEnd;
    public AK.Wwise.Event AKRevealArea;
    public AK.Wwise.Event AKSelectYooka;

    public Vector3 PlayerInfoLeftPosition;
    public Vector3 PlayerInfoRightPosition;
    /// <summary>
    /// Compared against the player marker's x in MapView local space. Right of the threshold, the
    /// info panel goes to PlayerInfoLeftPosition; otherwise it goes to PlayerInfoRightPosition.
    /// </summary>
    public float PlayerInfoPositionSwitchThreshold;
    public HudCounterController QueenBeeCounterController;

    public GameObject MapAudioSource;

    private UIImageController mMapCursorImage;
    private Animator mMapCursorAnimator;
    private UiScrollController mScrollController;
    /// <summary>
    /// Produces the 0 to 1 zoom progress; its parameters are swapped for reveal or bee flows
    /// through mCurrentZoomTweenParams.
    /// </summary>
    private TweenFloat mZoomTweenFloat = new TweenFloat();
    /// <summary>
    /// Reused for every warp. Its GameObject is set once when the player is first looked up, the
    /// pose is set in ConfirmWarp, and the event is dispatched in WarpPlayer.
    /// </summary>
    private ObjectTeleportedEvent mPlayerTeleportedEvent = new ObjectTeleportedEvent();
    /// <summary>
    /// Appended to on every OverworldNPCEnabledEvent, with no removal or duplicate check; NPCWarp
    /// uses the first entry whose NPCIndex matches.
    /// </summary>
    private List<NPCWarpData> mNPCWarpDestinations = new List<NPCWarpData>();
    /// <summary>
    /// Scratch arrays for GetWorldCorners, reused each frame. Unity fills them clockwise from
    /// bottom-left, so index 0 is the minimum corner and index 2 the maximum.
    /// </summary>
    private Vector3[] mItemCorners = new Vector3[4];
    private Vector3[] mContainerCorners = new Vector3[4];

    /// <summary>
    /// Normalised scroll centre, where the map sits when fully zoomed out.
    /// </summary>
    private readonly Vector2 ScrollRectNormalisedCenter = Vector2.one * 0.5f;
    /// <summary>
    /// Cleared while a zoom tween or a left/right cursor move runs, and set again when that
    /// finishes; it gates cursor, gravity, selection and new zoom requests.
    /// </summary>
    private bool mMapInputEnabled = true;

    private bool mHasAssignedLevelWarpData;
    /// <summary>
    /// A value of 1 means no zoom tween is in progress.
    /// </summary>
    private float mZoomProgress = 1f;
    private PlayerInput mPlayerInput;
    private LocalisationGameUtility mMapMessageGameUtility;
    private TweenParams mCurrentZoomTweenParams;
    private ObjectEventDispatcher mPlayerEventDispatcher;
    private Transform mPlayer;
    private Dictionary<OverworldAreaData, UIMapRevealData> mOverworldAreaDataLookup = new Dictionary<OverworldAreaData, UIMapRevealData>();
    private RectTransform[] mBeeTargets;
    private RectTransform mBeeRectTransform;
    private Rect mMapScrollFullRect;
    private RectTransform MapCursorRectTransform;
    private RectTransform mMapRectImageTransform;
    private ScrollRect mMapScrollRect;
    private MapItem[] mMapItems;
    private Vector3 mCursorMovement;
    private Vector3 mStartMoveTowardPosition;
    private Vector3 mEndMoveTowardPosition;
    /// <summary>
    /// Fallback player marker position when the player projects outside the map. Vector3.zero is
    /// treated as "never recorded".
    /// </summary>
    private Vector3 mLastDoorPosition;
    private Vector2 mMapScrollMesurements;
    /// <summary>
    /// Normalised scroll position that a zoom-in tween ends at and a zoom-out tween starts from.
    /// </summary>
    private Vector2 mZoomedInPosition;
    /// <summary>
    /// None whenever the screen's own object is selected; otherwise it holds the type of the last
    /// marker reported through OnSelectionChange.
    /// </summary>
    private MarkerType mSelectedMarkerType = MarkerType.None;
    private bool mAreaRevealAnimFinished;
    private bool mIsZooming;
    private bool mMapIsZoomedOut;
    private bool mIsMovingTowards;
    private float mMoveTowardsProgress;
    private float mDefaultZoomIn;
    private TweenParams mDefaultZoomTweenParams;
    private Rect mMapScrollViewRect;
    /// <summary>
    /// Persists across frames; the nearest-marker search in UpdateGravitationalMove starts by
    /// comparing against last frame's winner.
    /// </summary>
    private int mClosestMarkerIndex;
    private int mMapRevealAnimationID;
    private int mMapCursorSelectAnimationID;
    private bool mWaitingForBeeRescureFlow;
    /// <summary>
    /// Set while the cursor is hidden by the reveal or bee flows, so marker selection callbacks are
    /// ignored.
    /// </summary>
    private bool mBlockSelection;
    /// <summary>
    /// Holds the warp target across the fade-out and fade-in events: the area to enter and, for
    /// indoor level entrances, the marker whose position becomes the last door position.
    /// </summary>
    private OverworldAreaData mWarpOverworldAreaData;
    private Transform mWarpMapTransform;

    [System.Serializable]
    public class PaywallMarkerGroup
    {
        public UIMenuMapPaywallController[] Markers;

        /// <summary>
        /// Shows or hides every marker in the group together.
        /// </summary>
        public void Show(bool show)
        {
            for(int i = 0; i < this.Markers.Length; i++)
            {
                this.Markers[i].SetPaywallMarker(show);
            }
        }
    }

    /// <summary>
    /// The float delays are serialised; Awake builds the matching unscaled waits, and each wait is
    /// Reset before every yield so it can be reused across runs.
    /// </summary>
    [System.Serializable]
    public class MapAreaRevealDelay
    {
        public float BeforePaywallDisableDelay;
        public float BeforeZoomOutDelay;
        public float BeforeZoomBackInDelay;
        public float BeforeRevealDelay;
        public float PaywallPlacementDelay;
        public float BeforeUnPauseDelay;

        public WaitForUnscaledSeconds WaitBeforePaywallDisable;
        public WaitForUnscaledSeconds WaitBeforeZoomOut;
        public WaitForUnscaledSeconds WaitBeforeZoomBackIn;
        public WaitForUnscaledSeconds WaitBeforeReveal;
        public WaitForUnscaledSeconds WaitPaywallPlacement;
        public WaitForUnscaledSeconds WaitBeforeUnPause;
    }

    [System.Serializable]
    public class BeeRescueFlowData
    {
        public float BeforeZoomInDelay;
        public float AfterZoomInDelay;
        public float EndDelay;

        public WaitForUnscaledSeconds WaitBeforeZoomInDelay;
        public WaitForUnscaledSeconds WaitAfterZoomInDelay;
        public WaitForUnscaledSeconds WaitEnd;

        public TweenParams BeeZoomTweenParams;
    }

    private class MapItem
    {
		public RectTransform RectTransform;
        public MarkerType MarkerType;

        public MapItem(RectTransform rectTransform, MarkerType markerType)
        {
            RectTransform = rectTransform;
            this.MarkerType = markerType;
        }
    }
	
	/// <summary>
	/// Sampled once at the start of each Update and read by the zoom, toggle and cursor steps in
	/// that frame.
	/// </summary>
	private struct PlayerInput
    {
        public Vector2 CursorMovement;
        public float Zoom;
        public bool ToggleLeft;
        public bool ToggleRight;
    }

    protected override void Awake()
    {
        base.Awake();

        // Hashes of the reveal mask animator parameter and the cursor select animator parameter,
        // computed once.
        mMapRevealAnimationID = Animator.StringToHash("Hidden");
        mMapCursorSelectAnimationID = Animator.StringToHash("Selected");

        // Sizes the flat marker list. The slots after the NPC entries are filled by the four
        // single entries prepared below, counted through MiscMapItems.Length; the MiscMapItems
        // objects themselves are never wrapped.
        int mapItemsCount = this.MapItemsLevels.Length + this.MapItemsNPCs.Length + this.MapItemsPaywalls.Length + this.MiscMapItems.Length;
        mMapItems = new MapItem[mapItemsCount];

        int mapItemIndex = 0;
        // Layout example: 3 levels, 2 paywalls and 4 NPCs give levels at 0 to 2, paywalls at 3 and
        // 4, NPCs at 5 to 8, then boss 9, player 10, hidden 11 and bee start 12.
        PrepareMapItemControllers(this.MapItemsLevels, MarkerType.Level, ref mapItemIndex);
        PrepareMapItemControllers(this.MapItemsPaywalls, MarkerType.Paywalls, ref mapItemIndex);
        PrepareMapItemControllers(this.MapItemsNPCs, MarkerType.NPC, ref mapItemIndex);
        // Single markers have no owning array, so their listIndex is always 0.
        PrepareMapItemController(this.MapItemBoss, MarkerType.Boss, ref mapItemIndex, 0);
        PrepareMapItemController(this.MapItemPlayer, MarkerType.Player, ref mapItemIndex, 0);
        PrepareMapItemController(this.HiddenMapItem, MarkerType.Secret, ref mapItemIndex, 0);
        // The bee start point is only a RectTransform; it gets no delegate and no SetItem call.
        PrepareMapItem(this.BeeTweenStartPositionTransform.GetComponent<RectTransform>(), MarkerType.Unselectable, ref mapItemIndex);

        this.mMapCursorAnimator = this.MapCursor.GetComponentWithAssert<Animator>();
        this.mMapRectImageTransform = this.MapImage.GetComponentWithAssert<RectTransform>();
        this.mMapScrollRect = this.ScrollRectMap.GetComponentWithAssert<ScrollRect>();
        this.mScrollController = this.ScrollRectMap.GetComponentWithAssert<UiScrollController>();
        // Cached once; SetPlayerPosition and OnOverworldDoorEntranceEvent test converted player
        // positions against this rect.
        this.mMapScrollFullRect = ScrollRectMap.GetComponentWithAssert<RectTransform>().rect;
        this.MapCursorRectTransform = this.MapCursor.GetComponentWithAssert<RectTransform>();

        this.mMapCursorImage = this.MapCursor.GetComponentWithAssert<UIImageController>();
        this.mBeeRectTransform = MapItemBee.GetComponent<RectTransform>();
        this.mMapScrollViewRect = MapView.GetComponentWithAssert<RectTransform>().rect;

        // Subscribed for the object's lifetime, not just while the screen is shown, so door
        // entrances and NPC enablement are recorded while the map is closed.
        EventDispatcher<OverworldDoorEntranceEvent>.Subscribe(this.OnOverworldDoorEntranceEvent);
        EventDispatcher<OverworldNPCEnabledEvent>.Subscribe(this.OnOverworldNPCEnabledEvent);

        // Builds the wait objects from the serialised delays.
        this.MapRevealDelay.WaitBeforePaywallDisable = new WaitForUnscaledSeconds(this.MapRevealDelay.BeforePaywallDisableDelay);
        this.MapRevealDelay.WaitBeforeZoomOut = new WaitForUnscaledSeconds(this.MapRevealDelay.BeforeZoomOutDelay);
        this.MapRevealDelay.WaitBeforeZoomBackIn = new WaitForUnscaledSeconds(this.MapRevealDelay.BeforeZoomBackInDelay);
        this.MapRevealDelay.WaitBeforeReveal = new WaitForUnscaledSeconds(this.MapRevealDelay.BeforeRevealDelay);
        this.MapRevealDelay.WaitPaywallPlacement = new WaitForUnscaledSeconds(this.MapRevealDelay.PaywallPlacementDelay);
        this.MapRevealDelay.WaitBeforeUnPause = new WaitForUnscaledSeconds(this.MapRevealDelay.BeforeUnPauseDelay);

        this.BeeRescueFlow.WaitBeforeZoomInDelay = new WaitForUnscaledSeconds(this.BeeRescueFlow.BeforeZoomInDelay);
        this.BeeRescueFlow.WaitAfterZoomInDelay = new WaitForUnscaledSeconds(this.BeeRescueFlow.AfterZoomInDelay);
        this.BeeRescueFlow.WaitEnd = new WaitForUnscaledSeconds(this.BeeRescueFlow.EndDelay);

        this.mPlayerInput = new PlayerInput();

        // Size of the scroll area that player world positions are scaled into.
        this.mMapScrollMesurements = new Vector2(ScrollRectMap.GetComponent<RectTransform>().rect.width, ScrollRectMap.GetComponent<RectTransform>().rect.height);
        // Defaults kept so the reveal and bee flows can restore the zoom-in scale and tween
        // parameters they override.
        this.mDefaultZoomIn = this.mZoomInScale;
        this.mCurrentZoomTweenParams = this.ZoomTweenParams;
        this.mDefaultZoomTweenParams = this.mCurrentZoomTweenParams;

        // Maps each overworld area to its reveal data. MapRevealData needs an entry for every
        // area, and a later duplicate area overwrites an earlier one.
        for (int i = 0; i < this.AreaSetup.OverworldAreas.Length; i++)
        {
            this.mOverworldAreaDataLookup[this.AreaSetup.OverworldAreas[i]] = this.MapRevealData[i];
        }

        // Targets handed to the bee: slot 0 is reset to the player marker in ShowBeeRescued, and
        // slot 1 is the queen bee.
        this.mBeeTargets = new RectTransform[] {
            PlayerMarker,
            QueenBeeTransform
        };
    }

    protected override void OnDestroy()
    {
        EventDispatcher<OverworldDoorEntranceEvent>.Unsubscribe(this.OnOverworldDoorEntranceEvent);
        EventDispatcher<OverworldNPCEnabledEvent>.Unsubscribe(this.OnOverworldNPCEnabledEvent);
        // Also unsubscribes the message box handlers in case the object is destroyed while the
        // screen is shown.
        EventDispatcher<MessageBoxShownEvent>.Unsubscribe(this.MessageBoxShown);
        EventDispatcher<MessageBoxHiddenEvent>.Unsubscribe(this.MessageBoxHidden);
        base.OnDestroy();
    }

    private void PrepareMapItemControllers(UIMenuMapItemController[] mapItemControllers, MarkerType markerType, ref int mapItemIndex)
    {
        for (int i = 0; i < mapItemControllers.Length; i++)
        {
            PrepareMapItemController(mapItemControllers[i], markerType, ref mapItemIndex, i);
        }
    }

    private void PrepareMapItemController(UIMenuMapItemController mapItemController, MarkerType markerType, ref int mapItemIndex, int listIndex)
    {
        // Tells the controller its own-array index and type, so its selection callbacks can report
        // them back to this delegate.
        mapItemController.SetItem(listIndex, markerType, this.MarkerHighlightScaleTweenParams, MapAudioSource);
        mapItemController.selectDelegate = this;
        PrepareMapItem(mapItemController.GetComponent<RectTransform>(), markerType, ref mapItemIndex);
    }

    private void PrepareMapItem(RectTransform rectTransform, MarkerType markerType, ref int mapItemIndex)
    {
        this.mMapItems[mapItemIndex] = new MapItem(rectTransform, markerType);
        mapItemIndex++;
    }

    public override void ShowScreen(bool isNavigationForward)
    {
        // The scroll map is activated before the base show.
        this.ScrollRectMap.SetActive(true);
        base.ShowScreen(isNavigationForward);

        AssignLevelWarpData();
        this.Legends.SetActive(true);
        if (this.mMapMessageGameUtility == null)
        {
            this.mMapMessageGameUtility = new LocalisationGameUtility(this.WarpConfirmMessage.TextData);
        }

        // -1 and null mean no paywall is being revealed, so paywalls and masks come only from
        // saved unlock state.
        PrepareMap(-1, null);
        SetActiveMarkers();

        this.mIsMovingTowards = false;
        // Forces the zoomed-out flag, then requests a zoom in with immediate set. The flag flips
        // to zoomed in with progress already at 1, and the UpdateMapZoom call below applies the
        // zoomed-in scale and re-enables input in the same frame.
        this.mMapIsZoomedOut = true;
        OnMapZoomSelected(1, MapCursorRectTransform.position, true);
        UpdateMapZoom();
        SetPlayerPosition();
        
        // The cursor is placed on the player marker, and the scroll is centred on it.
        MapCursorRectTransform.localPosition = PlayerMarker.localPosition;
        mMapScrollRect.normalizedPosition = mScrollController.GetScrollToSelectedCenter(MapCursorRectTransform.position, MapNormalisedScrollPositionClamp);
        // Message box events are only handled while the screen is shown; HideScreen unsubscribes.
        EventDispatcher<MessageBoxShownEvent>.Subscribe(this.MessageBoxShown);
        EventDispatcher<MessageBoxHiddenEvent>.Subscribe(this.MessageBoxHidden);
    }

    protected override void OnUIViewShown()
    {
        base.OnUIViewShown();
        // Update runs only once the view has finished showing; HideScreen disables it again.
        this.enabled = true;
    }

    public override void HideScreen(bool isNavigationForward)
    {
        // The base always receives false, whatever the argument. The screen's own object is then
        // selected, so no marker stays selected, and Update is disabled.
        base.HideScreen(false);
        EventSystem.current.SetSelectedGameObject(this.gameObject);
        this.enabled = false;
        EventDispatcher<MessageBoxShownEvent>.Unsubscribe(this.MessageBoxShown);
        EventDispatcher<MessageBoxHiddenEvent>.Unsubscribe(this.MessageBoxHidden);
    }

    private void AssignLevelWarpData()
    {
        // Runs once per instance: warp data is fetched on the first ShowScreen and reused
        // afterwards.
        if (this.mHasAssignedLevelWarpData)
        {
            return;
        }

        LevelEntranceTracker levelEntranceTracker = LevelEntranceTracker.instance;
        for (int i = 0; i < this.MapItemsLevels.Length; i++)
        {
            UIMenuMapLevelEntranceController entranceController = MapItemsLevels[i];
            entranceController.LevelEntranceWarpData = levelEntranceTracker.GetLevelEntranceWarpData(entranceController.WorldID);
        }

        this.MapItemBoss.LevelEntranceWarpData = levelEntranceTracker.GetLevelEntranceWarpData(this.MapItemBoss.WorldID);
        this.mHasAssignedLevelWarpData = true;
    }
	
    private void SetActiveMarkers()
    {
        SavegameManager savegameManager = SavegameManager.instance;

        for (int i = 0; i < this.MapItemsLevels.Length; i++)
        {
            this.MapItemsLevels[i].SetLevelMarker();
        }

        for (int i = 0; i < this.MapItemsNPCs.Length; i++)
        {
            // NPC markers appear only after the player has interacted with that NPC.
            this.MapItemsNPCs[i].gameObject.SetActive(this.MapItemsNPCs[i].HasInteracted());
        }

        this.MapItemBoss.gameObject.SetActive(true);
        // The hidden marker is shown only while the FoundMapClue stat equals 1; SelectHiddenSecret
        // sets it back to 0.
        this.HiddenMapItem.gameObject.SetActive(GameStatManager.instance.GetCurrentValue(EGameStats.FoundMapClue) == 1);
    }

    private void SetPlayerPosition()
    {
        Vector3 playerPosition = GetPlayerPosition();

        // If the player projects outside the map, the marker moves to the last recorded door
        // position. If none has been recorded, the marker keeps its previous position.
        if (mMapScrollFullRect.Contains(playerPosition))
        {
            PlayerMarker.localPosition = playerPosition;
        }
        else if (mLastDoorPosition != Vector3.zero)
        {
            PlayerMarker.localPosition = mLastDoorPosition;
        }
    }

    private Vector3 GetPlayerPosition()
    {
        // The player 0 transform and its event dispatcher are looked up lazily on first use and
        // cached.
        if (this.mPlayer == null)
        {
            this.mPlayer = PlayerManager.instance.GetPlayer(0).transform;
            mPlayerTeleportedEvent.mGameObject = mPlayer.gameObject;
            this.mPlayerEventDispatcher = mPlayer.GetComponent<ObjectEventDispatcher>();
        }

        Vector2 scrollArea = new Vector2(this.mMapScrollMesurements.x, this.mMapScrollMesurements.y);

        // BottomLeft doubles as the offset origin, and no map offset is added.
        return RealWorldToMapPositionConversion(mPlayer.position, this.BottomLeft, this.TopRight, scrollArea, this.BottomLeft, Vector3.zero);
    }

    /// <summary>
    /// Projects all points through MapCam into screen space, measures the position from the offset
    /// point, divides by the screen-space extent of the map corners and scales to the image size,
    /// then subtracts half the size so the origin is the map centre. Example: corners at screen
    /// (100,50) and (900,450), offset at (100,50), image 2000x1000 and player at screen (500,250)
    /// give (0.5,0.5), then (1000,500), then (0,0), the centre. Depth is ignored.
    /// </summary>
    private Vector2 RealWorldToMapPositionConversion(Vector3 position, Vector3 bottomLeft, Vector3 topRight, Vector2 mapImageMesurements, Vector3 overWorldOffset, Vector3 mapOffset)
    {
        Vector3 screenPoint = this.MapCam.WorldToScreenPoint(position);
        Vector3 bottomLeftPoint = this.MapCam.WorldToScreenPoint(bottomLeft);
        Vector3 topRightPoint = this.MapCam.WorldToScreenPoint(topRight);
        Vector3 overWorldOffsetInScreenPts = this.MapCam.WorldToScreenPoint(overWorldOffset);

        Vector2 mapArea = topRightPoint - bottomLeftPoint;
        screenPoint.x -= overWorldOffsetInScreenPts.x;
        screenPoint.y -= overWorldOffsetInScreenPts.y;
        screenPoint.x = screenPoint.x / mapArea.x;
        screenPoint.x *= mapImageMesurements.x;

        screenPoint.y = screenPoint.y / mapArea.y;
        screenPoint.y *= mapImageMesurements.y;

        screenPoint.x += mapOffset.x * mMapRectImageTransform.localScale.x;
        screenPoint.y += mapOffset.y * mMapRectImageTransform.localScale.y;

        return new Vector2(screenPoint.x - (mapImageMesurements.x / 2f), screenPoint.y - (mapImageMesurements.y / 2f));
    }

    private void Update()
    {

        // Input comes from the combined any-input player, with actions identified by casting the
        // EInputActions values to int.
        Rewired.Player rewiredPlayer = SystemManager.instance.GetInput(PlayerType.AnyInput);
        this.mPlayerInput.Zoom = rewiredPlayer.GetAxis((int)EInputActions.HUDMapZoom);
        this.mPlayerInput.ToggleLeft = rewiredPlayer.GetButtonDown((int)EInputActions.HUDMapLocationLeft);
        this.mPlayerInput.ToggleRight = rewiredPlayer.GetButtonDown((int)EInputActions.HUDMapLocationRight);
        this.mPlayerInput.CursorMovement = new Vector2(rewiredPlayer.GetAxis((int)EInputActions.HUDMapMoveX), rewiredPlayer.GetAxis((int)EInputActions.HUDMapMoveY));

        // Zoom and toggle run even while input is disabled, so running zoom tweens and cursor
        // moves keep advancing. Cursor, gravity and selection run only while input is enabled, and
        // selection additionally needs the canvas group to be interactable.
        UpdateMapZoom();
        ToggleToNextLevelIcon();

        if (this.mMapInputEnabled)
        {
            UpdateMapCursor();
            UpdateGravitationalMove();
            if (this.mCanvasGroup.interactable)
            {
                UpdateMarkerSelection();
            }
        }
    }

    private void UpdateMapZoom()
    {
        // New zoom requests are accepted only while input is enabled, so a running zoom cannot be
        // reversed halfway.
        if (this.mMapInputEnabled)
        {
            OnMapZoomSelected(this.mPlayerInput.Zoom, MapCursorRectTransform.position);
        }

        // The check uses the progress left by the previous call, before this frame's tween step. A
        // normal zoom therefore re-enables input the frame after it finishes, while an immediate
        // zoom, with progress already 1, re-enables it at once.
        if (this.mIsZooming && this.mZoomProgress == 1)
        {
            this.mMapInputEnabled = true;
            this.mIsZooming = false;
        }

        // Advanced with unscaled time so zooming works while the game is paused, and clamped so
        // progress never exceeds 1.
        this.mZoomProgress = this.mZoomTweenFloat.TweenValue(Time.unscaledDeltaTime);
        this.mZoomProgress = this.mZoomProgress < 1f ? this.mZoomProgress : 1f;
        // The scale before this frame's change is kept so RecalculateZoomedPosition can move the
        // cursor and markers by the ratio of new to old scale.
        Vector3 previousContentScale = this.mMapRectImageTransform.localScale;

        if (this.mMapIsZoomedOut)
        {
            this.mMapRectImageTransform.localScale = Vector3.Lerp(Vector3.one * this.mZoomInScale, Vector3.one * this.mZoomOutScale, this.mZoomProgress);
            RecalculateZoomedPosition(MapCursorRectTransform, mCurosrScale, previousContentScale);
            // While zooming out, the scroll glides from the remembered zoomed-in position to the
            // centre.
            this.mMapScrollRect.normalizedPosition = Vector2.Lerp(this.mZoomedInPosition, ScrollRectNormalisedCenter, this.mZoomProgress);
        }
        else
        {
            this.mMapRectImageTransform.localScale = Vector3.Lerp(Vector3.one * this.mZoomOutScale, Vector3.one * this.mZoomInScale, this.mZoomProgress);
            RecalculateZoomedPosition(MapCursorRectTransform, mCurosrScale, previousContentScale);

            // During a zoom-in tween the scroll glides from the centre to the target. Once the
            // tween is finished, it follows the cursor every frame instead.
            if (this.mIsZooming)
            {
                this.mMapScrollRect.normalizedPosition = Vector2.Lerp(ScrollRectNormalisedCenter, this.mZoomedInPosition, this.mZoomProgress);
            }
            else
            {
                this.mMapScrollRect.normalizedPosition = this.mScrollController.GetScrollToSelectedCenter(MapCursorRectTransform.position, MapNormalisedScrollPositionClamp);
            }
        }

        float iconScale = mMapIsZoomedOut ? mIconScale : 1;

        for (int i = 0; i < this.mMapItems.Length; i++)
        {
            RecalculateZoomedPosition(this.mMapItems[i].RectTransform, iconScale, previousContentScale);
        }

        // The bee is rescaled directly, since it is not in mMapItems.
        this.mBeeRectTransform.localScale = Vector3.Lerp(mBeeRectTransform.localScale, iconScale * Vector3.one, mZoomProgress);
    }

    private void OnMapZoomSelected(float axisValue, Vector3 position, bool immediate = false)
    {
		// An axis above zero acts only when zoomed out, and one below zero only when zoomed in;
		// zero is ignored. For example, zoomed out with an axis of 0.7, the test is true == true,
		// so the map flips to zoomed in.
		if (axisValue != 0f && axisValue > 0f == this.mMapIsZoomedOut)
        {
            // The tween restarts from 0 with whatever parameters are current, which the reveal and
            // bee flows may have replaced.
            this.mZoomTweenFloat.ChangeTweenParameters(0f, 1f, this.mCurrentZoomTweenParams);
            this.mMapIsZoomedOut = !this.mMapIsZoomedOut;
            this.mZoomProgress = immediate ? 1 : 0;
            this.mZoomTweenFloat.SetProgress(this.mZoomProgress);
            this.mMapInputEnabled = false;
            this.mIsZooming = true;
            if (axisValue > 0f)
            {
                // The cursor point is taken into MapImage local space and scaled by mZoomInScale /
                // mZoomOutScale. With 1 and 0.33, a local x of 100 becomes about 303. The scroll
                // target is then computed for where that point will lie after zooming in.
                Vector3 scaledPosition = this.MapImage.InverseTransformPoint(position);
                scaledPosition /= this.mZoomOutScale;
                scaledPosition *= this.mZoomInScale;
                this.mZoomedInPosition = this.mScrollController.GetScrollToSelectedCenter(this.MapImage.TransformPoint(scaledPosition), MapNormalisedScrollPositionClamp);
                if (mPlayAKSelectEvent) AKZoomIn.Post(MapAudioSource);
            }
            else if (axisValue < 0f)
            {
                // The current scroll position is remembered so the zoom-out lerp starts from it.
                this.mZoomedInPosition = this.mMapScrollRect.normalizedPosition;
                if (mPlayAKSelectEvent) AKZoomOut.Post(MapAudioSource);
            }
        }
    }

    private void UpdateMapCursor()
    {
        SystemManager systemManager = SystemManager.instance;
        float cursorSpeed = this.mMapIsZoomedOut ? this.mMapCursorSpeedZoomedOut : this.mMapCursorSpeedZoomedIn;
        // Kept in a field because gravity and selection in the same frame check whether the player
        // is actively moving.
        mCursorMovement = new Vector3(this.mPlayerInput.CursorMovement.x * Time.unscaledDeltaTime * cursorSpeed, this.mPlayerInput.CursorMovement.y * Time.unscaledDeltaTime * cursorSpeed);

        RectTransform mapCursor = this.MapCursorRectTransform;
        mapCursor.localPosition += (ClampCursorMovement(this.MapCursorRectTransform, this.mMapRectImageTransform, this.mCursorMovement));
    }

    /// <summary>
    /// If a step would push an item edge past the container edge, that axis is replaced by the
    /// exact distance left to the edge. Example: item left at 10, container left at 0 and a step of
    /// -15 give a clamped step of -10. If the item is larger than the container, the right and
    /// bottom checks run last and win.
    /// </summary>
    private Vector3 ClampCursorMovement(RectTransform item, RectTransform container, Vector3 movement)
    {
        Vector3 clampedMovement = movement;

        // Get the Edges of the item and the container in world space
        item.GetWorldCorners(mItemCorners);
        container.GetWorldCorners(mContainerCorners);

        if (mItemCorners[0].x + movement.x < mContainerCorners[0].x)
        {
            clampedMovement.x = mContainerCorners[0].x - mItemCorners[0].x;
        }

        if (mItemCorners[2].x + movement.x > mContainerCorners[2].x)
        {
            clampedMovement.x = mContainerCorners[2].x - mItemCorners[2].x;
        }

        if (mItemCorners[2].y + movement.y > mContainerCorners[2].y)
        {
            clampedMovement.y = mContainerCorners[2].y - mItemCorners[2].y;
        }

        if (mItemCorners[0].y + movement.y < mContainerCorners[0].y)
        {
            clampedMovement.y = mContainerCorners[0].y - mItemCorners[0].y;
        }

        return clampedMovement;
    }

    private void UpdateGravitationalMove()
    {
        Vector3 closestMarkerPosition;
        Vector3 cursorPosition = this.MapCursorRectTransform.localPosition;
        float distanceToClosest;
        float movementMagnitude = this.mCursorMovement.magnitude;

        // Finds the nearest active, selectable marker, starting from last frame's winner. Ties go
        // to the later index because of the <= comparison.
        for (int i = 0; i < this.mMapItems.Length; i++)
        {
            if (this.mMapItems[i].RectTransform.gameObject.activeInHierarchy)
            {
                Vector3 markerPosition = this.mMapItems[i].RectTransform.localPosition;
                closestMarkerPosition = this.mMapItems[this.mClosestMarkerIndex].RectTransform.localPosition;
                distanceToClosest = Vector3.Distance(markerPosition, cursorPosition);
                if (distanceToClosest <= Vector3.Distance(cursorPosition, closestMarkerPosition) && this.mMapItems[i].MarkerType != MarkerType.Unselectable)
                {
                    this.mClosestMarkerIndex = i;
                }
            }

        }

        closestMarkerPosition = this.mMapItems[this.mClosestMarkerIndex].RectTransform.localPosition;
        distanceToClosest = Vector3.Distance(closestMarkerPosition, cursorPosition);

        float gravitationalDistance = this.mMapIsZoomedOut ? this.mMarkerGravitationalDistanceZoomedOut : this.mMarkerGravitationalDistanceZoomedIn;
        float gravitationalSpeed = this.mMapIsZoomedOut ? this.mMarkerGravitationalSpeedZoomedOut : this.mMarkerGravitationalSpeedZoomedIn;

        // Outside the pull radius nothing happens. Inside it, a step that would overshoot snaps
        // the cursor exactly onto the marker; for example, a marker 3 units away with a 5-unit
        // step snaps.
        if (distanceToClosest < gravitationalDistance)
        {
            Vector3 vectorBetweenPoints = closestMarkerPosition - cursorPosition;
            Vector3 moveVectorNormalized = vectorBetweenPoints.normalized;
            Vector3 targetMovement = moveVectorNormalized * (Time.unscaledDeltaTime * gravitationalSpeed * this.MapCursorRectTransform.localScale.x);
            if (targetMovement.magnitude > distanceToClosest)
            {
                this.MapCursorRectTransform.localPosition = closestMarkerPosition;
            }
            else
            {
                this.MapCursorRectTransform.localPosition += targetMovement;
            }
        }
    }

    private void UpdateMarkerSelection()
    {
        Vector3 markerPosition = this.mMapItems[this.mClosestMarkerIndex].RectTransform.localPosition;
        Vector3 cursorPosition = this.MapCursorRectTransform.localPosition;

        // Exact equality is reached only when the gravity snap or the left/right move ends
        // precisely on the marker, and only while no cursor movement happened this frame.
        // Otherwise the screen's own object is selected, which clears marker selection through
        // OnSelect.
        if (cursorPosition == markerPosition && this.mCursorMovement.magnitude == 0)
        {
            if (this.mMapItems[this.mClosestMarkerIndex].MarkerType != MarkerType.Unselectable)
            {
                EventSystem.current.SetSelectedGameObject(this.mMapItems[this.mClosestMarkerIndex].RectTransform.gameObject);
            }
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(this.gameObject);
        }

        // While a marker is selected, the closest marker is enlarged toward 1.5 times the current
        // icon scale.
        if (this.mSelectedMarkerType != MarkerType.None)
        {
            float iconScale = mMapIsZoomedOut ? mIconScale : 1;
            this.mMapItems[mClosestMarkerIndex].RectTransform.localScale = Vector3.Lerp(this.mMapItems[mClosestMarkerIndex].RectTransform.localScale, iconScale * Vector3.one * 1.5f, this.mMarkerFocusScaleSpeed * Time.unscaledDeltaTime);
        }
    }

    /// <summary>
    /// Repositions a rect in MapImage local space by the ratio of the current to the previous map
    /// scale; going from 0.33 to 1, for example, multiplies its coordinates by about 3.03. It also
    /// lerps the rect's own scale toward zoomScale by the zoom progress.
    /// </summary>
    private void RecalculateZoomedPosition(RectTransform rect, float zoomScale, Vector3 previousContentScale)
    {
        Vector3 currentScaledPosition = this.MapImage.InverseTransformPoint(rect.position);
        currentScaledPosition = new Vector3(currentScaledPosition.x / previousContentScale.x * this.mMapRectImageTransform.localScale.x, currentScaledPosition.y / previousContentScale.y * this.mMapRectImageTransform.localScale.y, 0);
        rect.position = this.MapImage.TransformPoint(currentScaledPosition);
        rect.localScale = Vector3.Lerp(rect.localScale, zoomScale * Vector3.one, this.mZoomProgress);
    }

    public void OnSelectionChange(int listIndex, MarkerType markerType)
    {
        // Ignored while the cursor is hidden by the reveal or bee flows.
        if (this.mBlockSelection)
        {
            return;
        }

        AK.Wwise.Event markerAKEvent = null;
        // listIndex indexes the array that matches markerType. Secret and other types show no info
        // and play no sound.
        switch (markerType)
        {
            case MarkerType.Level:
                LevelEntranceWarpData warpData = this.MapItemsLevels[listIndex].LevelEntranceWarpData;
                this.MapItemInfoContainerController.ShowLevelInfo(warpData.WorldID, warpData.LevelState);
                markerAKEvent = this.AKSelectionChange;
                break;
            case MarkerType.Boss:
                LevelEntranceWarpData bossWarpData = this.MapItemBoss.LevelEntranceWarpData;
                this.MapItemInfoContainerController.ShowLevelInfo(bossWarpData.WorldID, bossWarpData.LevelState);
                markerAKEvent = this.AKSelectionChange;
                break;
            case MarkerType.Paywalls:
                this.MapItemInfoContainerController.ShowPaywallInfo(this.MapItemsPaywalls[listIndex].PaywallIndex);
                markerAKEvent = this.AKSelectionChange;
                break;
            case MarkerType.Player:
                // The panel is placed on the side away from the player marker.
                Vector3 position = MapView.InverseTransformPoint(PlayerMarker.position).x > PlayerInfoPositionSwitchThreshold ? PlayerInfoLeftPosition : PlayerInfoRightPosition;
                this.MapItemInfoContainerController.SetPlayerInfoPosition(position);
                this.MapItemInfoContainerController.ShowPlayerInfo();
                markerAKEvent = this.AKSelectYooka;
                break;
            case MarkerType.NPC:
                NPCInfo npcInfo = this.MapItemsNPCs[listIndex].NPCInfo;
                markerAKEvent = npcInfo.AKNPCSoundEffect;
                this.MapItemInfoContainerController.ShowNPCInfo(npcInfo);
                break;
        }

        // The sound plays only if the flag is already set. The flag is set at the end of this
        // call, so every later selection plays its sound.
        if (mPlayAKSelectEvent && markerAKEvent != null)
        {
            markerAKEvent.Post(MapAudioSource);
        }

        this.mSelectedMarkerType = markerType;
        SetLegendText(listIndex, markerType);
        if (this.mMapCursorImage.Visible)
        {
            this.mMapCursorAnimator.SetBool(mMapCursorSelectAnimationID, true);
        }
        mPlayAKSelectEvent = true;
    }

    /// <summary>
    /// Called when the screen's own object becomes selected, meaning the cursor has left every
    /// marker: it hides info, clears the selected type and the warp prompt, and resets the cursor
    /// animation.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        HideIconInfo();
        this.mSelectedMarkerType = MarkerType.None;
        this.LegendTextWarpToggle.TurnObjectOn(false);
        if (this.mMapCursorImage.Visible)
        {
            this.mMapCursorAnimator.SetBool(mMapCursorSelectAnimationID, false);
        }
    }

    private void SetLegendText(int listIndex, MarkerType mMarkerSelectedType)
    {
        SavegameManager savegameManager = SavegameManager.instance;
        // Only an unlocked level shows the warp prompt; every other type hides it.
        switch (mMarkerSelectedType)
        {
            case MarkerType.Level:
                LegendTextWarpToggle.TurnObjectOn(this.MapItemsLevels[listIndex].LevelMarkerUnlocked);
                break;
            case MarkerType.Boss:
            case MarkerType.NPC:
                LegendTextWarpToggle.TurnObjectOn(false);
                break;
            default:
                LegendTextWarpToggle.TurnObjectOn(false);
                break;
        }
    }

    private void HideIconInfo()
    {
        this.MapItemInfoContainerController.HideInfo();
    }

    public void OnSelectionCancel()
    {
        // Cancel is ignored while the canvas group is not interactable; otherwise every menu
        // screen is popped, closing the map.
        if (!this.mCanvasGroup.interactable)
        {
            return;
        }

        this.m_menuController.PopAllScreens();
    }

    public void OnCancel(BaseEventData eventData)
    {
        OnSelectionCancel();
    }

    public void OnSelectionSubmit(int listIndex, MarkerType markerType)
    {
        SavegameManager savegameManager = SavegameManager.instance;

        // Locked levels, paywalls, the player and all other types do nothing on submit.
        switch (markerType)
        {
            case MarkerType.NPC:
                NPCWarp(listIndex);
                break;
            case MarkerType.Level:
                if (MapItemsLevels[listIndex].LevelMarkerUnlocked)
                {
                    LevelWarp(this.MapItemsLevels[listIndex]);
                }
                break;
            case MarkerType.Boss:
                LevelWarp(this.MapItemBoss);
                break;
			case MarkerType.Secret:
				SelectHiddenSecret();
				break;
            default:
                return;
        }
    }

    private void NPCWarp(int listIndex)
    {
        // If no destination with a matching NPCIndex has been recorded, nothing happens; the first
        // match wins.
        for (int i = 0; i < this.mNPCWarpDestinations.Count; i++)
        {
            if (this.MapItemsNPCs[listIndex].NPCInfo.NPCIndex == this.mNPCWarpDestinations[i].NPCIndex)
            {
                ConfirmWarp(this.mNPCWarpDestinations[i]);
                break;
            }
        }
    }

    private void LevelWarp(UIMenuMapLevelEntranceController EntranceControllers)
    {
        // For indoor entrances the marker transform is remembered, so after fade-in its position
        // becomes the last door position.
        mWarpMapTransform = EntranceControllers.IndoorLevelEntrance ? EntranceControllers.gameObject.transform : null;
        ConfirmWarp(EntranceControllers.LevelEntranceWarpData);
    }

    private void ConfirmWarp(OverworldWarpData warpData)
    {
        this.mPlayerTeleportedEvent.mPosition = warpData.WarpPosition;
        this.mPlayerTeleportedEvent.mRotation = warpData.WarpRotation;


        mWarpOverworldAreaData = warpData.OverworldArea;

        MessageBoxController messageBoxController = MessageBoxController.instance;
        // The warp proceeds only through the confirm callback; no callback is given for the other
        // choice.
        messageBoxController.Show(this.mMapMessageGameUtility.GetText(WarpConfirmMessage.LocalisedTextIndex), new UnityAction(OnWarpSelected), null);
    }

    private void OnWarpSelected()
    {
        // Starts the warp chain: the fade-out end event triggers the teleport, and the fade-in end
        // event restores input. All input maps stay off in between.
        EventDispatcher<FadeOutEnd>.Subscribe(this.OnFadeOutEnd);
        HudSilhouetteController.instance.Animate(true);

        SystemManager.instance.EnableAllInputMaps(false);
    }

    private IEnumerator WarpPlayer()
    {
        // Resumes on the next frame before teleporting.
        yield return null;

        // Dispatches only if the player's dispatcher was found in GetPlayerPosition.
        if (this.mPlayerEventDispatcher)
        {
            this.mPlayerEventDispatcher.Dispatch(this.mPlayerTeleportedEvent);
        }

        this.mWarpOverworldAreaData.EnterOverworldArea();

        EventDispatcher<FadeInEnd>.Subscribe(this.OnFadeInEnd);
        HudSilhouetteController.instance.Animate(false);
    }

	private void SelectHiddenSecret()
	{
		// Clearing the stat hides the marker on the next ShowScreen; the reveal event is
		// dispatched and the map closes.
		GameStatManager.instance.SetGameStat(EGameStats.FoundMapClue, 0);

        EventDispatcher<HiddenChallengeRevealEvent>.Dispatch();

        m_menuController.PopAllScreens();
	}

    private void ToggleToNextLevelIcon()
    {
        // New left/right requests are read only while input is enabled. Otherwise a running move
        // advances until it lands on its end point, which restores input and posts both end
        // sounds.
        if (this.mMapInputEnabled)
        {
            if (this.mPlayerInput.ToggleLeft)
            {
                StartIconToggle(-1, MarkerType.Level);
            }
            else if (this.mPlayerInput.ToggleRight)
            {
                StartIconToggle(1, MarkerType.Level);
            }
        }
        else if (this.mIsMovingTowards)
        {
            this.mMoveTowardsProgress += Time.unscaledDeltaTime * this.mMoveTowardSpeed;
            this.MapCursorRectTransform.localPosition = Vector3.MoveTowards(this.mStartMoveTowardPosition, this.mEndMoveTowardPosition, this.mMoveTowardsProgress);
            if (this.MapCursorRectTransform.localPosition == this.mEndMoveTowardPosition)
            {
                this.mIsMovingTowards = false;
                this.mMapInputEnabled = true;
                this.AKCycleLeftEnd.Post(MapAudioSource);
                this.AKCycleRightEnd.Post(MapAudioSource);
            }
        }
    }

    private void StartIconToggle(int val, MarkerType markerType)
    {
        this.mStartMoveTowardPosition = this.MapCursorRectTransform.localPosition;
        int index = -1;

        // With a marker selected, the nearest level on the requested side is chosen, falling back
        // to the other side. With none selected, the cycle follows list order from the last
        // closest marker.
        if (this.mSelectedMarkerType != MarkerType.None)
        {
            index = GetClosestIconIndex(val, markerType);

            if (index == -1)
            {
                index = GetClosestIconIndex(val * -1, markerType);
            }
        }
        else
        {
            index = GetNextIconIndex(mClosestMarkerIndex, val, markerType);
        }

        if (index != -1)
        {
            this.mEndMoveTowardPosition = this.mMapItems[index].RectTransform.localPosition;
            this.mMoveTowardsProgress = 0f;
            this.mIsMovingTowards = true;
            this.mMapInputEnabled = false;
            // Selecting the screen's own object during the move clears the current marker
            // selection.
            EventSystem.current.SetSelectedGameObject(gameObject);
            if (val == 1)
            {
                this.AKCycleLeftStart.Post(MapAudioSource);
            }
            else
            {
                this.AKCycleRightStart.Post(MapAudioSource);
            }
        }
    }

    private int GetClosestIconIndex(int val, MarkerType markerType)
    {
        int index = -1;
        Vector3 selectedIconPosition = Vector3.positiveInfinity;
        Vector3 cursorPosition = this.MapCursorRectTransform.localPosition;
        for (int i = 0; i < this.mMapItems.Length; i++)
        {
            Vector3 checkPosition = this.mMapItems[i].RectTransform.localPosition;

            // Matches active markers of the given type that lie strictly on the side given by the
            // sign of val; markers at the cursor's exact x count as the left side. The nearest
            // match wins, starting from infinity, and -1 means none. Example: cursor x 0, markers
            // at -50, 20 and 80 with val 1 gives the one at 20.
            if (this.mMapItems[i].RectTransform.gameObject.activeInHierarchy && markerType == this.mMapItems[i].MarkerType && ((checkPosition.x > cursorPosition.x) == val > 0) && Vector3.Distance(checkPosition, cursorPosition) <= Vector3.Distance(cursorPosition, selectedIconPosition))
            {
                index = i;
                selectedIconPosition = this.mMapItems[index].RectTransform.localPosition;
            }
        }

        return index;
    }

    private int GetNextIconIndex(int currentIndex, int val, MarkerType markerType)
    {
        int index = currentIndex;
        // Steps through at most Length - 1 other slots with wraparound, so the starting index is
        // never returned. For example, with 13 items, starting at 12 with val 1 wraps to 0; -1 is
        // returned if nothing matches.
        for (int i = 0; i < this.mMapItems.Length - 1; i++)
        {
            index += val;
            index = index < this.mMapItems.Length ? index : 0;
            index = index >= 0 ? index : this.mMapItems.Length - 1;
            MapItem nextMarker = this.mMapItems[index];
            if (nextMarker.MarkerType == markerType && nextMarker.RectTransform.gameObject.activeInHierarchy)
            {
                return index;
            }
        }

        return -1;
    }

    /// <summary>
    /// Paywalls, masks and level unlock flags are refreshed together from save data, with an
    /// optional area being revealed.
    /// </summary>
    private void PrepareMap(int paywallIdentifier, OverworldAreaData overworldAreaData)
    {
        PreparePaywalls(paywallIdentifier, overworldAreaData);
        PrepareMasks(paywallIdentifier, overworldAreaData);
        PrepareLevels();
    }

    private void PreparePaywalls(int paywallIdentifier, OverworldAreaData overworldAreaData)
    {
        SavegameManager savegameManager = SavegameManager.instance;
        for (int i = 0; i < this.PaywallMarkerGroups.Length; i++)
        {
            // Group i is shown when it is still locked and some unlocked area other than the one
            // being revealed has that paywall; otherwise it is shown only if it is the paywall
            // being revealed. That group is hidden again in RevealUnlockedArea.
            bool isPaywallLocked = !savegameManager.IsPaywallUnlocked(i);
            bool isTargetIdentifier = i == paywallIdentifier;
            bool hasOtherUnlockedAreaWithSameIdentifier = false;

            if (isPaywallLocked)
            {
                // Iterates over MapRevealData's length but reads AreaSetup.OverworldAreas, relying
                // on the two arrays being parallel.
                for (int j = 0; j < this.MapRevealData.Length; j++)
                {
                    OverworldAreaData areaData = this.AreaSetup.OverworldAreas[j];
                    if (areaData != overworldAreaData && areaData.HasPaywall(i) && areaData.IsAreaUnlocked)
                    {
                        hasOtherUnlockedAreaWithSameIdentifier = true;
                        break;
                    }
                }
            }

            bool show = isPaywallLocked && hasOtherUnlockedAreaWithSameIdentifier ? true : isTargetIdentifier;
            this.PaywallMarkerGroups[i].Show(show);
        }
    }

    private void PrepareMasks(int paywallIdentifier, OverworldAreaData overworldAreaData)
    {
        // draw the masks
        for (int i = 0; i < this.MapRevealData.Length; i++)
        {
            UIMapRevealData revealData = this.MapRevealData[i];
            // Skips null entries and animators that are not active.
            if (revealData && revealData.Animator.isActiveAndEnabled)
            {
                OverworldAreaData areaData = this.AreaSetup.OverworldAreas[i];
                bool show = !areaData.IsAreaUnlocked;
                // The area being revealed stays masked if it has this paywall and exactly one of
                // its paywalls is unlocked. RevealUnlockedArea later calls this with no target,
                // which clears the mask.
                bool isPaywallAreaToReveal = areaData.HasPaywall(paywallIdentifier) && areaData.PaywallsUnlockedCount == 1;
                bool isCurrentArea = areaData == overworldAreaData && isPaywallAreaToReveal;
                bool showMask = show || isCurrentArea;
                revealData.Animator.SetBool(this.mMapRevealAnimationID, showMask);
            }
        }
    }

    private void PrepareLevels()
    {
        SavegameManager savegameManager = SavegameManager.instance;
        for (int i = 0; i < MapItemsLevels.Length; i++)
        {
            // Unlock state comes from the save, keyed by world index and challenge type.
            this.MapItemsLevels[i].LevelMarkerUnlocked = savegameManager.IsWorldUnlocked(this.MapItemsLevels[i].WorldID.worldIndex, this.MapItemsLevels[i].WorldID.worldData.challengeType);
        }
    }

    public IEnumerator RevealUnlockedArea(int paywallIdentifier, OverworldAreaData overworldAreaData)
    {
        // Hiding the cursor also blocks selection callbacks for the whole sequence.
        this.SetCursorVisible(false);
        Legends.SetActive(false);

        // The level markers of the revealed area are hidden so they can pop in one by one after
        // the reveal animation.
        for (int i = 0; i < this.MapItemsLevels.Length; i++)
        {
            if (this.MapItemsLevels[i].LevelEntranceWarpData != null && this.MapItemsLevels[i].LevelEntranceWarpData.OverworldArea == overworldAreaData)
            {
                MapItemsLevels[i].gameObject.SetActive(false);
            }
        }
        this.PrepareMap(paywallIdentifier, overworldAreaData);

        // Each wait is Reset before it is yielded, so the shared wait object counts from this
        // moment.
        this.MapRevealDelay.WaitBeforePaywallDisable.Reset();
        yield return this.MapRevealDelay.WaitBeforePaywallDisable;
        this.PaywallMarkerGroups[paywallIdentifier].Show(false);

        this.MapRevealDelay.WaitBeforeZoomOut.Reset();
        yield return this.MapRevealDelay.WaitBeforeZoomOut;
        // Zooming out is requested directly, bypassing the input gate, and takes effect only if
        // the map is zoomed in.
        OnMapZoomSelected(-1, MapCursorRectTransform.position);

        this.MapRevealDelay.WaitBeforeZoomBackIn.Reset();
        yield return this.MapRevealDelay.WaitBeforeZoomBackIn;
        // overworldAreaData must be one of AreaSetup's areas, or the dictionary lookup throws.
        UIMapRevealData mapRevealData = this.mOverworldAreaDataLookup[overworldAreaData];
        // The area's reveal material, zoom parameters and zoom scale are applied, and the cursor
        // is moved to its reveal point before zooming back in on it.
        mapRevealData.Image.material = mapRevealData.RevealMaterial;
        this.mCurrentZoomTweenParams = mapRevealData.ZoomParams;
        this.mZoomInScale = mapRevealData.ZoomScale;
        this.MapCursorRectTransform.position = mapRevealData.RevealPoint.position;
        OnMapZoomSelected(1, MapCursorRectTransform.position);

        this.MapRevealDelay.WaitBeforeReveal.Reset();
        yield return this.MapRevealDelay.WaitBeforeReveal;
        // The handler is subscribed before the masks change so the reveal animation's completion
        // event is not missed; frames are yielded until OnAreaReveal sets the flag.
        EventDispatcher<MapAreaRevealEvent>.Subscribe(this.OnAreaReveal);
        this.mAreaRevealAnimFinished = false;

        this.PrepareMasks(-1, null);
        this.AKRevealArea.Post(MapAudioSource);
        while (!this.mAreaRevealAnimFinished)
        {
            yield return null;
        }
        EventDispatcher<MapAreaRevealEvent>.Unsubscribe(this.OnAreaReveal);


        for (int i = 0; i < this.MapItemsLevels.Length; i++)
        {
            if (this.MapItemsLevels[i].LevelEntranceWarpData != null && this.MapItemsLevels[i].LevelEntranceWarpData.OverworldArea == overworldAreaData)
            {
                this.MapItemsLevels[i].StartMarkerReveal();
                this.MapRevealDelay.WaitPaywallPlacement.Reset();
                yield return this.MapRevealDelay.WaitPaywallPlacement;
            }
        }

        this.MapRevealDelay.WaitPaywallPlacement.Reset();
        yield return this.MapRevealDelay.WaitPaywallPlacement;
        int[] revealPaywallMarkerGroups = overworldAreaData.PaywallIdentifiers;

        // Reveals the other paywall groups of the area one marker at a time, skipping the paywall
        // that was just opened.
        for (int i = 0; i < revealPaywallMarkerGroups.Length; i++)
        {
            int index = revealPaywallMarkerGroups[i];
            if (index != paywallIdentifier)
            {
                for (int j = 0; j < this.PaywallMarkerGroups[index].Markers.Length; j++)
                {
                    this.PaywallMarkerGroups[index].Markers[j].StartMarkerReveal();
                    this.MapRevealDelay.WaitPaywallPlacement.Reset();
                    yield return this.MapRevealDelay.WaitPaywallPlacement;
                }
            }
        }

        this.MapRevealDelay.WaitBeforeUnPause.Reset();
        yield return this.MapRevealDelay.WaitBeforeUnPause;

        // The material, tween parameters and zoom scale are restored before the cursor is shown
        // again.
        mapRevealData.Image.material = null;
        this.mCurrentZoomTweenParams = this.mDefaultZoomTweenParams;
        this.mZoomInScale = this.mDefaultZoomIn;
        this.SetCursorVisible(true);
    }

    private void SetCursorVisible(bool isVisible)
    {    
        this.mMapCursorImage.Visible = isVisible;
        this.mBlockSelection = !isVisible;
    }

    private void OnOverworldDoorEntranceEvent(OverworldDoorEntranceEvent ev)
    {
        Vector3 playerPosition = GetPlayerPosition();

        // Only door positions that fall on the map are recorded as the fallback player position.
        if (mMapScrollFullRect.Contains(playerPosition))
        {
            mLastDoorPosition = playerPosition;
        }
    }

    private void OnOverworldNPCEnabledEvent(OverworldNPCEnabledEvent ev)
    {
        this.mNPCWarpDestinations.Add(ev.NPCWarpData);
    }

    private void OnAreaReveal(MapAreaRevealEvent ev)
    {
        this.mAreaRevealAnimFinished = true;
    }

    private void OnFadeOutEnd(FadeOutEnd ev)
    {
        OnSelectionCancel();
        StartCoroutine(WarpPlayer());
        EventDispatcher<FadeOutEnd>.Unsubscribe(this.OnFadeOutEnd);
    }

    private void OnFadeInEnd(FadeInEnd ev)
    {
        SystemManager.instance.EnableAllInputMaps(true);
        // After an indoor level warp, that entrance marker's position becomes the fallback player
        // position; otherwise the previous value is kept.
        mLastDoorPosition = mWarpMapTransform ? mWarpMapTransform.localPosition : mLastDoorPosition;
        mWarpMapTransform = null;
        EventDispatcher<FadeInEnd>.Unsubscribe(this.OnFadeInEnd);
    }

    private void MessageBoxShown(MessageBoxShownEvent ev)
    {
        // Update is paused while a message box is open, so map input does not act behind it.
        this.enabled = false;
    }

    private void MessageBoxHidden(MessageBoxHiddenEvent ev)
    {
        this.enabled = true;
    }

    public IEnumerator ShowBeeRescued()
    {
        this.mBeeTargets[0] = PlayerMarker;
        SetCursorVisible(false);
        Legends.SetActive(false);

        this.mCurrentZoomTweenParams = BeeRescueFlow.BeeZoomTweenParams;

        this.MapRevealDelay.WaitBeforePaywallDisable.Reset();
        yield return this.MapRevealDelay.WaitBeforePaywallDisable;

        // The counter starts one below the saved total; OnTweenFinished adds one when the bee
        // arrives, so it visibly ticks up to the total.
        this.QueenBeeCounterController.SetCounter(SavegameManager.instance.GetAllBeeGuardCount() - 1);
        this.QueenBeeCounterController.SetVisible(true);

        // The bee takes this screen as its delegate. The loop keeps updating the tween range every
        // frame until OnTweenFinished clears the flag.
        this.MapItemBee.Initialise(this, this.mBeeTargets);
        this.mWaitingForBeeRescureFlow = true;

        while (mWaitingForBeeRescureFlow)
        {
            this.MapItemBee.UpdateTweenRange();
            yield return null;
        }

        this.BeeRescueFlow.WaitBeforeZoomInDelay.Reset();
        yield return this.BeeRescueFlow.WaitBeforeZoomInDelay;

        for (int i = 0; i < this.MapItemsLevels.Length; i++)
        {
            // Active levels whose world is not completed, and active paywalls, pulse with the
            // highlight scale. The same conditions are used below to stop them.
            if (this.MapItemsLevels[i].IsMarkerActive && !this.MapItemsLevels[i].IsWorldCompleted)
            {
                this.MapItemsLevels[i].InitHighlightTween(this.MarkerHighlightScale);
            }
        }

        for (int i = 0; i < this.MapItemsPaywalls.Length; i++)
        {
            if (this.MapItemsPaywalls[i].IsMarkerActive)
            {
                this.MapItemsPaywalls[i].InitHighlightTween(this.MarkerHighlightScale);
            }
        }

        this.BeeRescueFlow.WaitEnd.Reset();
        yield return this.BeeRescueFlow.WaitEnd;
        
        SetCursorVisible(true);
        this.mCurrentZoomTweenParams = this.mDefaultZoomTweenParams;

        for (int i = 0; i < this.MapItemsLevels.Length; i++)
        {
            if (this.MapItemsLevels[i].IsMarkerActive && !this.MapItemsLevels[i].IsWorldCompleted)
            {
                this.MapItemsLevels[i].StopHighlightTween();
            }
        }

        for (int i = 0; i < this.MapItemsPaywalls.Length; i++)
        {
            if (this.MapItemsPaywalls[i].IsMarkerActive)
            {
                this.MapItemsPaywalls[i].StopHighlightTween();
            }
        }

        this.QueenBeeCounterController.SetVisible(false);
    }

    public void OnTweenFinished()
    {
        this.mWaitingForBeeRescureFlow = false;
        this.QueenBeeCounterController.AddValueToCounter(1);
    }

    public void OnRotationFinished(int targetNumber)
    {
        // If the queen bee lies outside the view rect in MapView local space, a zoom out is
        // requested so it can be seen; the bee then heads to its start point.
        if (!mMapScrollViewRect.Contains(this.MapView.InverseTransformPoint(QueenBeeTransform.position)))
        {
            OnMapZoomSelected(-1, MapCursorRectTransform.position);
        }

        MapItemBee.TweenBeeToTarget(BeeTweenStartPositionTransform.transform);
    }
}
