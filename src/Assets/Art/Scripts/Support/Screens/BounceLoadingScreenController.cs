/*
 * Drives the loading screen between scenes. It fills in world and level info from the scene start
 * parameters, may show a boss level selector before loading goes on, and may show a tonic
 * selection menu once the scene is loaded. The SceneLoader's IsInteractable flag is shared state:
 * this controller sets it while one of its menus is up and clears it when that menu is done.
 * Pre-load completion comes from OnLoadScreenLoaded or, with the boss selector open, from
 * OnUIViewControllerHidden. Loading finishes straight from OnSceneLoadingComplete or from
 * PlayLevel once tonics have activated.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class BounceLoadingScreenController : LoadingScreenController, IUIViewControllerDelegate
{
    public TextData WorldText;
    public GameObject DefaultContainer;
    public GameObject LevelInfoContainer;
    public GameObject LevelInfo2d;
    public GameObject LevelInfoBoss;
    public UITextController WorldDetails;
    public UIViewController MenuViewController;
    public UITonicSelectionViewController TonicSelectionViewController;
    public CanvasGroup LoadingScreenInteractables;
    public GameObject FirstSelectedObject;
    public UIBossLevelSelectViewController BossLevelSelectorViewController;
    public GameObject BossLeveSelectorFirstSelectedObject;
    public LocalisedTextObject NotSoImpossibleTextObject;

    public AK.Wwise.Event AKSelectionChange;

    /// <summary>
    /// When false, the next selection plays no sound and only sets this back to true; it starts
    /// false, so the first selection is silent.
    /// </summary>
    private bool mPlayAKSelectEvent;

    private LocalisationGameUtility mWorldConversationGameUtility;
    /// <summary>
    /// Null when the scene has no world; then the default container is shown instead of level info
    /// and tonic selection is never offered.
    /// </summary>
    private WorldData mWorldData;

    protected override void Awake()
    {
        base.Awake();
        mWorldData = MonoBehaviourSingleton<SceneStartParameters>.instance.WorldData;

        if (mWorldData != null)
        {
            // Replaces the inherited tip data with the world's own loading-screen tooltips;
            // without a world the inherited tips are kept.
            m_tipConversationData = mWorldData.LoadingScreenLevelToolTips;
        }
    }

    protected override void Start()
    {
        base.Start();
        
        if (mWorldData != null)
        {
            DefaultContainer.SetActive(false);
            LevelInfoContainer.SetActive(true);

            // GetLevelStateName reads through this utility, so it must be created before that call
            // below.
            mWorldConversationGameUtility = new LocalisationGameUtility(WorldText);
            string worldName = mWorldConversationGameUtility.GetText(mWorldData.nameIndex, PlayerType.MainPlayer);

            // Challenge types without a case here leave both info objects and the details label
            // unchanged.
            switch (mWorldData.challengeType)
            {
                case WorldData.ChallengeType.None:
                {
                    LevelInfo2d.SetActive(true);
                    LevelInfoBoss.SetActive(false);
                    // With world name "A" and level name "B", the label reads "A : B".
                    string levelName = GetLevelStateName(mWorldData, MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState);
                    WorldDetails.Text = string.Format("{0} : {1}", worldName, levelName);
                    break;
                }
                case WorldData.ChallengeType.FinalBoss:
                {
                    // The selector also raises the SceneLoader's IsInteractable flag, which
                    // OnLoadScreenLoaded checks before completing the pre-load step itself.
                    if (ShouldShowLoadingScreenBossLevelSelector())
                    {
                        ShowLoadingScreenBossLevelSelector();
                    }

                    LevelInfo2d.SetActive(false);
                    LevelInfoBoss.SetActive(true);

                    // In the first level state, once any bee guard has been counted, the
                    // NotSoImpossible title replaces the world name.
                    if (MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState == LevelState.State1 &&
                         MonoBehaviourSingleton<SavegameManager>.instance.GetAllBeeGuardCount() > 0)
                    {
                        worldName = mWorldConversationGameUtility.GetText(NotSoImpossibleTextObject.LocalisedTextIndex, PlayerType.MainPlayer);
                    }

                    WorldDetails.Text = worldName;
                    break;
                }
                case WorldData.ChallengeType.KillBaddies:
                {
                    LevelInfo2d.SetActive(true);
                    LevelInfoBoss.SetActive(false);
                    WorldDetails.Text = worldName;
                    break;
                }
            }
        }
        else
        {
            DefaultContainer.SetActive(true);
            LevelInfoContainer.SetActive(false);
        }

        // Interactables start enabled in both branches; the tonic menu events and PlayLevel switch
        // them later.
        LoadingScreenInteractables.interactable = true;

        // Each subscription here is paired with an unsubscription in OnDestroy.
        EventDispatcher<CancelTonicMenuContainerEvent>.Subscribe(OnCancelTonicMenuContainerEvent);
        EventDispatcher<OpenTonicMenuContainerEvent>.Subscribe(OnOpenTonicMenuContainerEvent);
        EventDispatcher<BossLevelSelectCloseEvent>.Subscribe(OnBossLevelSelectCloseEvent);
    }

    protected override void OnDestroy()
    {
        EventDispatcher<CancelTonicMenuContainerEvent>.Unsubscribe(OnCancelTonicMenuContainerEvent);
        EventDispatcher<OpenTonicMenuContainerEvent>.Unsubscribe(OnOpenTonicMenuContainerEvent);
        EventDispatcher<BossLevelSelectCloseEvent>.Unsubscribe(OnBossLevelSelectCloseEvent);

        base.OnDestroy(); 
    }

    protected override IEnumerator OnLoadScreenLoaded()
    {
        yield return null;

        // When a menu such as the boss selector has set IsInteractable, completion is left to
        // OnUIViewControllerHidden when that selector is hidden.
        if (!MonoBehaviourSingleton<SceneLoader>.instance.IsInteractable)
        {
            LoadingScreenPreLoadInteractionComplete();
        }
    }

    protected override IEnumerator OnSceneLoadingComplete()
    {
        yield return null;

        // Needs a world, tonic support in the current world and the MetVendi stat at exactly 1;
        // the null check short-circuits, so WorldInfo is not read without a world.
        bool shouldShowTonicSelection = mWorldData != null && DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsTonicActivationSupported && 
            DestroyableMonoBehaviourSingleton<GameStatManager>.instance.GetCurrentValue(EGameStats.MetVendi) == 1;

        if (shouldShowTonicSelection)
        {
            ShowLoadingScreenInteractables();
        }
        else
        {
            // Without tonic selection the loading screen finishes at once.
            OnLoadingScreenFinished();
        }
    }

    private string GetLevelStateName(WorldData worldData, LevelState levelState)
    {
        // The first valid state in the flags picks the level; its index must fall inside
        // worldData.levels, or the array lookup throws.
        int levelStateIndex = LevelStateExtensions.FirstValidStateIndex(levelState);
        LevelData levelData = worldData.levels[levelStateIndex];
        string levelName = mWorldConversationGameUtility.GetText(levelData.nameIndex, PlayerType.MainPlayer);
        return levelName;
    }

    #region - Tonic Selection

    public void OnCancelTonicMenuContainerEvent(CancelTonicMenuContainerEvent ev)
    {
        LoadingScreenInteractables.interactable = true;

        mPlayAKSelectEvent = false;

        // Focus returns to the loading screen's first item when the tonic menu is cancelled.
        EventSystem.current.SetSelectedGameObject(FirstSelectedObject);
    }

    public void OnOpenTonicMenuContainerEvent(OpenTonicMenuContainerEvent ev)
    {
        // Input on the loading screen is blocked while the tonic menu is open.
        LoadingScreenInteractables.interactable = false;
    }

    public void PlayLevel()
    {
        // Disabled first, so further input is ignored while tonics are activating.
        LoadingScreenInteractables.interactable = false;

        DestroyableMonoBehaviourSingleton<TonicManager>.instance.ActivateAllEquippedTonic();

        StartCoroutine(FinishLoadingScreenAfterTonicsActivated());
    }

    private IEnumerator FinishLoadingScreenAfterTonicsActivated()
    {
        // Polls once per frame until no tonic is still activating.
        while (DestroyableMonoBehaviourSingleton<TonicManager>.instance.TonicsAreActivating())
        {
            yield return null;
        }

        OnLoadingScreenFinished();
        // Cleared only after finishing, undoing the flag set in ShowLoadingScreenInteractables.
        MonoBehaviourSingleton<SceneLoader>.instance.IsInteractable = false;
    }

    private void ShowLoadingScreenInteractables()
    {
        MenuViewController.Show(false);
        TonicSelectionViewController.Show(false);

        EventSystem.current.SetSelectedGameObject(FirstSelectedObject);

        MonoBehaviourSingleton<SceneLoader>.instance.IsInteractable = true;//allow ui animation to play
    }

    public void OnLoadingScreenItemSelected()
    {
        // With nothing selected nothing changes, so the sound flag is not re-armed.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            if (mPlayAKSelectEvent)
            {
                AKSelectionChange.Post(this.gameObject);
            }

            mPlayAKSelectEvent = true;
        }
    }

    #endregion - Tonic Selection

    #region - Boss Level Selector

    private bool ShouldShowLoadingScreenBossLevelSelector()
    {
        // The selector is offered only in the first level state.
        if (MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState != LevelState.State1)
        {
            return false;
        }

        // Missing level instance info or a missing overworld entrance both give a null WorldID and
        // no selector.
        LevelEntrance levelEntrance = MonoBehaviourSingleton<LevelInstanceInfo>.exists ? MonoBehaviourSingleton<LevelInstanceInfo>.instance.OverworldLevelEntrance : null;
        WorldID levelWorldID = levelEntrance ? levelEntrance.WorldID : null;

        // The entrance must belong to the same world as this loading screen.
        if (levelWorldID == null || (levelWorldID != null && levelWorldID.worldData != mWorldData))
        {
            return false;
        }

        int successCount = MonoBehaviourSingleton<SavegameManager>.instance.GetLevelSuccessfulAttempts(levelWorldID, MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState);

        // At least one successful attempt at this world and state is required.
        if (successCount == 0)
        {
            return false;
        }

        return true;
    }

    private void ShowLoadingScreenBossLevelSelector()
    {
        BossLevelSelectorViewController.Show(false);
        EventSystem.current.SetSelectedGameObject(BossLeveSelectorFirstSelectedObject);
        MonoBehaviourSingleton<SceneLoader>.instance.IsInteractable = true;
    }

    private void OnBossLevelSelectCloseEvent(BossLevelSelectCloseEvent ev)
    {
        // Registers this controller as the selector's delegate just before hiding it, so the hide
        // can reach OnUIViewControllerHidden.
        BossLevelSelectorViewController.UIViewControllerDelegate = this;
        BossLevelSelectorViewController.Hide(false);
    }

    /// <summary>
    /// Required by IUIViewControllerDelegate; showing a view needs no action here.
    /// </summary>
    public void OnUIViewControllerShown(UIViewController viewController)
    {
    }

    public void OnUIViewControllerHidden(UIViewController viewController)
    {
        // Only the boss selector's hide matters; it releases the pre-load step that
        // OnLoadScreenLoaded left pending and clears IsInteractable.
        if (viewController == BossLevelSelectorViewController)
        {
            LoadingScreenPreLoadInteractionComplete();
            MonoBehaviourSingleton<SceneLoader>.instance.IsInteractable = false;
        }
    }

    public void OnUIViewControllerVisibilityChanged(UIViewController viewController)
    {
    }

    public void OnUIViewControllerUpdateContent(UIViewController viewController)
    {
    }

    #endregion - Boss Level Selector
}
