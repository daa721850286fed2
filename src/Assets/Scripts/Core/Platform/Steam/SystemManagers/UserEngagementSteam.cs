/*
 * Handles player engagement on Steam through Rewired. At start every joystick is attached to the
 * system player, which also gets keyboard and mouse; WaitForButtonPress watches it for the
 * engagement button and then gives all its joysticks plus the keyboard to the engaging player,
 * recording them in the bindings shared with SteamSystemManager. Connect events use those recorded
 * bindings to return joysticks to their players. DiscoverMainUser loads the profile, reloads text
 * if the profile language differs from Steam's, waits for the main player to engage when unbound,
 * makes sure stats are downloaded, and reports the outcome through the engagement events.
 */
using System.Collections;
using UnityEngine;
using Rewired;
using System.Collections.Generic;


public class UserEngagementSteam : UserEngagement
{
    GenericPlayerBindings m_bindings;

    /// <summary>
    /// Set by StopUserDiscovery; ends the button wait and makes discovery report failure.
    /// </summary>
    bool m_cancelled;
    /// <summary>
    /// True for the whole run of DiscoverMainUser, including its waits, and returned by IsBusy.
    /// </summary>
    bool m_isDiscovering;

    public UserEngagementSteam(GenericPlayerBindings bindings)
    {
        m_bindings = bindings;

        ReInput.ControllerConnectedEvent += OnControllerConnected;
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;

        //Enable Keyboard/Mouse always
        SetKeyboardMapsEnabled(ReInput.players.GetSystemPlayer(), true);

        //Disable keyboard for all players
        for (int i = 0; i < ReInput.players.playerCount; ++i)
        {
            // Rewired's Players list leaves out the system player, so keyboard and mouse stay
            // enabled only on the system player.
            SetKeyboardMapsEnabled(ReInput.players.Players[i], false);
        }

        // prepare inputs
        Player systemPlayer = ReInput.players.GetSystemPlayer();

        if (systemPlayer != null)
        {
            for (int i = 0; i < ReInput.controllers.joystickCount; ++i)
            {
                Joystick joystick = ReInput.controllers.Joysticks[i];
                if (joystick == null)
                {
                    continue;
                }
                // Passing true takes the joystick away from other players, so at start the system
                // player holds every connected joystick.
                systemPlayer.controllers.AddController(joystick, true);
            }
        }
    }

    void OnControllerConnected(ControllerStatusChangedEventArgs args)
    {
        if (args.controllerType == ControllerType.Joystick)
        {
            Joystick joystick = ReInput.controllers.GetJoystick(args.controllerId);
            if (joystick != null)
            {
                SystemManager systemManager = SystemManager.instance;
                // A non-empty list means this controller ID was bound before, as on a reconnect,
                // so it goes back to each of those players.
                List<PlayerType> players = m_bindings.GetBoundPlayers(args.controllerId);
                if (players.Count > 0)
                {
                    // rebind
                    for (int i = 0; i < players.Count; ++i)
                    {
                        Player player = systemManager.GetInput(players[i]);
                        if (player != null && !player.controllers.ContainsController(joystick))
                        {
                            player.controllers.AddController(joystick, false);
                        }
                    }
                }
                else if (m_bindings.GetKeyboardBinding() == PlayerType.MainPlayer)
                {
                    // bind the new controller to main player if the keyboard is bound to it
                    Player player = SystemManager.instance.GetInput(PlayerType.MainPlayer);
                    // A joystick with no binding goes to the main player only when the keyboard is
                    // bound there; otherwise it stays on the system player for an engagement
                    // press.
                    player.controllers.AddController(joystick, false);
                    m_bindings.BindJoystick(PlayerType.MainPlayer, joystick.id);
                }

                Player systemPlayer = ReInput.players.GetSystemPlayer();
                if (systemPlayer != null)
                {
                    // Added without removing it from other players, so a bound joystick is shared
                    // with the system player, which keeps watching for presses.
                    systemPlayer.controllers.AddController(joystick, false);
                }
                EventDispatcher<DesktopControllersUpdatedEvent>.Dispatch();
            }
        }
    }

    void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        if (args.controllerType == ControllerType.Joystick)
        {
            Joystick joystick = ReInput.controllers.GetJoystick(args.controllerId);
            if (joystick != null)
            {
                // disassociate the controller from all players, but don't clear binding info
                ReInput.controllers.RemoveJoystickFromAllPlayers(args.controllerId, true);
                EventDispatcher<DesktopControllersUpdatedEvent>.Dispatch();
            }
        }
    }

    ~UserEngagementSteam()
    {
        ReInput.ControllerConnectedEvent -= OnControllerConnected;
        ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
    }

    public override bool StopUserDiscovery()
    {
        m_cancelled = true;
        return true;
    }

    public override bool IsBusy()
    {
        return m_isDiscovering;
    }

    /// <summary>
    /// Yields before each check, so a press is read one frame after the wait starts at the
    /// earliest; nothing is bound if the wait is cancelled or there is no system player.
    /// </summary>
    IEnumerator WaitForButtonPress(PlayerType playerType)
    {
        // show instructions
        TriggerWaitInteractionEvent(EngagementResult.Success);


        Player systemPlayer = ReInput.players.GetSystemPlayer();
        if (systemPlayer != null)
        {
            bool done = false;
            while (!done && !m_cancelled)
            {
                yield return null;

                // check for the engagement button press
                var pressed = systemPlayer.GetButtonDown(52);
                if (pressed)
                {
                    // bind player
                    Player player = SystemManager.instance.GetInput(playerType);
                    if (player != null)
                    {
                        // Every joystick the system player holds is bound, not only the one that
                        // was pressed.
                        for (int i = 0; i < systemPlayer.controllers.joystickCount; ++i)
                        {
                            Joystick joystick = systemPlayer.controllers.Joysticks[i];
                            player.controllers.AddController(joystick, false);
                            m_bindings.BindJoystick(playerType, joystick.id);
                        }

                        m_bindings.BindKeyboard(playerType);
                        SetKeyboardMapsEnabled(player, true);
                    }
                    // Set even when the player lookup returned null, in which case nothing is
                    // bound.
                    done = true;
                }
            }
        }
    }

    void SetKeyboardMapsEnabled(Player player, bool enabled)
    {
        if (player != null)
        {
            //Enable/disable Mouse support
            player.controllers.hasMouse = enabled;

            //Enable/disable Keyboard mapping
            IList<ControllerMap> keyboardMaps = new List<ControllerMap>(player.controllers.maps.GetAllMaps(ControllerType.Keyboard));
            // Iterates a copy of the map list and skips null entries.
            for (int i = 0; i < keyboardMaps.Count; ++i)
            {
                if (keyboardMaps[i] != null)
                {
                    keyboardMaps[i].enabled = enabled;
                }
            }
        }
    }

    public override IEnumerator DiscoverMainUser()
    {
        m_isDiscovering = true;
        m_cancelled = false;

        SteamSystemManager systemManager = SystemManager.instance as SteamSystemManager;
        SavegameManager savegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
        if (savegameManager != null)
        {
            TriggerWaitBusyEvent(EngagementResult.Success);

            SystemLanguage oldLanguage = systemManager.GetSystemLanguage();

            // loading profile
            yield return savegameManager.LoadProfile();


            // check if loaded profile has a different language and reload text
            SystemLanguage profileLanguage = systemManager.GetProfileLanguage();
            // oldLanguage was read from Steam before the profile loaded, so a profile saved with
            // another language triggers ReloadText.
            if (profileLanguage != oldLanguage)
            {
                systemManager.ReloadText();
            }
        }

        // wait for button press if there is no player bound already
        if (m_bindings != null && !m_bindings.IsBound(PlayerType.MainPlayer))
        {
            // After the wait only cancellation is checked; an ended wait with no bound player
            // still continues.
            yield return WaitForButtonPress(PlayerType.MainPlayer);
            if (m_cancelled)
            {
                m_isDiscovering = false;
                TriggerEngagementCompleteEvent(EngagementResult.Failed);
                yield break;
            }
        }


        // check if Steam implementation is loaded so we are sure Steam is present
        if (!((SteamStatsImpl)SystemManager.Stats).StatsInitialised)
        {
            // Requires SystemManager.Stats to be the SteamStatsImpl installed by InitSystem; the
            // download returns at once when Steam reports no logon.
            TriggerWaitBusyEvent(EngagementResult.Success);
            yield return SystemManager.Stats.DownloadStatsAndAchievements();
        }



        m_isDiscovering = false;
        TriggerEngagementCompleteEvent(EngagementResult.Success);
    }

    /// <summary>
    /// Steam needs no login step, so callers get a null enumerator.
    /// </summary>
    public override IEnumerator LoginMainUser()
    {
        return null;
    }
}
