/*
 * Lets the player adjust music, effects and speech volume and three audio toggles. Each change
 * goes straight into the shared profile and the audio engine. ShowScreen clears a guard flag,
 * copies the profile values into the sliders and toggles, snapshots those values, and then sets
 * the flag again. Slider callbacks fired by that setup therefore write nothing back. On hide, the
 * snapshot is compared with the profile, and a save coroutine starts only when at least one of the
 * six values differs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen controller for fine tuning sound settings.
/// </summary>
public class PauseSoundScreenController : UiMenuScreenController
{
    [SerializeField]
    private Slider m_musicVolumeSlider;

    [SerializeField]
    private Slider m_sfxVolumeSlider;

    [SerializeField]
    private Slider m_speechVolumeSlider;

    [SerializeField]
    private Toggle m_classicDialogueToggle;

    [SerializeField]
    private Toggle m_textScrollToggle;

    [SerializeField]
    private Toggle m_8BitSoundToggle;

    /// <summary>
    /// Snapshot taken in ShowScreen that SaveIfSettingsChanged compares against. If the profile is
    /// null at show time, these keep whatever values they held before.
    /// </summary>
    private int m_originalMusicVolume;
    private int m_originalSfxVolume;
    private int m_originalSpeechVolume;
    private bool m_originalDialogueType;
    private bool m_originalTextScrollSFX;
    private bool m_original8BitSound;
    /// <summary>
    /// Gates only the three slider handlers. While it is false, slider callbacks triggered by
    /// assigning normalizedValue neither play the selection sound nor write to the profile. The
    /// toggle handlers do not check it.
    /// </summary>
    private bool m_isSliderValueChangeValid;

    public override void ShowScreen(bool isNavigationForward)
    {
        // Must be cleared before the Set* calls below, because those calls can fire the slider
        // change callbacks.
        m_isSliderValueChangeValid = false;

        // Setup the current UI.
        SetMusicVolumeSlider();
        SetSfxVolumeSlider();
        SetSpeechVolumeSlider();
        SetClassicDialogueToggle();
        SetTextScrollTextSFX();
        Set8BitSound();

        // Save off current settings for comparison post hide.
        Profile profile = SystemManager.instance.profile;
        if (profile != null)
        {
            m_originalMusicVolume = profile.musicVolume;
            m_originalSfxVolume = profile.sfxVolume;
            m_originalSpeechVolume = profile.speechVolume;
            m_originalDialogueType = profile.ClassicDialogueEnabled;
            m_originalTextScrollSFX = profile.TextScrollSFX;
            m_original8BitSound = profile.Enable8BitSound;
        }

        // Re-enabled only after the UI and the snapshot are both in place, so later slider moves
        // are treated as player input.
        m_isSliderValueChangeValid = true;

        // Normal Show call.
        base.ShowScreen(isNavigationForward);
    }

    #region Audio Event Handlers

    public void OnMusicVolumeChanged()
    {
        // Can be called before we have visibility.
        if (m_isSliderValueChangeValid)
        {
            Profile profile = SystemManager.instance.profile;
            if (profile != null)
            {
                // Maps the slider's 0..1 normalized value onto 0..100. For example, 0.456 sends
                // 45.6 to the audio parameter unrounded.
                float volume = m_musicVolumeSlider.normalizedValue * 100.0f;
                AudioEngine.SetRTPCValue(AK.GAME_PARAMETERS.MUSIC_VOLUME, volume);

                // The cast truncates toward zero, so 45.6 is stored as 45. Because the sound and
                // the profile write happen only when this integer changes, dragging from 45.2 to
                // 45.9 updates the audio parameter but plays no sound and leaves the profile
                // untouched.
                int newVolume = (int)volume;
                if (profile.musicVolume != newVolume)
                {
                    AKSelectionChange.Post(gameObject);
                    profile.musicVolume = newVolume;
                }
            }
        }
    }

    public void OnSfxVolumeChanged()
    {
        // Can be called before we have visibility.
        if (m_isSliderValueChangeValid)
        {
            Profile profile = SystemManager.instance.profile;
            if (profile != null)
            {
                float volume = m_sfxVolumeSlider.normalizedValue * 100.0f;
                // Same 0..100 scaling, and the same truncation rule, as the music handler.
                AudioEngine.SetRTPCValue(AK.GAME_PARAMETERS.SFX_VOLUME, volume);

                int newVolume = (int)volume;
                if (profile.sfxVolume != newVolume)
                {
                    AKSelectionChange.Post(gameObject);
                    profile.sfxVolume = newVolume;
                }
            }
        }
    }

    public void OnSpeechVolumeChanged()
    {
        // Can be called before we have visibility.
        if (m_isSliderValueChangeValid)
        {
            Profile profile = SystemManager.instance.profile;
            if (profile != null)
            {
                float volume = m_speechVolumeSlider.normalizedValue * 100.0f;
                // Same 0..100 scaling, and the same truncation rule, as the music handler.
                AudioEngine.SetRTPCValue(AK.GAME_PARAMETERS.SPEECH_VOLUME, volume);

                int newVolume = (int)volume;
                if (profile.speechVolume != newVolume)
                {
                    AKSelectionChange.Post(gameObject);
                    profile.speechVolume = newVolume;
                }
            }
        }
    }

    /// <summary>
    /// Writes the toggle state to the profile and selects the matching dialogue state in the audio
    /// engine. The slider guard does not apply here, so setting isOn during ShowScreen can also
    /// reach this handler.
    /// </summary>
    public void OnDialogueTypeToggle()
    {
        Profile profile = SystemManager.instance.profile;
        if (profile != null)
        {
            if (m_classicDialogueToggle.isOn)
            {
                profile.ClassicDialogueEnabled = true;
                AudioEngine.SetState(AK.STATES.DX_TYPE.GROUP, AK.STATES.DX_TYPE.STATE.CLASSIC);
            }
            else
            {
                profile.ClassicDialogueEnabled = false;
                AudioEngine.SetState(AK.STATES.DX_TYPE.GROUP, AK.STATES.DX_TYPE.STATE.NEW);
            }
        }
    }

    public void OnTextScrollSFXToggle()
    {
        Profile profile = SystemManager.instance.profile;
        if (profile != null)
        {
            if (m_textScrollToggle.isOn)
            {
                profile.TextScrollSFX = true;
                AudioEngine.SetState(AK.STATES.DX_TEXT_SCROLL.GROUP, AK.STATES.DX_TEXT_SCROLL.STATE.ON);
            }
            else
            {
                profile.TextScrollSFX = false;
                AudioEngine.SetState(AK.STATES.DX_TEXT_SCROLL.GROUP, AK.STATES.DX_TEXT_SCROLL.STATE.OFF);
            }
        }
    }

    public void On8BitSoundToggle()
    {
        Profile profile = SystemManager.instance.profile;
        if (profile != null)
        {
            if (m_8BitSoundToggle.isOn)
            {
                profile.Enable8BitSound = true;
                AudioEngine.SetState(AK.STATES.MUS_8BIT.GROUP, AK.STATES.MUS_8BIT.STATE.ENABLED);
            }
            else
            {
                profile.Enable8BitSound = false;
                AudioEngine.SetState(AK.STATES.MUS_8BIT.GROUP, AK.STATES.MUS_8BIT.STATE.DISABLED);
            }
        }
    }
    #endregion

    private void SetMusicVolumeSlider()
    {
        Profile profile = SystemManager.instance.profile;
        if (profile != null)
        {
            // Inverse of the handler's scaling: a stored 45 becomes 0.45 on the slider.
            m_musicVolumeSlider.normalizedValue = (profile.musicVolume * 0.01f);
        }
    }

    private void SetSfxVolumeSlider()
    {
        Profile profile = SystemManager.instance.profile;
        if (profile != null)
        {
            m_sfxVolumeSlider.normalizedValue = (profile.sfxVolume * 0.01f);
        }
    }

    private void SetSpeechVolumeSlider()
    {
        Profile profile = SystemManager.instance.profile;
        if (profile != null)
        {
            m_speechVolumeSlider.normalizedValue = (profile.speechVolume * 0.01f);
        }
    }

    private void SetClassicDialogueToggle()
    {
        Profile profile = SystemManager.instance.profile;
        if (profile != null)
        {
            m_classicDialogueToggle.isOn = profile.ClassicDialogueEnabled;
        }
    }

    private void SetTextScrollTextSFX()
    {
        Profile profile = SystemManager.instance.profile;
        if (profile != null)
        {
            m_textScrollToggle.isOn = profile.TextScrollSFX;
        }
    }

    private void Set8BitSound()
    {
        Profile profile = SystemManager.instance.profile;
        if (profile != null)
        {
            m_8BitSoundToggle.isOn = profile.Enable8BitSound;
        }
    }

    public override void HideScreen(bool isNavigationForward)
    {
        // Runs before the base hide, while the snapshot from the last ShowScreen still describes
        // the settings at open time.
        SaveIfSettingsChanged();

        base.HideScreen(isNavigationForward);
    }

    private void SaveIfSettingsChanged()
    {
        // Unlike the other profile lookups in this class, this one also tolerates a missing
        // SystemManager instance.
        Profile profile = SystemManager.instance == null ? null : SystemManager.instance.profile;
        if (profile != null)
        {
            // Settings are different save.
            if (m_originalMusicVolume != profile.musicVolume ||
                m_originalSfxVolume != profile.sfxVolume ||
                m_originalSpeechVolume != profile.speechVolume ||
                m_originalDialogueType != profile.ClassicDialogueEnabled ||
                m_originalTextScrollSFX != profile.TextScrollSFX ||
                m_original8BitSound != profile.Enable8BitSound)
            {
                // Starts the coroutine on the CoroutineHelper singleton rather than on this
                // component. Under Unity's coroutine rules, the save then continues even if this
                // screen's object is deactivated.
                MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(MonoBehaviourSingleton<SavegameManager>.instance.SaveProfile());
            }
        }
    }
}
