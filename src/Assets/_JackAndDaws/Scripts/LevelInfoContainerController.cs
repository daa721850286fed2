/*
 * Owns the three level info panels (normal 2d, challenge and boss) and shows one at a time, chosen
 * by the world's challenge type. Start spawns any panel not assigned in the inspector from its
 * prefab through the object pooler and parents it under this object. ShowLevelInfo shows and fills
 * the chosen panel. It hides the previous panel only when the choice changes. The tracked current
 * panel is then used by HideLevelInfo and UpdateLevelState.
 */
using UnityEngine;

public class LevelInfoContainerController : MonoBehaviour
{
    // Properties

    // Normal 2d info
    [Header("Normal 2d level")]
    public Object LevelInfo2dPrefab;
    public LevelInfo2dViewController LevelInfo2dViewController;

    // Challenge info
    [Header("Challenge level")]
    public Object LevelInfoChallengePrefab;
    public LevelInfoChallengeViewController LevelInfoChallengeViewController;

    // Boss info
    [Header("Boss level")]
    public Object LevelInfoBossPrefab;
    public LevelInfoBossViewController LevelInfoBossViewController;

    /// <summary>
    /// Null whenever no panel is shown.
    /// </summary>
    private UIViewController mCurrentLevelInfoViewController;

    void Start()
    {
        // A panel already assigned is kept; if neither the panel nor its prefab is set, the field
        // stays null.
        if (!LevelInfo2dViewController && LevelInfo2dPrefab)
        {
            PoolableGameObject levelInfo2dGO = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(LevelInfo2dPrefab as GameObject);
            // Passing false keeps the prefab's local position, rotation and scale, so the panel
            // lays out relative to this container.
            levelInfo2dGO.gameObject.transform.SetParent(transform, false);
            LevelInfo2dViewController = levelInfo2dGO.GetComponentWithAssert<LevelInfo2dViewController>();
        }

        if (!LevelInfoChallengeViewController && LevelInfoChallengePrefab)
        {
            PoolableGameObject levelInfoChallengeGO = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(LevelInfoChallengePrefab as GameObject);
            levelInfoChallengeGO.gameObject.transform.SetParent(transform, false);
            LevelInfoChallengeViewController = levelInfoChallengeGO.GetComponentWithAssert<LevelInfoChallengeViewController>();
        }

        if (!LevelInfoBossViewController && LevelInfoBossPrefab)
        {
            PoolableGameObject levelInfoBossGO = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(LevelInfoBossPrefab as GameObject);
            levelInfoBossGO.gameObject.transform.SetParent(transform, false);
            LevelInfoBossViewController = levelInfoBossGO.GetComponentWithAssert<LevelInfoBossViewController>();
        }
    }

    public void ShowLevelInfo(WorldID worldId, LevelState levelState)
    {
        UIViewController newViewController = null;

        // A challenge type not listed here leaves newViewController null, so the check below hides
        // the current panel and clears the tracker.
        switch (worldId.worldData.challengeType)
        {
            case WorldData.ChallengeType.None:
                // Show runs before PrepareLevelInfo, so for the challenge panel the text-reload
                // subscription is active before its content is filled.
                LevelInfo2dViewController.Show();
                LevelInfo2dViewController.PrepareLevelInfo(worldId, levelState);
                newViewController = LevelInfo2dViewController;
                break;

            case WorldData.ChallengeType.Collection:
            case WorldData.ChallengeType.EscapePuzzle:
                LevelInfoChallengeViewController.Show();
                LevelInfoChallengeViewController.PrepareLevelInfo(worldId);
                newViewController = LevelInfoChallengeViewController;
                break;

            case WorldData.ChallengeType.FinalBoss:
                LevelInfoBossViewController.Show();
                LevelInfoBossViewController.PrepareLevelInfo(worldId, levelState);
                newViewController = LevelInfoBossViewController;
                break;
        }

        // Showing the same kind of panel again only refills it. For example, moving between two
        // Collection worlds keeps the challenge panel visible without a hide.
        if (newViewController != mCurrentLevelInfoViewController)
        {
            if (mCurrentLevelInfoViewController)
            {
                mCurrentLevelInfoViewController.Hide();
            }
            mCurrentLevelInfoViewController = newViewController;
        }
    }

    public void HideLevelInfo()
    {
        if (mCurrentLevelInfoViewController)
        {
            mCurrentLevelInfoViewController.Hide();
            mCurrentLevelInfoViewController = null;
        }
    }

    public void UpdateLevelState(LevelState levelState)
    {
        // The challenge panel has no level state, so nothing happens while it is current.
        if (mCurrentLevelInfoViewController == LevelInfo2dViewController)
        {
            LevelInfo2dViewController.UpdateLevelState(levelState);
        }
        else if (mCurrentLevelInfoViewController == LevelInfoBossViewController)
        {
            LevelInfoBossViewController.UpdateLevelState(levelState);
        }
    }
}
