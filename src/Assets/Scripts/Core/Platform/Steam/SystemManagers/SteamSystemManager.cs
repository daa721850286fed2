/*
 * Steam version of the system manager. InitSystem checks the Steamworks binaries, quits when Steam
 * needs to relaunch the game or its native library is missing, and only after SteamAPI.Init
 * succeeds registers the overlay and warning callbacks and installs the Steam stats, storage and
 * user engagement implementations, the last of which shares this manager's player bindings.
 * UpdateSystem pumps Steam callbacks each frame, which is how the async results awaited by
 * SteamStatsImpl and SteamStorageImpl arrive. The remaining overrides answer platform queries from
 * Steam and from those bindings.
 */
using System.Text;
using System.IO;
using Steamworks;
using UnityEngine;
using Rewired;

public class SteamSystemManager : SystemManager
{
    private bool m_bInitialized;
    protected Steamworks.Callback<Steamworks.GameOverlayActivated_t> m_GameOverlayActivated;
    /// <summary>
    /// Kept in a field so the delegate handed to native code stays reachable.
    /// </summary>
    Steamworks.SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

    /// <summary>
    /// Updated by OnGameOverlayActivated; ShowFullGameStoreProduct does nothing while it is true.
    /// </summary>
    bool mIsSteamOverlayActive = false;

    GenericPlayerBindings m_bindings = new GenericPlayerBindings();

    /// <summary>
    /// Used both for the relaunch check and to filter stats callbacks by game ID.
    /// </summary>
    public static Steamworks.AppId_t AppID { get { return new Steamworks.AppId_t(480); } }

    static public SteamSystemManager steamInstance { get { return instance as SteamSystemManager; } }
    /// <summary>
    /// False when there is no SteamSystemManager instance or SteamAPI.Init failed; the storage
    /// methods check it before calling Steam.
    /// </summary>
    static public bool Initialized
    {
        get
        {
            SteamSystemManager systemManager = SteamSystemManager.steamInstance;
            return systemManager && systemManager.m_bInitialized;
        }
    }

    public override void InitSystem()
    {
        base.InitSystem();

        // Both checks only detect mismatches; startup goes on either way.
        if (!Steamworks.Packsize.Test())
        {
            // the wrong version of Steamworks.NET is being run on this platform
        }

        if (!Steamworks.DllCheck.Test())
        {
            // one or more of the Steamworks binaries seems to be the wrong version
        }

        // Double-check that the app is running with the correct AppId.
        try
        {
            // A true result means Steam will start the game again through its client, so this
            // instance quits.
            if (Steamworks.SteamAPI.RestartAppIfNecessary(AppID))
            {
                UnityEngine.Application.Quit();
                return;
            }
        }
        catch (System.DllNotFoundException)
        {
            // The native Steam library could not be loaded, so the game quits.
            UnityEngine.Application.Quit();
            return;
        }

        // Lets try to initialize steam and let it fail silently
        m_bInitialized = Steamworks.SteamAPI.Init();
        // On failure the Steam stats, storage and engagement implementations are not installed and
        // no overlay or warning callback is registered.
        if (!m_bInitialized)
            return;

        m_GameOverlayActivated = Steamworks.Callback<Steamworks.GameOverlayActivated_t>.Create(OnGameOverlayActivated);

        m_SteamAPIWarningMessageHook = new Steamworks.SteamAPIWarningMessageHook_t(OnSteamAPIDebugTextHook);
        Steamworks.SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);

        m_bindings.Initialize();

        // hook the implementations for Steam
        Stats = new SteamStatsImpl();
        Storage = new SteamStorageImpl();
        userEngagement = new UserEngagementSteam(m_bindings);
    }

    public override void ShutdownSystem()
    {
        Steamworks.SteamAPI.Shutdown();
    }

    public override void UpdateSystem()
    {
        base.UpdateSystem();
        // Registered Steam callbacks and CallResults run only from inside this call.
        Steamworks.SteamAPI.RunCallbacks();
    }

    static void OnGameOverlayActivated(Steamworks.GameOverlayActivated_t pCallback)
    {
        if (pCallback.m_bActive != 0)
        {
            SteamSystemManager.steamInstance.mIsSteamOverlayActive = true;
            // Steam Overlay is now active
        }
        else
        {
            SteamSystemManager.steamInstance.mIsSteamOverlayActive = false;
            // Steam Overlay is no longer active
        }
    }

    static void OnSteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText)
    {
        // if you're running in the debugger, only warnings (nSeverity >= 1) will be sent
        // if you add -debug_steamapi to the command-line, a lot of extra informational messages will also be sent
    }

    public override bool RemovePlayer(PlayerType playerType)
    {
        switch (playerType)
        {
            case PlayerType.MainPlayer:
            // These three player types can never be removed; every other type is removed and
            // reports true.
            case PlayerType.AnyInput:
            case PlayerType.Max:
                return false;
        }

        RemovePlayerInternal(playerType);
        return true;
    }

    /// <summary>
    /// Detaches every controller from the player's Rewired input and forgets its recorded binding,
    /// so a later reconnect will not give the controller back.
    /// </summary>
    protected override void RemovePlayerInternal(PlayerType playerType)
    {
        Player player = GetInput(playerType);
        if (player != null)
        {
            player.controllers.ClearAllControllers();
        }

        if (m_bindings != null)
        {
            m_bindings.ClearBinding(playerType);
        }
    }

    public override bool HasPlayer(PlayerType playerType)
    {
        return m_bindings != null && m_bindings.IsBound(playerType);
    }

    /// <summary>
    /// Any Steam language name not listed, for example "portuguese", falls back to English.
    /// </summary>
    public override SystemLanguage GetSystemLanguage()
    {
        string language = Steamworks.SteamApps.GetCurrentGameLanguage();

        if (language == "english")
        {
            return SystemLanguage.English;
        }
        else if (language == "french")
        {
            return SystemLanguage.French;
        }
        else if (language == "italian")
        {
            return SystemLanguage.Italian;
        }
        else if (language == "german")
        {
            return SystemLanguage.German;
        }
        else if (language == "spanish")
        {
            return SystemLanguage.Spanish;
        }
        else if (language == "russian")
        {
            return SystemLanguage.Russian;
        }
        else if (language == "schinese")
        {
            return SystemLanguage.ChineseSimplified;
        }
        else if (language == "korean")
        {
            return SystemLanguage.Korean;
        }
        else if (language == "japanese")
        {
            return SystemLanguage.Japanese;
        }
        else if (language == "polish")
        {
            return SystemLanguage.Polish;
        }

        return SystemLanguage.English;
    }

    public override bool HasDLC(EDlc dlc)
    {
        if (dlc != EDlc.Invalid)
        {
            // The enum value indexes DlcSetup.data, and the configured depot ID is passed as the
            // app ID whose installation is queried.
            uint dlcDepotId = DlcSetup.data[(int)dlc].steamDepotId;
            return Steamworks.SteamApps.BIsDlcInstalled(new Steamworks.AppId_t(dlcDepotId));
        }

        return false;
    }

    public override bool IsShowingSystemUI()
    {
        return base.IsShowingSystemUI();
    }

    public override void ShowFullGameStoreProduct()
    {
        if (mIsSteamOverlayActive)
        {
            return;
        }

        Steamworks.AppId_t appID = new AppId_t(480);

        Steamworks.SteamFriends.ActivateGameOverlayToStore(appID, Steamworks.EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
    }
}
