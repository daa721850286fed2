/*
 * Singleton that holds analytics state: a cache of the current level's details, a fixed set of
 * custom parameters, and developer toggles for logging and on-screen HUDs. Awake sets the cache to
 * overworld defaults, adds the parameter keys and subscribes to boss kills, which it reports as a
 * LevelComplete trigger. AnalyticsHelper fills the cache and restarts the level clock at each
 * level start attempt.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AnalyticsEngine : MonoBehaviourSingleton<AnalyticsEngine>
{
    [Header("Unity analytics events")]
    

    [Space(20)] [Header("Event triggers - Console/Screen log")]
    public DevBool IsEventConsoleLoggingEnabled;
    public DevBool IsEventScreenStackLoggingEnabled;

    [Space(20)] [Header("Event history - Capturing history")]
    public DevBool IsHistoryCaptureEnabled;

    [Header("Event history - Screen HUD")]
    public DevBool IsHistoryHUDEnabled;
    public DevInt HistoryHUDShowMostRecent = 8;
    public DevFloat HistoryHUDX = 10.0f;
    public DevFloat HistoryHUDY = 40.0f;

    [Space(20)] [Header("Level details cache - Console logging")]
    public DevBool IsLevelDetailsConsoleLoggingEnabled;

    [Header("Level details cache - Screen HUD")]
    public DevBool IsLevelDetailsHUDEnabled;
    public DevFloat LevelDetailsHUDX = 600.0f;
    public DevFloat LevelDetailsHUDY = 12.0f;

    public enum EventTrigger
    {
        None,
        LevelComplete,
        LevelFail,
        LevelQuit,
        LevelRestart,
        LevelSkip,
        LevelStart,
        BeeLoss,
    }


    /// <summary>
    /// Keys are added once in SetupCustomParameters; later code only overwrites values through the
    /// indexer.
    /// </summary>
    Dictionary<string, object> mCustomParameters = new Dictionary<string, object>();
    

    /// <summary>
    /// This struct is held by value in mLevelDetails, so each field assignment changes that stored
    /// copy in place.
    /// </summary>
    struct LevelDetailsCache
	{
		public bool IsScene2D;
		public string LevelName;
		public LevelState LevelState;
		public int AttemptsCount;
		public float LevelStartTime;
	};

	LevelDetailsCache mLevelDetails;


    protected override void Awake()
    {
        base.Awake();

        // Setup level details to default
        SetLevelDetails(false);

        // Must run only once, because Dictionary.Add throws if a key is already present.
        SetupCustomParameters();


        EventDispatcher<BossKilledEvent>.Subscribe(OnBossKilledEvent);
    }

    protected override void OnDestroy()
    {
        EventDispatcher<BossKilledEvent>.Unsubscribe(OnBossKilledEvent);

        base.OnDestroy();
    }

    public void Trigger(EventTrigger eventTrigger)
    {
    }


    public void TriggerCustomEvent(string name,EventTrigger trigger , Dictionary<string, object> data ,  bool includeWorldName = true)
    {

    }

    /// <summary>
    /// Detailed mode writes one "'key' = 'value'" line per entry. Compact mode writes ", value" per
    /// entry, so its output starts with a comma.
    /// </summary>
    string CustomParametersToString(bool isDetailed = true)
    {
        StringBuilder sb = new StringBuilder();

        foreach (var param in mCustomParameters)
        {
            if (isDetailed)
            {
                sb.Append("'" + param.Key + "' = '" + param.Value + "'\n");
            }
            else
            {
                sb.Append(", " + param.Value);
            }
        }

        return sb.ToString();
    }

    void SetupCustomParameters()
    {
        int buildID = Singleton<SourceControl>.instance.VersionNumber;
        if( Debug.isDebugBuild )
        {
            // Debug builds report the version negated, so 1500 becomes -1500 and the two kinds of
            // build stay apart in the data.
            buildID *= -1;
        }

        mCustomParameters.Add("pa_build_source_version", buildID);
        mCustomParameters.Add("pa_level_state", 0);
        mCustomParameters.Add("pa_level_visit_count", 0);
        mCustomParameters.Add("pa_level_duration", 0.0f);
        mCustomParameters.Add("pa_level_playerx", 0.0f);
        mCustomParameters.Add("pa_level_playery", 0.0f);
        mCustomParameters.Add("pa_level_playerz", 0.0f);
    }

    /// <summary>
    /// Needs PlayerManager to exist with a player at index 0, because that player's position is
    /// read without a check.
    /// </summary>
    void UpdateCustomParameters()
    {
        // The enum is stored as its integer value.
        mCustomParameters["pa_level_state"] = (int)mLevelDetails.LevelState;
        mCustomParameters["pa_level_visit_count"] = mLevelDetails.AttemptsCount;
        mCustomParameters["pa_level_duration"] = CalculateLevelCurrentDuration();

        PlayerLogic player = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
        Vector3 playerPos = player.transform.position;
        mCustomParameters["pa_level_playerx"] = playerPos.x;
        mCustomParameters["pa_level_playery"] = playerPos.y;
        mCustomParameters["pa_level_playerz"] = playerPos.z;
    }

    public void SetLevelDetails(bool isScene2D,
                                string levelName = null, LevelState levelState = LevelState.None, int levelAttemptsCount = 0)
    {
        mLevelDetails.IsScene2D = isScene2D;
        // For non-2D scenes, levelName is ignored and the fixed overworld label is stored.
        mLevelDetails.LevelName = (isScene2D) ? levelName : "[Overworld]";
        mLevelDetails.LevelState = levelState;
        mLevelDetails.AttemptsCount = levelAttemptsCount;

        if (IsLevelDetailsConsoleLoggingEnabled)
        {
        }
    }

    public void GetLevelDetails(out string levelName, out LevelState levelState)
    {
        levelName = mLevelDetails.LevelName;
        levelState = mLevelDetails.LevelState;
	}

    public void ResetLevelStartTime()
    {
        // Uses Time.time, which is scaled game time, so slow motion stretches the measured
        // duration.
        mLevelDetails.LevelStartTime = Time.time;
    }

    float CalculateLevelCurrentDuration()
    {
        // Example: if the clock was reset at 30 s and this is read at 95 s, the result is 65.
        return (Time.time - mLevelDetails.LevelStartTime);
    }

    void OnBossKilledEvent(BossKilledEvent ev)
    {
        Trigger(AnalyticsEngine.EventTrigger.LevelComplete);
    }
}
