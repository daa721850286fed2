/*
 * Runs the in-game pause menu. On pause it shows either a tabbed set of parent screens or a single
 * first screen, and it passes tab changes, notification badges, restart, quit and save requests to
 * the matching systems. Pause picks the mode, prepares each parent screen and fills the tab
 * badges. OnTabChange pushes and pops parent screens so the screen stack matches the chosen tab,
 * and Unpause undoes what Pause and OnUIViewControllerShown set up. Paywall and bee-rescue events
 * reuse Pause and Unpause with mIsCutscene set, so map sequences play without the tabs or HUD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class PauseMenuController : PauseMenuControllerBase, IUITabSelectionDelegate
{
    /// <summary>
    /// Index i here must match tab i of the UITabController; badges, tab changes and notification
    /// updates all index both lists with the same value.
    /// </summary>
    public List<UiMenuScreenController> ParentMenuScreens = new List<UiMenuScreenController>();

    public GameObject TabControllerObject;
    public int InitialTabOverworld = 0;

    public UiMenuScreenController m_first2DScreenController;
    public UiMenuScreenController m_firstOverworldScreenController;

    public UIViewController Background;
    public UIViewController Title;
    /// <summary>
    /// Index in ParentMenuScreens of the screen for the current tab; OnTabChange steps it one at a
    /// time toward the requested tab.
    /// </summary>
    private int mScreenIndex = 0;

    private ObjectEventDispatcher mPlayerEventDispatcher = null;
    private ObjectTeleportedEvent mPlayerTeleportedEvent = new ObjectTeleportedEvent();
    private UITabController mUITabController = null;

    /// <summary>
    /// Set only during the paywall reveal and bee rescue sequences, so Pause and Unpause leave the
    /// tabs and pause HUD alone.
    /// </summary>
    private bool mIsCutscene = false;

    protected override void Awake()
    {
        base.Awake();
        mUITabController = TabControllerObject.GetComponentWithAssert<UITabController>();
        mUITabController.TabDelegate = this;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // While paused, enable and disable leave the event subscriptions as they are; OnDestroy
        // removes them in every case.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EventDispatcher<PauseMenuPaywallUnlockedEvent>.Subscribe(OnPauseMenuPaywallUnlockedEvent);
        EventDispatcher<NotificationViewedEvent>.Subscribe(OnNotificationViewedEvent);
        EventDispatcher<PauseMenuBeeRescueStartedEvent>.Subscribe(OnPauseMenuBeeRescueStartedEvent);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EventDispatcher<PauseMenuPaywallUnlockedEvent>.Unsubscribe(OnPauseMenuPaywallUnlockedEvent);
        EventDispatcher<NotificationViewedEvent>.Unsubscribe(OnNotificationViewedEvent);
        EventDispatcher<PauseMenuBeeRescueStartedEvent>.Unsubscribe(OnPauseMenuBeeRescueStartedEvent);
    }

    protected override void OnDestroy()
    {
        EventDispatcher<PauseMenuPaywallUnlockedEvent>.Unsubscribe(OnPauseMenuPaywallUnlockedEvent);
        EventDispatcher<NotificationViewedEvent>.Unsubscribe(OnNotificationViewedEvent);
        EventDispatcher<PauseMenuBeeRescueStartedEvent>.Unsubscribe(OnPauseMenuBeeRescueStartedEvent);
        base.OnDestroy();
    }

    /// <summary>
    /// Set when the first view is shown after pausing, so the culling mask override is applied once
    /// and cleared once in Unpause.
    /// </summary>
    bool mHasOverriddenCameraCullingMask;

    protected override void Unpause()
    {
        if (mHasOverriddenCameraCullingMask)
        {
            CameraManager.instance.ClearCullingMaskOverride();
            mHasOverriddenCameraCullingMask = false;
        }

        base.Unpause();

        Background.Hide(false);
        Title.Hide(false);

        // Mirrors the condition in Pause, using the mode stored then, so the tabs are hidden only
        // if they were shown.
        if (mShowFullMenu && !mIsCutscene)
        {
            mUITabController.Hide(false);
        }
        
        if (HudController.exists && !mIsCutscene)
        {
            HudController.instance.ShowPauseMenuHUDElements(false);
        }
    }

    private bool mShowFullMenu = false;

    protected override void Pause()
    {
        // The mode is fixed for this pause, and Unpause reads it again; the first screen is chosen
        // before base.Pause runs.
        mShowFullMenu = ShowFullMenu();
        m_firstScreenController = mShowFullMenu ? m_firstOverworldScreenController : m_first2DScreenController;

        base.Pause();

        if (mShowFullMenu && !mIsCutscene)
        {
            // Records which tab the first screen sits on so OnTabChange starts from it, and lets
            // every parent screen load its data before any badge is read.
            for (int i = 0; i < ParentMenuScreens.Count; ++i)
            {
                if (ParentMenuScreens[i] == m_firstScreenController)
                {
                    mScreenIndex = i;
                }

                ParentMenuScreens[i].PrepareScreenData();
            }

            mUITabController.Show(false);
            mUITabController.SetInitialTab(InitialTabOverworld);

            // Notification
            UpdateTabNotifications();
        }

        if (HudController.exists && !mIsCutscene)
        {
            HudController.instance.ShowPauseMenuHUDElements(true);
        }

        // Looked up once from the main player and kept for later pauses.
        if(!mPlayerEventDispatcher)
        {
            Transform playerTransform = PlayerManager.instance.GetPlayer((int)PlayerType.MainPlayer).transform;
            mPlayerEventDispatcher = playerTransform.GetComponent<ObjectEventDispatcher>();
            mPlayerTeleportedEvent.mGameObject = playerTransform.gameObject;
        }
    }

    public void OnTabChange(int tabIndex)
    {
        // Back out of any child menus if necessary
        for(UiMenuScreenControllerBase topOfStack = GetTopOfStack(); !IsParentScreen(topOfStack) && topOfStack != null; topOfStack = GetTopOfStack())
        {
            // Only child screens are popped; an empty stack also ends the loop through the null
            // check.
            PopScreen(topOfStack, true);
        }

        // Starting with the element after current index, push each screen onto the stack until the new index is reached
        while(mScreenIndex < tabIndex)
        {
            // Tabs whose UITab is inactive are stepped over without a push. Example: going from
            // index 0 to tab 2 with tab 1 inactive pushes only screen 2, and going back to tab 0
            // pops screen 2 and skips screen 1.
            ++mScreenIndex;
            if(mUITabController.UITabs[mScreenIndex].Active)
            {
                PushScreen(ParentMenuScreens[mScreenIndex], true);
            }
        }

        // Starting with current index, remove screens from the stack until we and at the new index
        while(mScreenIndex > tabIndex)
        {
            if(mUITabController.UITabs[mScreenIndex].Active)
            {
                PopScreen(ParentMenuScreens[mScreenIndex], true);
            }
            --mScreenIndex;
        }
    }

    public void UpdateTabNotifications()
    {
        for (int i = 0; i < ParentMenuScreens.Count; ++i)
        {
            // Each NotificationCount read recounts that screen's unviewed items.
            mUITabController.SetTabNotificationImages(i, ParentMenuScreens[i].NotificationCount);
        }
    }

    private bool IsParentScreen(UiMenuScreenControllerBase topScreen)
    {
        for(int i = 0; i < ParentMenuScreens.Count; ++i)
        {
            if(topScreen == ParentMenuScreens[i])
            {
                return true;
            }
        }

        return false;
    }

    public void RestartLevel()
    {
        AnalyticsEngine.instance.Trigger(AnalyticsEngine.EventTrigger.LevelRestart);

        // Input stays off until Restart runs, either right away or after the silhouette fade-out
        // ends.
        SystemManager.instance.EnableAllInputMaps(false);

        if (HudSilhouetteController.exists)
        {
            EventDispatcher<FadeOutEnd>.Subscribe(OnRestartFadeOutEnd);
            HudSilhouetteController.instance.Animate(true);
        }
        else
        {
            Restart();
        }
    }

    private void OnRestartFadeOutEnd(FadeOutEnd ev)
    {
        Restart();
        // Unsubscribes after restarting so a later fade-out does not restart again.
        EventDispatcher<FadeOutEnd>.Unsubscribe(OnRestartFadeOutEnd);
    }

    private void Restart()
    {
        Unpause();

        SystemManager.instance.EnableAllInputMaps(true);

        // The restart, reset and start events go out in this order, after the menu is closed and
        // input is back.
        EventDispatcher<GameRestartEvent>.Dispatch();
        EventDispatcher<LevelResetEvent>.Dispatch();
        EventDispatcher<StartLevelEvent>.Dispatch();

        if (HudSilhouetteController.exists)
        {
            HudSilhouetteController.instance.Animate(false);
        }
    }

    public void QuitToHub()
    {
        AnalyticsEngine.instance.Trigger(AnalyticsEngine.EventTrigger.LevelQuit);

        // The menu stays open with input off until the fade-out of the hub return ends, when
        // UnpauseOnFadeOut closes it.
        LevelLoader.instance.ReturnToHub();

        SystemManager.instance.EnableAllInputMaps(false);

        EventDispatcher<FadeOutEnd>.Subscribe(UnpauseOnFadeOut);
    }

    public void QuitToMainMenu()
    {
        AnalyticsEngine.instance.Trigger(AnalyticsEngine.EventTrigger.LevelQuit);

        SaveAndQuitController.instance.SaveAndQuit(null);
    }

    IEnumerator SaveAsync()
    {
        // Input stays disabled until the save finishes; then the menu closes through
        // PopAllScreens.
        yield return SavegameManager.instance.SaveSlot();

        SystemManager.instance.EnableAllInputMaps(true);

        PopAllScreens();
    }

    public void SaveAndContinue()
    {
        SystemManager.instance.EnableAllInputMaps(false);

        StartCoroutine(SaveAsync());
    }

    protected override void PlayUnpauseSFX()
    {
        // No unpause sound plays while the silhouette overlay is visible.
        if (!HudSilhouetteController.instance.IsVisible)
        {
            base.PlayUnpauseSFX();
        }
    }

    private void UnpauseOnFadeOut(FadeOutEnd ev)
    {
        Unpause();
        SystemManager.instance.EnableAllInputMaps(true);

        if (HudController.exists)
        {
            HudController hudController = HudController.instance;

            hudController.CancelAllPickupTweens();

            WorldInfo worldInfo = WorldInfo.instance;
            // In 2D KillBaddies worlds the challenge counter is hidden after quitting.
            if (worldInfo.IsScene2D)
            {
                if (worldInfo.worldData.challengeType == WorldData.ChallengeType.KillBaddies)
                {
                    hudController.ShowChallengeCounter(false);
                }
            }
        }

        // Removes itself so only this one fade-out closes the menu.
        EventDispatcher<FadeOutEnd>.Unsubscribe(UnpauseOnFadeOut);
    }

    private void OnPauseMenuPaywallUnlockedEvent(PauseMenuPaywallUnlockedEvent ev)
    {
        StartCoroutine(RevealUnlockedArea(ev.PaywallIdentifier, ev.OverworldAreaData));
    }

    private void OnNotificationViewedEvent(NotificationViewedEvent ev)
    {
        for (int i = 0; i < ParentMenuScreens.Count; ++i)
        {
            if (ParentMenuScreens[i] == ev.MenuScreenController)
            {
                // Updates the badge of the tab whose index matches the screen that sent the event.
                mUITabController.UITabs[i].SetTabNotificationImage(ev.NotificationCount);
                break;
            }
        }
    }

    IEnumerator RevealUnlockedArea(int paywallIdentifier, OverworldAreaData overworldAreaData)
    {
        SystemManager.instance.EnableAllInputMaps(false);

        // The flag is set before Pause so the tabs and pause HUD stay hidden during the reveal.
        mIsCutscene = true;
        Pause();

        // Relies on the first screen chosen by Pause being a MapScreenController; the as cast
        // gives null otherwise.
        MapScreenController mapScreenController = m_firstScreenController as MapScreenController;
        yield return StartCoroutine(mapScreenController.RevealUnlockedArea(paywallIdentifier, overworldAreaData));

        Unpause();

        mIsCutscene = false;
        SystemManager.instance.EnableAllInputMaps(true);
    }

    private void OnPauseMenuBeeRescueStartedEvent(PauseMenuBeeRescueStartedEvent ev)
    {
        StartCoroutine(ShowBeeRescued());
    }

    IEnumerator ShowBeeRescued()
    {
        SystemManager.instance.EnableAllInputMaps(false);

        mIsCutscene = true;
        Pause();
        
        MapScreenController mapScreenController = m_firstScreenController as MapScreenController;
        yield return StartCoroutine(mapScreenController.ShowBeeRescued());

        Unpause();

        mIsCutscene = false;
        SystemManager.instance.EnableAllInputMaps(true);

        // Sent after input is back, so listeners know the rescue sequence has ended.
        EventDispatcher<PauseMenuBeeRescueFinishedEvent>.Dispatch();
    }

    public override void OnUIViewControllerShown(UIViewController viewController)
    {
        base.OnUIViewControllerShown(viewController);

        if (!mHasOverriddenCameraCullingMask)
        {
            // The cameras render only the UI and Player layers while the menu is open.
            CameraManager.instance.SetCullingMaskOverride(Layers.LayerUI.Mask | Layers.LayerPlayer.Mask);
            mHasOverriddenCameraCullingMask = true;
        }
    }

    private bool ShowFullMenu()
    {
        bool is2D = WorldInfo.instance.IsScene2D;
        bool debugUnlocked = GameStatManager.instance.GetCurrentValue(EGameStats.DebugUnlockFullMenu) == 1;

        int countBeeGuards = SavegameManager.instance.GetAllBeeGuardCount();
        bool hasExpandedBeeGuard = (countBeeGuards > 0);

        // The full menu is used only outside 2D scenes, and only when at least one bee guard is
        // counted or the debug stat equals 1. Example: overworld, zero bee guards and stat 0 give
        // false, so the 2D first screen is used.
        return !is2D && ((hasExpandedBeeGuard) ? true : debugUnlocked);
    }

    protected override void ShowMenu()
    {
        Background.Show(false);
        Title.Show(false);
    }

    /// <summary>
    /// The background and title are hidden in Unpause instead.
    /// </summary>
    protected override void HideMenu()
    {
    }
}

/// <summary>
/// Carries which paywall opened and the area to reveal; PauseMenuController passes both to
/// RevealUnlockedArea.
/// </summary>
public class PauseMenuPaywallUnlockedEvent : EventParams
{
    public int PaywallIdentifier;
    public OverworldAreaData OverworldAreaData;
}

[Name("Dispatch Pause Menu Paywall Unlocked")]
[Category("Scriptos/Pause Menu/Paywall/Dispatch")]
public class DispatchPauseMenuPaywallUnlocked : DispatchEvent<PauseMenuPaywallUnlockedEvent>
{
    public BBParameter<int> PaywallIdentifier;
    public BBParameter<OverworldAreaData> OverworldAreaData;

    /// <summary>
    /// The parameter values are copied into the event before the base dispatch sends it.
    /// </summary>
    protected override void OnExecute()
    {
        EventParams.PaywallIdentifier = PaywallIdentifier.value;
        EventParams.OverworldAreaData = OverworldAreaData.value;
        base.OnExecute();
    }
}

public class MapAreaRevealEvent : EventParams { }

/// <summary>
/// Sent by a menu screen after an item is viewed; MenuScreenController picks the tab, and
/// NotificationCount is that screen's remaining unviewed total.
/// </summary>
public class NotificationViewedEvent : EventParams
{
    public UiMenuScreenController MenuScreenController;
    public int NotificationCount;

    public NotificationViewedEvent() { }

    public NotificationViewedEvent(UiMenuScreenController menuScreenController, int notificationCount)
    {
        MenuScreenController = menuScreenController;
        NotificationCount = notificationCount;
    }
}

/// <summary>
/// Started triggers ShowBeeRescued in PauseMenuController, which dispatches Finished once the
/// sequence ends.
/// </summary>
public class PauseMenuBeeRescueStartedEvent : EventParams { }
public class PauseMenuBeeRescueFinishedEvent : EventParams { }
