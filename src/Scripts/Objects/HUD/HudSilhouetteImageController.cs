/*
 * Swaps the silhouette RawImage texture. It uses the boss texture when the player enters a level
 * entrance whose world is a FinalBoss challenge, and the default texture for any other entrance
 * and on entering the hub world. Both event handlers are subscribed in Awake and removed in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudSilhouetteImageController : MonoBehaviour
{
    public Texture DefaultSourceTexture;
    public Texture BossLevelSourceTexture;

    private RawImage mSilhouetteRawImage;

    #region Unity Event Methods
    private void Awake()
    {
        mSilhouetteRawImage = this.GetComponentWithAssert<RawImage>();

        EventDispatcher<SceneTransitionEnteredHubWorld>.Subscribe(OnSceneTransitionEnteredHubWorld);
        EventDispatcher<EnterLevelEntranceEvent>.Subscribe(OnEnterLevelEntranceEvent);
    }

    private void OnDestroy()
    {
        EventDispatcher<SceneTransitionEnteredHubWorld>.Unsubscribe(OnSceneTransitionEnteredHubWorld);
        EventDispatcher<EnterLevelEntranceEvent>.Unsubscribe(OnEnterLevelEntranceEvent);
    }
    #endregion

    #region EventDispatcher Methods

    void OnSceneTransitionEnteredHubWorld(SceneTransitionEnteredHubWorld ev)
    {
        mSilhouetteRawImage.texture = DefaultSourceTexture;
    }

    void OnEnterLevelEntranceEvent(EnterLevelEntranceEvent ev)
    {
        if (ev.LevelEntrance.WorldID.worldData.challengeType == WorldData.ChallengeType.FinalBoss)
        {
            mSilhouetteRawImage.texture = BossLevelSourceTexture;
        }
        else
        {
            mSilhouetteRawImage.texture = DefaultSourceTexture;
        }
    }
    #endregion
}
