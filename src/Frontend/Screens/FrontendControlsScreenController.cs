/*
 * Shows and edits the first player's vibration, crouch-toggle and roll-toggle options, which the
 * profile stores as 0/1 integers. Showing the screen loads the toggles from the profile and
 * records the original values. Each toggle handler writes its new value straight to the profile.
 * Hiding compares the profile with the recorded values and starts a profile save only when
 * something differs and saving has been enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrontendControlsScreenController : UiMenuScreenController
{
    [SerializeField] Toggle m_vibrationToggle;
    [SerializeField] Toggle m_crouchToggle;
    [SerializeField] Toggle m_rollToggle;
    [SerializeField] RumbleData m_rumbleOptionRumbleData;

    private int m_originalVibration;
    private int m_originalCrouch;
    private int m_originalRoll;
    private int m_playerIndex;

    private bool m_profileSavingAllowed;

    public override void ShowScreen(bool isNavigationForward)
    {
        // Only player 0 is handled; the index must be set before the toggles and original values
        // are read.
        m_playerIndex = 0;
        SetVibrationToggle();
        SetCrouchToggle();
        SetRollToggle();

        var system = SystemManager.instance;
        if (system.profile != null)
        {
            m_originalVibration = system.profile.GetVibrationOn(m_playerIndex);
            m_originalCrouch = system.profile.GetCrouchToggle(m_playerIndex);
            m_originalRoll = system.profile.GetRollToggle(m_playerIndex);
        }

        base.ShowScreen(isNavigationForward);
    }

    public void OnVibrationChanged()
    {
        var system = SystemManager.instance;
        if (system.profile != null &&
            m_vibrationToggle != null)
        {            
            if (RumbleManager.instance != null)
            {
                RumbleManager.instance.SetRumbleEnabled(m_playerIndex, m_vibrationToggle.isOn);

                // Turning vibration on also plays m_rumbleOptionRumbleData on player 0.
                if (m_vibrationToggle.isOn)
                {
                    RumbleManager.instance.Rumble(0, m_rumbleOptionRumbleData);
                }
            }

            // The profile is updated even when no rumble manager exists.
            system.profile.SetVibrationOn(m_playerIndex, (m_vibrationToggle.isOn ? 1 : 0));
        }
    }

    public void OnCrouchToggleChanged()
    {
        var system = SystemManager.instance;
        if (system.profile != null &&
            m_crouchToggle != null)
        {
            system.profile.SetCrouchToggle(m_playerIndex, (m_crouchToggle.isOn ? 1 : 0));
        }
    }

    public void OnRollToggleChanged()
    {
        var system = SystemManager.instance;
        if (system.profile != null &&
            m_rollToggle != null)
        {
            system.profile.SetRollToggle(m_playerIndex, (m_rollToggle.isOn ? 1 : 0));
        }
    }

    public void OnKeyboardSettingsSelected()
    {
    }

    public void OnGamepadSettingsSelected()
    {
    }

    public void OnBackSelected()
    {
        m_menuController.PopScreen(this, true);
    }

    private void SetVibrationToggle()
    {
        var system = SystemManager.instance;
        if (system.profile != null &&
            m_vibrationToggle != null)
        {
            // Any nonzero stored value shows as on.
            m_vibrationToggle.isOn = (system.profile.GetVibrationOn(m_playerIndex) == 0 ? false : true);
        }
    }

    private void SetCrouchToggle()
    {
        var system = SystemManager.instance;
        if (system.profile != null &&
            m_crouchToggle != null)
        {
            m_crouchToggle.isOn = (system.profile.GetCrouchToggle(m_playerIndex) == 0 ? false : true);
        }
    }

    private void SetRollToggle()
    {
        var system = SystemManager.instance;
        if (system.profile != null &&
            m_rollToggle != null)
        {
            m_rollToggle.isOn = (system.profile.GetRollToggle(m_playerIndex) == 0 ? false : true);
        }
    }

    public override void HideScreen(bool isNavigationForward)
    {
        // The check runs before the flag is set, so the first HideScreen on an instance never
        // saves; each later one saves if a value has changed.
        SaveIfSettingsChanged();

        m_profileSavingAllowed = true;

        base.HideScreen(isNavigationForward);
    }

    private void SaveIfSettingsChanged()
    {
        if (m_profileSavingAllowed)
        {
            var system = SystemManager.instance;

            var profileExists = (system != null && system.profile != null);

            if (profileExists)
            {
                // Compares against the values captured in ShowScreen, so toggling a setting off
                // and back on counts as unchanged.
                var settingsHaveChanged = (m_originalVibration != system.profile.GetVibrationOn(m_playerIndex) || m_originalCrouch != system.profile.GetCrouchToggle(m_playerIndex) || (m_originalRoll != system.profile.GetRollToggle(m_playerIndex)));

                if (settingsHaveChanged)
                {
                    // The save runs as a coroutine on this screen's MonoBehaviour.
                    StartCoroutine(SavegameManager.instance.SaveProfile());
                }
            }
        }
    }
}
