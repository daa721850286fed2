/*
 * Mirrors the player's Steam achievements and stats into the shared profile and sends local
 * changes back to Steam. SetAchievement and SetStat only mark the data dirty, and
 * ResetStatsAndAchievements queues a fresh download; the next Update that finds no request in
 * flight starts the matching coroutine. Both coroutines hold m_busy so only one request runs at a
 * time, send their request and then poll m_asyncComplete, which the Steam callbacks set after
 * copying results into the profile. These callbacks fire only while the system manager pumps Steam
 * callbacks, and each round trip that gets a response ends with the profile being saved.
 */
using UnityEngine;
using System.Collections;

public partial class SteamStatsImpl : StatsImpl
{
    /// <summary>
    /// Set once a store or download coroutine gets past its wait loop and cleared when it finishes;
    /// the other coroutine and Update hold back while it is set.
    /// </summary>
    private bool m_busy;
    /// <summary>
    /// Shared completion flag: cleared before a request is sent and set by whichever received or
    /// stored callback arrives for this app, so it does not say which request finished.
    /// </summary>
    private bool m_asyncComplete;
    /// <summary>
    /// Set only by a successful stats-received callback; until then SetAchievement and SetStat
    /// refuse every change.
    /// </summary>
    private bool m_statsInitialised;
    private bool m_statsDirty;
    private bool m_refreshStats;
    private bool m_checkAllAchievements;

    protected Steamworks.Callback<Steamworks.UserStatsReceived_t> m_CallbackUserStatsReceived;
    protected Steamworks.Callback<Steamworks.UserStatsStored_t> m_CallbackUserStatsStored;
    protected Steamworks.Callback<Steamworks.UserAchievementStored_t> m_CallbackAchievementStored;

    public SteamStatsImpl()
    {
        // Steam callbacks
        m_CallbackUserStatsReceived = Steamworks.Callback<Steamworks.UserStatsReceived_t>.Create(this.OnUserStatsReceived);
        m_CallbackUserStatsStored = Steamworks.Callback<Steamworks.UserStatsStored_t>.Create(this.OnUserStatsStored);
        m_CallbackAchievementStored = Steamworks.Callback<Steamworks.UserAchievementStored_t>.Create(this.OnAchievementStored);
    }

    public bool StatsInitialised { get { return m_statsInitialised; } }

    /// <summary>
    /// Unity runs a started coroutine up to its first yield at once, so a store that sends its
    /// request sets m_busy before the refresh check below; a refresh started in the same frame then
    /// waits its turn, and the re-check of m_busy keeps CheckAllAchievements from running while a
    /// request is in flight.
    /// </summary>
    public override void Update()
    {
        if (!m_busy)
        {
            if (m_statsDirty)
            {
                m_statsDirty = false;
                MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(StoreStatsAndAchievements());
            }

            if (m_refreshStats)
            {
                m_refreshStats = false;
                MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(DownloadStatsAndAchievements());
            }

            if (!m_busy && m_checkAllAchievements)
            {
                m_checkAllAchievements = false;
                CheckAllAchievements();
            }
        }
    }

    /// <summary>
    /// Reads each configured achievement's unlocked state from Steam into profile.achievements at
    /// the same index as its entry in AchievementSetup.data.
    /// </summary>
    static void DownloadAchievements()
    {
        SystemManager systemManager = SystemManager.instance;

        AchievementSetup setup = systemManager.AchievementSetup;
        systemManager.RequireAchievementCount(setup.data.Length);

        for (int i = 0; i < setup.data.Length; i++)
        {
            AchievementSetup.Setup data = setup.data[i];

            bool result = false;
            Steamworks.SteamUserStats.GetAchievement(data.SteamIdentifier, out result);
            systemManager.profile.achievements[i].unlocked = result;
        }
    }

    /// <summary>
    /// Works like DownloadAchievements for the integer stats, writing into profile.globalStats
    /// index by index.
    /// </summary>
    static void DownloadStats()
    {
        SystemManager systemManager = SystemManager.instance;

        PublicStatSetup setup = systemManager.PublicStatSetup;
        systemManager.RequireGlobalStatCount(setup.data.Length);

        for (int i = 0; i < setup.data.Length; i++)
        {
            PublicStatSetup.Setup data = setup.data[i];

            int result = 0;
            Steamworks.SteamUserStats.GetStat(data.steamIdentifier, out result);
            systemManager.profile.globalStats[i] = result;
        }
    }

    private void OnUserStatsReceived(Steamworks.UserStatsReceived_t pCallback)
    {
        // Callbacks for any other game ID are ignored, leaving a waiting coroutine still polling.
        if (SteamSystemManager.AppID.Equals(new Steamworks.AppId_t((uint)pCallback.m_nGameID)))
        {
            if (pCallback.m_eResult == Steamworks.EResult.k_EResultOK)
            {
                DownloadAchievements();
                DownloadStats();

                m_statsInitialised = true;
            }

            // Set even on failure so the download coroutine stops waiting; the profile is still
            // saved, but StatsInitialised stays false.
            m_asyncComplete = true;
        }
    }

    private void OnUserStatsStored(Steamworks.UserStatsStored_t pCallback)
    {
        if (SteamSystemManager.AppID.Equals(new Steamworks.AppId_t((uint)pCallback.m_nGameID)))
        {
            if (pCallback.m_eResult == Steamworks.EResult.k_EResultOK)
            {
                // Only stats are re-read here; achievement state is updated one achievement at a
                // time by OnAchievementStored.
                DownloadStats();
            }

            m_asyncComplete = true;
        }
    }

    private void OnAchievementStored(Steamworks.UserAchievementStored_t pCallback)
    {
        if (SteamSystemManager.AppID.Equals(new Steamworks.AppId_t((uint)pCallback.m_nGameID)))
        {
            // The code treats a named callback with both progress counters at zero as an unlock
            // and ignores all others.
            if (pCallback.m_rgchAchievementName.Length > 0
            && pCallback.m_nMaxProgress == 0
            && pCallback.m_nCurProgress == 0)
            {
                SystemManager systemManager = SystemManager.instance;

                AchievementSetup setup = systemManager.AchievementSetup;
                systemManager.RequireAchievementCount(setup.data.Length);

                for (int i = 0; i < setup.data.Length; i++)
                {
                    AchievementSetup.Setup data = setup.data[i];

                    if (data.SteamIdentifier == pCallback.m_rgchAchievementName)
                    {
                        systemManager.profile.achievements[i].unlocked = true;

                        // first achievement is the completion one
                        if (i != 0)
                            m_checkAllAchievements = true;

                        // Stops at the first setup entry whose identifier matches.
                        break;
                    }
                }
            }
        }
    }

    public override IEnumerator StoreStatsAndAchievements()
    {
        while (m_busy)
        {
            yield return null;
        }

        m_busy = true;

        m_asyncComplete = false;
        // When StoreStats returns false nothing is awaited, the profile is not saved and m_busy is
        // released at once.
        if (Steamworks.SteamUserStats.StoreStats())
        {
            while (!m_asyncComplete)
            {
                yield return null;
            }

            SavegameManager savegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
            yield return savegameManager.SaveProfile();
        }

        m_busy = false;
    }

    /// <summary>
    /// When Steam reports no logon this returns without touching m_busy or the profile, so
    /// StatsInitialised stays as it was.
    /// </summary>
    public override IEnumerator DownloadStatsAndAchievements()
    {
        // if we're not logged onto the Steam backend, we cannot be downloading stats and achievements
        if (Steamworks.SteamUser.BLoggedOn())
        {
            while (m_busy)
            {
                yield return null;
            }

            m_busy = true;

            m_asyncComplete = false;
            if (Steamworks.SteamUserStats.RequestCurrentStats())
            {
                while (!m_asyncComplete)
                {
                    yield return null;
                }

                SavegameManager savegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
                yield return savegameManager.SaveProfile();
            }

            m_busy = false;
        }
    }

    public override bool SetAchievement(EAchievements id)
    {
        if (id != EAchievements.Invalid && StatsInitialised)
        {
            SystemManager systemManager = SystemManager.instance;

            AchievementSetup setup = systemManager.AchievementSetup;
            // The enum value is used directly as the index into AchievementSetup.data, so the enum
            // order has to match the setup order.
            Steamworks.SteamUserStats.SetAchievement(setup.data[(int)id].SteamIdentifier);

            // The upload itself happens in a later Update through StoreStatsAndAchievements, so
            // several changes in one frame lead to a single StoreStats call.
            m_statsDirty = true;
            return true;
        }

        return false;
    }

    public override bool SetStat(EStats id, int value)
    {
        if (id != EStats.Invalid && StatsInitialised)
        {
            SystemManager systemManager = SystemManager.instance;

            PublicStatSetup setup = systemManager.PublicStatSetup;
            Steamworks.SteamUserStats.SetStat(setup.data[(int)id].steamIdentifier, value);

            m_statsDirty = true;
            return true;
        }

        return false;
    }

    public override bool ResetStatsAndAchievements()
    {
        if (StatsInitialised)
        {
            // The true argument resets achievements as well as stats; m_refreshStats makes the
            // next idle Update download the cleared values into the profile.
            Steamworks.SteamUserStats.ResetAllStats(true);
            m_refreshStats = true;
        }

        return false;
    }

    public override bool SetPresence(ERichPresence richPresence)
    {
        RichPresenceSetup setup = SystemManager.instance.RichPresenceSetup;
        if (setup == null)
            return false;

        LocalisationGameUtility utility = new LocalisationGameUtility(setup.text, false);
        int id = (int)richPresence;
        // The same enum value indexes the localised text table and setup.data separately, and each
        // key is set only if in range; for example, with 4 texts and 6 data entries, value 5 sets
        // only steam_display.
        if (id < utility.Count)
        {
            Steamworks.SteamFriends.SetRichPresence("status", utility.GetText(id, PlayerType.MainPlayer));
        }

        if (id < setup.data.Length)
        {
            Steamworks.SteamFriends.SetRichPresence("steam_display", setup.data[id].SteamIdentifier);
        }

        return true;
    }
}
