/*
 * Plays controller vibration for Rewired players from RumbleData assets. A rumble request picks
 * the Default config, takes a pooled tween or curve instance of the matching kind, gives it a new
 * id, adds it to that player's list and enables the component. Each frame UpdateRumble advances
 * every instance, takes the highest coarse and fine intensity per player and sends them to that
 * player's vibrating joysticks. Finished instances go back to their pool, and the component
 * disables itself once no player has a live rumble. Stop and kill calls only set flags; removal
 * happens on the next update. RumbleManager also kills player 0's rumbles on level reset and
 * scene-load start.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class RumbleManager : RumbleManagerBase<RumbleManager>
{
    protected override void Awake()
    {
        base.Awake();
        
        // Each subscription here is paired with an unsubscribe in OnDestroy.
        EventDispatcher<LevelResetEvent>.Subscribe(OnLevelResetEvent);
        EventDispatcher<SceneLoaderBeginTasksEvent>.Subscribe(OnSceneLoaderBeginTasksEvent);
    }
    
    protected override void OnDestroy()
    {
        EventDispatcher<LevelResetEvent>.Unsubscribe(OnLevelResetEvent);
        EventDispatcher<SceneLoaderBeginTasksEvent>.Unsubscribe(OnSceneLoaderBeginTasksEvent);
        
        base.OnDestroy();
    }
    
    private void OnLevelResetEvent(LevelResetEvent eventParams)
    {
        // Only player 0 is affected. The instances are flagged, and the next UpdateRumble removes
        // them all and writes zero vibration, because an emptied list forces both intensities to
        // 0.
        KillAllRumbles(0);
    }
    
    private void OnSceneLoaderBeginTasksEvent(SceneLoaderBeginTasksEvent eventParams)
    {
        KillAllRumbles(0);
    }
}


/// <summary>
/// T is the concrete singleton type; Awake compares the singleton instance against this object.
/// </summary>
public abstract class RumbleManagerBase<T> : MonoBehaviourSingleton<T> where T : MonoBehaviourSingleton<T>
{
    /// <summary>
    /// Checked only when a rumble starts, so rumbles already running keep playing when it is
    /// switched on.
    /// </summary>
    public DevBool DisableRumble = false;
    public DevBool EnableTesting = false;

    /// <summary>
    /// Per-playback state reused through the pools. Update writes the current intensities and
    /// returns true once the instance should be removed.
    /// </summary>
    private abstract class RumbleInstance
    {
        /// <summary>
        /// Fixed at construction and used by ReturnRumbleInstanceToPool to pick the right pool.
        /// </summary>
        public RumbleData.RumbleMethod RumbleMethod { get; private set; }

        /// <summary>
        /// The handle that StartContinuousRumble returns and that StopContinuousRumble and
        /// KillRumble match against.
        /// </summary>
        public int UniqueId;
        /// <summary>
        /// While true the instance never completes unless Kill is set; clearing it lets the
        /// instance end at its normal finish point.
        /// </summary>
        public bool Continuous;
        public bool Kill;

        public RumbleInstance(RumbleData.RumbleMethod rumbleMethod)
        {
            RumbleMethod = rumbleMethod;            
        }

        public virtual void Initialise(RumbleData.ConfigData rumbleConfigData, int uniqueId, bool continuous)
        {
            UniqueId = uniqueId;
            Continuous = continuous;
            // Pooled instances come back with Kill still true from their last run, so without this
            // reset a reused instance would finish on its first update.
            Kill = false;
        }

        public abstract bool Update(out float coarseIntensity, out float fineIntensity);
    }

    private class RumbleInstanceTween : RumbleInstance
    {
        public float CoarseIntensityStart;
        public float CoarseIntensityEnd;
        public float FineIntensityStart;
        public float FineIntensityEnd;

        TweenFloat mTween = new TweenFloat();
        
        public RumbleInstanceTween() : base(RumbleData.RumbleMethod.Tween)
        {
            
        }

        public override void Initialise(RumbleData.ConfigData rumbleConfigData, int uniqueId, bool continuous)
        {
            base.Initialise(rumbleConfigData, uniqueId, continuous);
            
            CoarseIntensityStart = rumbleConfigData.CoarseIntensityStart;
            CoarseIntensityEnd = rumbleConfigData.CoarseIntensityEnd;
            FineIntensityStart = rumbleConfigData.FineIntensityStart;
            FineIntensityEnd = rumbleConfigData.FineIntensityEnd;

            // The tween runs from 0 to 1, and its value is the lerp factor: with start 1.0, end
            // 0.25 and t 0.5, the intensity is 0.625.
            mTween.ChangeTweenParameters(0.0f, 1.0f, rumbleConfigData.TweenParams);
            mTween.StartTween();
        }

        public override bool Update(out float coarseIntensity, out float fineIntensity)
        {
            // Unscaled time keeps the effect advancing when the time scale changes, including
            // during pause.
            float t = mTween.TweenValue(Time.unscaledDeltaTime);

            coarseIntensity = Mathf.Lerp(CoarseIntensityStart, CoarseIntensityEnd, t);
            fineIntensity = Mathf.Lerp(FineIntensityStart, FineIntensityEnd, t);
            
            // A continuous tween instance stays alive after the tween stops; unless killed, it
            // ends only once Continuous is cleared and the tween is no longer running.
            return Kill || (!Continuous && !mTween.IsTweening());
        }
    }
    
    private class RumbleInstanceAnimationCurve : RumbleInstance
    {
        public AnimationCurve CourseAnimationCurve;
        public AnimationCurve FineAnimationCurve;

        float mDuration;
        float mTimer;

        public RumbleInstanceAnimationCurve() : base(RumbleData.RumbleMethod.AnimationCurve)
        {
            
        }

        public override void Initialise(RumbleData.ConfigData rumbleConfigData, int uniqueId, bool continuous)
        {
            base.Initialise(rumbleConfigData, uniqueId, continuous);

            // AnimationCurve is a class, so these share the config's curves rather than copying
            // them.
            CourseAnimationCurve = rumbleConfigData.CourseAnimationCurve;
            FineAnimationCurve = rumbleConfigData.FineAnimationCurve;
            // The cached duration comes from the asset's OnEnable; a one-shot ends when the longer
            // curve ends.
            mDuration = rumbleConfigData.Duration;
            mTimer = 0.0f;
        }

        public override bool Update(out float coarseIntensity, out float fineIntensity)
        {
            // Example: with a duration of 0.8 at 60 frames per second, the timer passes 0.8 after
            // about 48 frames. A continuous instance keeps evaluating past the last key, where the
            // curve's post-wrap mode sets the value.
            mTimer += Time.unscaledDeltaTime;
            
            coarseIntensity = CourseAnimationCurve.Evaluate(mTimer);
            fineIntensity = FineAnimationCurve.Evaluate(mTimer);
            
            return Kill || (!Continuous && mTimer >= mDuration);
        }
    }

    /// <summary>
    /// One pool per instance class, because returning an instance routes by its RumbleMethod.
    /// </summary>
    private ObjectPool<RumbleInstanceTween> mRumbleInstanceTweenPool = new ObjectPool<RumbleInstanceTween>(10);
    private ObjectPool<RumbleInstanceAnimationCurve> mRumbleInstanceAnimationCurvePool = new ObjectPool<RumbleInstanceAnimationCurve>(10);

    /// <summary>
    /// Keyed by Rewired Player. A player's list is created on their first rumble and never removed;
    /// empty lists are skipped during updates.
    /// </summary>
    private Dictionary<Player, List<RumbleInstance>> mRumbleInstances = new Dictionary<Player, List<RumbleInstance>>();

    /// <summary>
    /// Incremented before each use, so the first id is 1 and ids never repeat; -1 means no rumble.
    /// </summary>
    private int mRumbleUniqueId;
    
    /// <summary>
    /// Four entries indexed by player id, so Rumble and SetRumbleEnabled expect ids 0 to 3.
    /// </summary>
    private bool[] mRumbleEnabled = 
    {
        true, true, true, true
    };
    
    protected override void Awake()
    {
        base.Awake();
        // Only the live singleton starts disabled, so its Update does not run until a rumble is
        // added.
        if (MonoBehaviourSingleton<T>.instance == this)
        {
            enabled = false;    // Stop rumble from processing
        }
    }

    private void Update()
    {
        UpdateRumble();
    }

    public void Rumble(int playerId, RumbleData rumbleData)
    {
        // A null or destroyed asset is ignored.
        if (rumbleData)
        {
            Rumble(playerId, rumbleData, false);
        }
    }

    public int StartContinuousRumble(int playerId, RumbleData rumbleData)
    {
        if (rumbleData)
        {
            Rumble(playerId, rumbleData, true);
            // This is the id the inner call just gave the new instance when one was added; a null
            // asset gives -1.
            return mRumbleUniqueId;
        }
        return -1;
    }

    public void StopContinuousRumble(int playerId, int uniqueId)
    {
        Player rewiredPlayer = ReInput.players.GetPlayer(playerId);

        // The search covers only the given player's list, so a correct id with the wrong player
        // finds nothing. Only the first match is changed, and the instance then ends at its normal
        // finish point.
        if (uniqueId > -1 && mRumbleInstances.ContainsKey(rewiredPlayer))
        {
            for (int i = 0; i < mRumbleInstances[rewiredPlayer].Count; i++)
            {
                RumbleInstance rumbleInstance = mRumbleInstances[rewiredPlayer][i];
                if (rumbleInstance.UniqueId == uniqueId)
                {
                    rumbleInstance.Continuous = false;
                    break;
                }
            }
        }
    }

    public void KillRumble(int playerId, int uniqueId)
    {
        Player rewiredPlayer = ReInput.players.GetPlayer(playerId);

        if (uniqueId > -1 && mRumbleInstances.ContainsKey(rewiredPlayer))
        {
            for (int i = 0; i < mRumbleInstances[rewiredPlayer].Count; i++)
            {
                RumbleInstance rumbleInstance = mRumbleInstances[rewiredPlayer][i];
                if (rumbleInstance.UniqueId == uniqueId)
                {
                    // The instance is removed, and its vibration dropped, on the next
                    // UpdateRumble.
                    rumbleInstance.Kill = true;
                    break;
                }
            }
        }
    }

    public void KillAllRumbles(int playerId)
    {
        Player rewiredPlayer = ReInput.players.GetPlayer(playerId);

        if (mRumbleInstances.ContainsKey(rewiredPlayer))
        {
            var rumbles = mRumbleInstances[rewiredPlayer];
            
            for (int i = 0; i < rumbles.Count; i++)
            {
                RumbleInstance rumbleInstance = rumbles[i];
                // Every instance for the player is flagged; removal and the final zero vibration
                // happen on the next update.
                rumbleInstance.Kill = true;
            }
        }
    }

    // -- private methods ---------------------------
    private void Rumble(int playerId, RumbleData rumbleData, bool continuous)
    {
        // A playerId outside 0 to 3 throws here, since mRumbleEnabled has four entries.
        if (!mRumbleEnabled[playerId] || DisableRumble)
        {
            return;
        }
        
        Player rewiredPlayer = ReInput.players.GetPlayer(playerId);

        if (!mRumbleInstances.ContainsKey(rewiredPlayer))
        {
            // Create list of rumbles for this player
            mRumbleInstances[rewiredPlayer] = new List<RumbleInstance>();
        }

        // The asset needs a config of kind Default, because the result is dereferenced just below.
        RumbleData.ConfigData rumbleConfigData = GetRumbleConfigData(rumbleData);

        // Get a rumble instance matching the method
        RumbleInstance rumbleInstance = GetRumbleInstanceFromPool(rumbleConfigData.Method);
        // Null only comes back for a method with no pool.
        if (rumbleInstance != null)
        {
            // Initialise the rumble instance
            rumbleInstance.Initialise(rumbleConfigData, ++mRumbleUniqueId, continuous);

            // Add it to the list of rumbles
            mRumbleInstances[rewiredPlayer].Add(rumbleInstance);

            // Re-enables Update, which may have switched itself off when no rumbles remained.
            enabled = true;    // Enable to allow processing
        }
    }

    // Update rumbles and remove dead ones
    private void UpdateRumble()
    {
        // Becomes true only if some player still has live instances after this pass, which keeps
        // the component enabled.
        bool rumbleEnabled = false;
        
        foreach (KeyValuePair<Player, List<RumbleInstance>> kvp in mRumbleInstances)
        {
            Player rewiredPlayer = kvp.Key;
            List<RumbleInstance> rumbleInstances = kvp.Value;
            
            // Players with empty lists get no SetVibration call. Their vibration was zeroed in the
            // pass that removed their last instance.
            if (rumbleInstances.Count > 0)
            {
                // Update all rumbles and find the highest coarse and fine intensity
                float coarseIntensityMax = 0.0f;
                float fineIntensityMax = 0.0f;
                // Iterates backwards so RemoveAt does not shift entries not yet visited. Instances
                // that complete this frame still count toward the maximum.
                for (int r = rumbleInstances.Count-1; r >= 0; r--)
                {
                    RumbleInstance rumbleInstance = rumbleInstances[r];
                    
                    float coarseIntensity = 0.0f;
                    float fineIntensity = 0.0f;
                    bool complete = rumbleInstance.Update(out coarseIntensity, out fineIntensity);
                    
                    // Rumbles combine by taking the maximum, not by adding: instances at coarse
                    // 0.4 and 0.9 give 0.9.
                    if (coarseIntensity > coarseIntensityMax)
                    {
                        coarseIntensityMax = coarseIntensity;
                    }
                    if (fineIntensity > fineIntensityMax)
                    {
                        fineIntensityMax = fineIntensity;
                    }

                    // Remove dead rumbles
                    if (complete)
                    {
                        ReturnRumbleInstanceToPool(rumbleInstance);
                        rumbleInstances.RemoveAt(r);
                    }
                }
                
                // When the last instance has just been removed, both values are forced to 0, so
                // this final write stops the motors.
                if (rumbleInstances.Count == 0)
                {
                    // All rumbles are dead
                    coarseIntensityMax = 0.0f;
                    fineIntensityMax = 0.0f;
                }
                else
                {
                    // Rumble instances keep updating while paused, so silence the vibration during pause
                    if (PauseController.instance.IsPaused)
                    {
                        // Requires PauseController.instance to exist whenever a player has live
                        // rumbles.
                        coarseIntensityMax = 0.0f;
                        fineIntensityMax = 0.0f;
                    }
                    
                    rumbleEnabled = true;
                }

                // Apply to all controllers
                for (int j = 0; j < rewiredPlayer.controllers.joystickCount; j++)
                {
                    // Every vibrating joystick of the player gets the same two values.
                    Joystick joystick = rewiredPlayer.controllers.Joysticks[j];
                    if (joystick.supportsVibration)
                    {
                        joystick.SetVibration(coarseIntensityMax, fineIntensityMax);
                    }
                }
            }
        }
        
        if (!rumbleEnabled)
        {
            // Rumble enables the component again when a new instance is added.
            enabled = false;
        }
    }

    private RumbleInstance GetRumbleInstanceFromPool(RumbleData.RumbleMethod rumbleMethod)
    {
        switch (rumbleMethod)
        {
            case RumbleData.RumbleMethod.Tween:
                return mRumbleInstanceTweenPool.GetFromPool();
            case RumbleData.RumbleMethod.AnimationCurve:
                return mRumbleInstanceAnimationCurvePool.GetFromPool();
        }
        return null;
    }

    private void ReturnRumbleInstanceToPool(RumbleInstance rumbleInstance)
    {
        switch (rumbleInstance.RumbleMethod)
        {
            case RumbleData.RumbleMethod.Tween:
                // The cast is valid because RumbleMethod is fixed by each subclass constructor.
                mRumbleInstanceTweenPool.ReturnToPool(rumbleInstance as RumbleInstanceTween, true);
                break;
            case RumbleData.RumbleMethod.AnimationCurve:
                mRumbleInstanceAnimationCurvePool.ReturnToPool(rumbleInstance as RumbleInstanceAnimationCurve, true);
                break;
        }
    }
    
    public void SetRumbleEnabled(int playerID, bool rumbleEnabled)
    {
        // Like DisableRumble, this only blocks new rumbles for the player; instances already
        // running continue.
        mRumbleEnabled[playerID] = rumbleEnabled;
    }

    private RumbleData.ConfigData GetRumbleConfigData(RumbleData rumbleData)
    {
        RumbleData.ConfigData configData = null;

        // The loop does not break, so with several Default configs the last one wins, and with
        // none the result is null. Configs of other kinds are never chosen here.
        for (int i = 0; i < rumbleData.Configs.Length; i++)
        {
            RumbleData.ConfigData currConfigData = rumbleData.Configs[i];
			if (currConfigData.Config == RumbleData.RumbleConfig.Default)	// Default
			{
				configData = currConfigData;
			}
        }

        return configData;
    }
}
