/*
 * Singleton that loads localized strings and fonts and turns input actions into button icons or
 * TextMeshPro sprite tags. Awake starts a coroutine that waits for SystemManager to finish
 * initialising, then loads the string table for the profile language and builds the emoji lookup.
 * LoadTables also switches the global TextMeshPro fallback fonts when the language changes.
 * GetButtonSprite and GetButtonSpriteCommand pick the controller that was used last, find the
 * element bound to an action, and map that element's name to a sprite through ButtonMapper.
 * ProcessString expands style braces and bracketed sprite names in a string using these lookups.
 */
using UnityEngine;
using Rewired;
using TMPro;
using System.Collections;
using Rewired.Data.Mapping;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Serialization;

public class TextManager : MonoBehaviourSingleton<TextManager>
{
    /// <summary>
    /// Maps each SystemLanguage to a locale code; GetLocale uses the first matching entry.
    /// </summary>
    public LanguageSetup languageSetup;
    /// <summary>
    /// Searched by locale code in LoadTables.
    /// </summary>
    public TextLocaleTable locStringsForPlatform;
    public TMP_SpriteAsset emojiIcons;
    public TMP_FontAsset chineseFont;
    public TMP_FontAsset japaneseFont;
    public TMP_FontAsset koreanFont;
    public TMP_FontAsset polishFont;
    /// <summary>
    /// Set only for Polish and cleared whenever the language changes; other languages use
    /// TextMeshPro fallback fonts.
    /// </summary>
    private TMP_FontAsset _overrideFont;
    public TMP_FontAsset overrideFont => _overrideFont;

    [FormerlySerializedAs("buttonMapperGeneric")]
    public ButtonMapper buttonMapper;

    /// <summary>
    /// Stays null until the first LoadTables call, and keeps its previous contents if no table
    /// matches the locale.
    /// </summary>
    private string[] stringData;    

    private SystemLanguage currentStringLanguage = SystemLanguage.English;
    /// <summary>
    /// Starts as English, so fallback fonts are only changed once the profile language differs from
    /// it.
    /// </summary>
    private SystemLanguage currentFontLanguage = SystemLanguage.English;

    /// <summary>
    /// Reads through instance, so a TextManager must exist.
    /// </summary>
    public static SystemLanguage activeLanguage => instance.currentStringLanguage;

    private InputManager _inputManager;

    /// <summary>
    /// Looked up lazily and cached once found; while none exists, each access searches the scene
    /// again.
    /// </summary>
    private InputManager inputManager
    {
        get
        {
            if (_inputManager == null)
            {
                _inputManager = FindObjectOfType<InputManager>();
            }
            return _inputManager;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Initialisation waits for SystemManager, so strings and emoji are not ready when Awake
        // returns.
        StartCoroutine(DelayedInitialisation());
    }

    IEnumerator DelayedInitialisation()
    {
        // Polls once per frame until SystemManager reports that it has initialised.
        while (!SystemManager.initialised)
        {
            yield return null;
        }

        InitText();
    }

    /// <summary>
    /// Maps a lower-cased sprite name to a complete TextMeshPro sprite tag.
    /// </summary>
    private Dictionary<string, string> emojiLookup = new Dictionary<string, string>();

    void InitText()
    {
        LoadTables();
        BuildSpriteLookup();
    }


    /// <summary>
    /// Reloads strings and fonts, for example after a language change; the emoji lookup is left as
    /// it is.
    /// </summary>
    public void ReloadText()
    {
        LoadTables();
    }

    public string[] GetStrings()
    {
        // Returns the table's own array, not a copy.
        return stringData;
    }

    private SystemLanguage GetLanguage()
    {
        SystemManager systemManager = SystemManager.instance;
        // Falls back to English when no SystemManager exists.
        SystemLanguage systemLanguage = systemManager != null ? systemManager.GetProfileLanguage() : SystemLanguage.English;
        return systemLanguage;
    }

    private string GetLocale(SystemLanguage language)
    {
        for (int i = 0; i < languageSetup.data.Length; ++i)
        {
            if (languageSetup.data[i].language == language)
            {
                return languageSetup.data[i].locale;
            }
        }
        // Used when languageSetup has no entry for the language.
        return "en_gb";
    }

    /// <summary>
    /// Picks the string table for the profile language, then swaps fonts if the language differs
    /// from the one fonts were last set for. Fallback fonts are cleared and at most one is added.
    /// For example, switching from Japanese to Polish clears the fallback list and sets
    /// overrideFont to polishFont.
    /// </summary>
    public void LoadTables()
    {
        currentStringLanguage = GetLanguage();
        string locale = GetLocale(currentStringLanguage);

        for (int i = 0; i < locStringsForPlatform.localeData.Length; ++i)
        {
            TextLocaleData entry = locStringsForPlatform.localeData[i];
            if (entry.Locale == locale)
            {
                stringData = entry.StringData.data;
                break;
            }
        }

        if (currentFontLanguage != currentStringLanguage)
        {
            TMP_FontAsset font = null;
            _overrideFont = null;

            currentFontLanguage = currentStringLanguage;

            switch (currentStringLanguage)
            {
                case SystemLanguage.ChineseSimplified: font = chineseFont; break;
                case SystemLanguage.Japanese: font = japaneseFont; break;
                case SystemLanguage.Korean:  font = koreanFont; break;
                case SystemLanguage.Polish: _overrideFont = polishFont; break;
                default: font = null; break;
            }

            // TMP_Settings is global, so this changes fallback fonts for all TextMeshPro text.
            TMP_Settings.fallbackFontAssets.Clear();

            if (font != null)
            {
                TMP_Settings.fallbackFontAssets.Add(font);
            }
        }
    }

    /// <summary>
    /// Keys use lower-cased sprite names, so lookups ignore case; if two names differ only in case,
    /// the later sprite wins. The index in each tag is the sprite's position in spriteInfoList.
    /// </summary>
    void BuildSpriteLookup()
    {
        if (emojiIcons != null)
        {
            for (int i = 0; i < emojiIcons.spriteInfoList.Count; ++i)
            {
                TMP_Sprite spriteInfo = emojiIcons.spriteInfoList[i];
                emojiLookup[spriteInfo.name.ToLowerInvariant()] = string.Format("<color=#ffffff><sprite=\"{0}\" index=\"{1}\" tint=1></color>", emojiIcons.name, i);
            }
        }
    }

    /// <summary>
    /// Returns the sprite for the control bound to an action, or null. The controller is chosen in
    /// this order: the player's last active controller, the player's first joystick, then the same
    /// two from the AnyInput player, then global joystick 0. The keyboard is chosen only when no
    /// joystick is connected at all. If that path finds nothing, a joystick map read from
    /// InputManager data for the active layout is tried.
    /// </summary>
    public Sprite GetButtonSprite(PlayerType playerType, int actionIdentifier)
    {
        SystemManager systemManager = SystemManager.instance;

        if (systemManager == null)
        {
            return null;
        }

        int activeLayout = systemManager.GetActiveLayout();
        Player player = systemManager.GetInput(playerType);
        Controller lastController = player.controllers.GetLastActiveController();
        if (lastController == null && player.controllers.joystickCount > 0)
        {
            lastController = player.controllers.Joysticks[0];
        }

        if (lastController == null)
        {
            player = systemManager.GetInput(PlayerType.AnyInput);
            lastController = player.controllers.GetLastActiveController();
            if (lastController == null && player.controllers.joystickCount > 0)
            {
                lastController = player.controllers.Joysticks[0];
            }

            if (lastController == null && ReInput.controllers.joystickCount > 0)
            {
                lastController = ReInput.controllers.GetController<Joystick>(0);
            }

            if (lastController == null && ReInput.controllers.joystickCount == 0)
            {
                lastController = ReInput.controllers.GetController<Keyboard>(0);
            }

        }

        if (lastController != null)
        {
            // The element map is looked up on the player that finally supplied the controller.
            ActionElementMap elementMap = player.controllers.maps.GetFirstElementMapWithAction(lastController, actionIdentifier, true);
            if (elementMap != null)
            {
                if (lastController.type == ControllerType.Keyboard)
                {
                    for (int i = 0; i < buttonMapper.controller.Length; ++i)
                    {
                        if (buttonMapper.controller[i].type == ButtonMapper.Controller.Type.Keyboard)
                        {
                            // For action ids 0 and 6, the keyboard icon is the sprite named
                            // Key_CursorBlock, whatever key is bound.
                            if (actionIdentifier == 0 || actionIdentifier == 6)
                            {
                                for (int m = 0; m < buttonMapper.controller[i].spriteAsset.spriteInfoList.Count; ++m)
                                {
                                    if (buttonMapper.controller[i].spriteAsset.spriteInfoList[m].name == "Key_CursorBlock")
                                    {
                                        return buttonMapper.controller[i].spriteAsset.spriteInfoList[m].sprite;
                                    }
                                }
                            }
                            else
                            {
                                for (int j = 0; j < buttonMapper.controller[i].mappings.Length; ++j)
                                {
                                    // The mapping's element name is matched against the bound
                                    // KeyCode's name, ignoring case.
                                    if (buttonMapper.controller[i].mappings[j].elementName.ToLower() == elementMap.keyCode.ToString().ToLowerInvariant())
                                    {
                                        return buttonMapper.controller[i].spriteAsset.spriteInfoList[buttonMapper.controller[i].mappings[j].spriteIndex].sprite;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The gamepad template turns the device-specific element into template
                    // elements, whose descriptive names are matched exactly against
                    // Controller-type mappings.
                    IGamepadTemplate gamepadTemplate = lastController.GetTemplate<IGamepadTemplate>();
                    if (gamepadTemplate != null)
                    {
                        List<ControllerTemplateElementTarget> targets = new List<ControllerTemplateElementTarget>();
                        gamepadTemplate.GetElementTargets(elementMap, targets);
                        for (int i = 0; i < targets.Count; ++i)
                        {
                            ControllerTemplateElementTarget target = targets[i];
                            string name = target.descriptiveName;
                            for (int j = 0; j < buttonMapper.controller.Length; ++j)
                            {
                                if (buttonMapper.controller[j].type == ButtonMapper.Controller.Type.Controller)
                                {
                                    for (int k = 0; k < buttonMapper.controller[j].mappings.Length; ++k)
                                    {
                                        if (buttonMapper.controller[j].mappings[k].elementName == name)
                                        {
                                            return buttonMapper.controller[j].spriteAsset.spriteInfoList[buttonMapper.controller[j].mappings[k].spriteIndex].sprite;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Also reached when no controller was found or nothing matched above. The fixed GUID
        // selects which joystick's maps and element names are read from InputManager data.
        string productGuid = "83b427e4-086f-47f3-bb06-be266abd1ca5";
        if (inputManager != null)
        {
            System.Guid guid = new System.Guid(productGuid);
            List<ControllerMap_Editor> maps = inputManager.userData.GetJoystickMaps(guid);
            IHardwareControllerMap map = inputManager.dataFiles.GetHardwareJoystickOrTemplateMap(guid);
            string[] names;
            int[] ids;

            map.GetMappableElementIdentifierInfo(out names, out ids);

            // Turns the element-id list into an id-to-name map; if an id appears twice, the later
            // name wins.
            Dictionary<int, string> reverseLookup = new Dictionary<int, string>();

            for (int i = 0; i < names.Length; ++i)
            {
                reverseLookup[ids[i]] = names[i];
            }

            for (int i = 0; i < maps.Count; ++i)
            {
                // Only maps for the layout SystemManager reports as active are considered.
                if (maps[i].layoutId == activeLayout)
                {
                    for (int j = 0; j < maps[i].actionElementMaps.Count; ++j)
                    {
                        ActionElementMap m = maps[i].actionElementMaps[j];

                        if (m.actionId == actionIdentifier)
                        {
                            string name = reverseLookup[m.elementIdentifierId];
                            // This path checks mappings of every mapper controller, keyboard or
                            // controller type.
                            for (int k = 0; k < buttonMapper.controller.Length; ++k)
                            {
                                for (int l = 0; l < buttonMapper.controller[k].mappings.Length; ++l)
                                {
                                    if (buttonMapper.controller[k].mappings[l].elementName == name)
                                    {
                                        return buttonMapper.controller[k].spriteAsset.spriteInfoList[buttonMapper.controller[k].mappings[l].spriteIndex].sprite;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same resolution as GetButtonSprite, but returns a white, tinted TextMeshPro sprite tag
    /// instead of a Sprite. Unlike that method, it falls back to Rewired's system player rather
    /// than the AnyInput player. The last path refers to the sprite by name instead of by index.
    /// </summary>
    public string GetButtonSpriteCommand(PlayerType playerType, int actionIdentifier)
    {
        SystemManager systemManager = SystemManager.instance;

        if (systemManager == null)
        {
            return null;
        }

        int activeLayout = systemManager.GetActiveLayout();
        Player player = systemManager.GetInput(playerType);
        Controller lastController = player.controllers.GetLastActiveController();
        if (lastController == null && player.controllers.joystickCount > 0)
        {
            lastController = player.controllers.Joysticks[0];
        }

        if (lastController == null)
        {
            player = ReInput.players.GetSystemPlayer();
            lastController = player.controllers.GetLastActiveController();
            if (lastController == null && player.controllers.joystickCount > 0)
            {
                lastController = player.controllers.Joysticks[0];
            }

            if (lastController == null && ReInput.controllers.joystickCount > 0)
            {
                lastController = ReInput.controllers.GetController<Joystick>(0);
            }

            if (lastController == null && ReInput.controllers.joystickCount == 0)
            {
                lastController = ReInput.controllers.GetController<Keyboard>(0);
            }
        }

        if (lastController != null)
        {
            ActionElementMap elementMap = player.controllers.maps.GetFirstElementMapWithAction(lastController, actionIdentifier, true);
            if (elementMap != null)
            {
                if (lastController.type == ControllerType.Keyboard)
                {
                    for (int i = 0; i < buttonMapper.controller.Length; ++i)
                    {
                        if (buttonMapper.controller[i].type == ButtonMapper.Controller.Type.Keyboard)
                        {
                            if (actionIdentifier == 0 || actionIdentifier == 6)
                            {
                                for (int m = 0; m < buttonMapper.controller[i].spriteAsset.spriteInfoList.Count; ++m)
                                {
                                    if (buttonMapper.controller[i].spriteAsset.spriteInfoList[m].name == "Key_CursorBlock")
                                    {
                                        // The index is the sprite's position in the mapper's
                                        // sprite asset.
                                        return string.Format("<color=#ffffff><sprite=\"{0}\" index=\"{1}\" tint=1></color>", buttonMapper.controller[i].spriteAsset.name, m);
                                    }
                                }
                            }
                            else
                            {
                                for (int j = 0; j < buttonMapper.controller[i].mappings.Length; ++j)
                                {
                                    if (buttonMapper.controller[i].mappings[j].elementName.ToLowerInvariant() == elementMap.keyCode.ToString().ToLowerInvariant())
                                    {
                                        return string.Format("<color=#ffffff><sprite=\"{0}\" index=\"{1}\" tint=1></color>", buttonMapper.controller[i].spriteAsset.name, buttonMapper.controller[i].mappings[j].spriteIndex);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    IGamepadTemplate gamepadTemplate = lastController.GetTemplate<IGamepadTemplate>();
                    if (gamepadTemplate != null)
                    {
                        List<ControllerTemplateElementTarget> targets = new List<ControllerTemplateElementTarget>();
                        gamepadTemplate.GetElementTargets(elementMap, targets);
                        for (int i = 0; i < targets.Count; ++i)
                        {
                            ControllerTemplateElementTarget target = targets[i];
                            string name = target.descriptiveName;
                            for (int j = 0; j < buttonMapper.controller.Length; ++j)
                            {
                                if (buttonMapper.controller[j].type == ButtonMapper.Controller.Type.Controller)
                                {
                                    for (int k = 0; k < buttonMapper.controller[j].mappings.Length; ++k)
                                    {
                                        if (buttonMapper.controller[j].mappings[k].elementName == name)
                                        {
                                            return string.Format("<color=#ffffff><sprite=\"{0}\" index=\"{1}\" tint=1></color>", buttonMapper.controller[j].spriteAsset.name, buttonMapper.controller[j].mappings[k].spriteIndex);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        string productGuid = "83b427e4-086f-47f3-bb06-be266abd1ca5";
        if (inputManager != null)
        {
            System.Guid guid = new System.Guid(productGuid);
            List<ControllerMap_Editor> maps = inputManager.userData.GetJoystickMaps(guid);
            IHardwareControllerMap map = inputManager.dataFiles.GetHardwareJoystickOrTemplateMap(guid);
            string[] names;
            int[] ids;

            map.GetMappableElementIdentifierInfo(out names, out ids);

            Dictionary<int, string> reverseLookup = new Dictionary<int, string>();

            for (int i = 0; i < names.Length; ++i)
            {
                reverseLookup[ids[i]] = names[i];
            }

            for (int i = 0; i < maps.Count; ++i)
            {
                if (maps[i].layoutId == activeLayout)
                {
                    for (int j = 0; j < maps[i].actionElementMaps.Count; ++j)
                    {
                        ActionElementMap m = maps[i].actionElementMaps[j];

                        if (m.actionId == actionIdentifier)
                        {
                            string name = reverseLookup[m.elementIdentifierId];
                            for (int k = 0; k < buttonMapper.controller.Length; ++k)
                            {
                                for (int l = 0; l < buttonMapper.controller[k].mappings.Length; ++l)
                                {
                                    if (buttonMapper.controller[k].mappings[l].elementName == name)
                                    {
                                        // This path refers to the sprite by name rather than by
                                        // index.
                                        return string.Format("<color=#ffffff><sprite=\"{0}\" name=\"{1}\" tint=1></color>", buttonMapper.controller[k].spriteAsset.name, buttonMapper.controller[k].mappings[l].spriteName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        return null;
    }

    public string GetButtonSpriteCommand(PlayerType playerType, string actionName)
    {
        // A missing mapping or an unknown name gives -1.
        int actionId = ReInput.mapping?.GetActionId(actionName) ?? -1;
        if (actionId >= 0)
        {
            return GetButtonSpriteCommand(playerType, actionId);
        }
        else
        {
            // This text is not empty, so ProcessString inserts it as it is instead of its own
            // unknown-sprite text.
            return string.Format("[Unknown action:{0}]", actionName);
        }
    }

    public string GetEmoji(string spriteName)
    {
        // Returns null when no sprite has that name, ignoring case.
        emojiLookup.TryGetValue(spriteName.ToLowerInvariant(), out string result);
        return result;
    }

    /// <summary>
    /// Scans the string once. A '{' followed by a digit stays literal, together with its matching
    /// '}', so format placeholders like {0} survive. Any other '{' starts a TextMeshPro style named
    /// up to the next ':', and the following '}' closes it. [Name] becomes an emoji tag or, if none
    /// matches, a button sprite tag for the action of that name. A '{' must not be the last
    /// character.
    /// </summary>
    public string ProcessString(string s, PlayerType playerType)
    {
        StringBuilder sb = new StringBuilder();
        bool insertStyle = false;
        for (int i = 0; i < s.Length;)
        {
            char a = s[i];
            switch (a)
            {
                case '{':
                    ++i;
                    // Example: in "{0}" the digit keeps '{', and insertStyle makes the next '}'
                    // literal too.
                    if (char.IsNumber(s[i]))
                    {
                        insertStyle = true;
                        sb.Append(a);
                    }
                    else
                    {
                        int prev = i;
                        // Reads the style name up to ':' and then skips the colon. Example:
                        // "{Title:Hi}" becomes <style="Title">Hi</style>.
                        for (; i < s.Length && s[i] != ':'; ++i) ;
                        string styleName = s.Substring(prev, i - prev);
                        sb.AppendFormat("<style=\"{0}\">", styleName);
                        ++i;
                    }
                    break;

                case '}':
                    ++i;
                    if (insertStyle)
                    {
                        insertStyle = false;
                        sb.Append(a);
                    }
                    else
                    {
                        // A '}' that was not marked as a placeholder closes a style.
                        sb.Append("</style>");
                    }
                    break;

                case '[':
                    ++i;
                    {
                        int prev = i;
                        for (; i < s.Length && s[i] != ']'; ++i) ;
                        string replaceName = s.Substring(prev, i - prev);
                        string replaceValue;
                        // Emoji names are checked before action names, so a sprite and an action
                        // with the same name resolve to the emoji.
                        if (emojiLookup.TryGetValue(replaceName.ToLowerInvariant(), out replaceValue))
                        {
                            sb.Append(replaceValue);
                        }
                        else
                        {
                            replaceValue = GetButtonSpriteCommand(playerType, replaceName);
                            if (string.IsNullOrEmpty(replaceValue))
                            {
                                sb.AppendFormat("[Unknown sprite:{0}]", replaceName);
                            }
                            else
                            {
                                sb.Append(replaceValue);
                            }
                        }
                        // Skips the closing ']'; without one, the name runs to the end of the
                        // string.
                        ++i;
                    }
                    break;

                default:
                    sb.Append(a);
                    ++i;
                    break;
            }
        }
        return sb.ToString();
    }
}
