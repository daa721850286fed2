/*
 * Each frame, picks a camera configuration from player 0's current state and hands it to the
 * ProCamera2DConfigurationTweener on the same object. The first StateConfigurations entry with any
 * of its flags set in the state wins, so list order sets priority. When no entry matches, the
 * default is restored only if the configuration this component last set is still the tweener's
 * active one. Nothing happens while the tweener holds an override configuration.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(ProCamera2DConfigurationTweener))]
public class ProCamera2DPlayerStateConfigurator : BasePC2D
{
    [System.Serializable]
    public class Player2DStateCameraConfiguration
    {
        public string DevName;

        /// <summary>
        /// An entry matches when any one of these flags is set in the player's state.
        /// </summary>
        public List<StateFlagMask.Flags> Flags;
        public CameraConfiguration Configuration;
        public float TransitionDuration;
    }

    public List<Player2DStateCameraConfiguration> StateConfigurations;

    private PlayerLogic mPlayerLogic;
    private ProCamera2DConfigurationTweener mConfigTweener;

    /// <summary>
    /// This is the last configuration this component applied; null means there is nothing to
    /// revert, and OnEnable resets it outside pause.
    /// </summary>
    private CameraConfiguration mLastCamConfigActive;

    protected override void Awake()
    {
        base.Awake();

        mConfigTweener = this.GetComponentWithAssert<ProCamera2DConfigurationTweener>();
    }

    void Start()
    {
        mPlayerLogic = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Singleton<PauseController>.instance.IsPaused)
            return;

        mLastCamConfigActive = null;
    }

    void Update()
    {
        if (!mConfigTweener.CanChangeCurrentConfiguration()) return;

        PlayerState currentState = (PlayerState)mPlayerLogic.StateLogic.GetState();

        if (mLastCamConfigActive == null)
        {
            // apply a suitable camera configuration
            ApplySuitableCameraConfiguration(currentState);
        }
        else
        {
            // check if we should revert to default
            if (!ApplySuitableCameraConfiguration(currentState))
            {
                // if the last camera config is still active revert to default
                if (mConfigTweener.IsActiveConfiguration(mLastCamConfigActive))
                    mConfigTweener.ClearConfiguration();

                // The configuration is forgotten either way, so the component stops tracking one
                // that may already have been replaced.
                mLastCamConfigActive = null;
            }
        }
    }

    bool ApplySuitableCameraConfiguration(PlayerState currentState)
    {
        for (int i = 0; i < StateConfigurations.Count; ++i)
        {
            var stateConfig = StateConfigurations[i];

            for (int j = 0; j < stateConfig.Flags.Count; ++j)
            {
                var flag = stateConfig.Flags[j];

                if (currentState.StateFlags.IsMaskFlagAnySet(flag))
                {
             
                    // Skipping an entry that is already active keeps a held state from restarting
                    // the transition every frame.
                    if (!mConfigTweener.IsActiveConfiguration(stateConfig.Configuration))
                    {
                        mConfigTweener.SetActiveConfiguration(stateConfig.Configuration, stateConfig.TransitionDuration);
                        mLastCamConfigActive = stateConfig.Configuration;
                    }

                    // Returns true on a match whether or not a new transition started.
                    return true;
                }
            }
        }

        return false;
    }

}
