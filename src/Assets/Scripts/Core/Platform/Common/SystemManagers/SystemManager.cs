using UnityEngine;
using Rewired;

public class SystemManager : MonoBehaviourSingleton<SystemManager>
{
    public AchievementSetup AchievementSetup;
    public PublicStatSetup PublicStatSetup;
    public RichPresenceSetup RichPresenceSetup;

    public Profile profile;

    public static StatsImpl Stats;
    public static StorageImpl Storage;
    public static UserEngagement userEngagement;
    public static bool initialised;

    int[] m_presetCategories = new int[(int)PlayerType.Max] { RewiredConsts.Category.Default, RewiredConsts.Category.Default };

    public virtual string DemoApplicationId { get { return null; } }

    protected override void Awake()
    {
        base.Awake();
        if (instance != this)
            return;

        InitSystem();
        initialised = true;
    }

    void Update()
    {
        if (initialised)
            UpdateSystem();
    }

    protected override void OnDestroy()
    {
        bool wasInstance = instance == this;
        base.OnDestroy();
        if (!wasInstance)
            return;

        if (initialised)
            ShutdownSystem();

        initialised = false;
        Stats = null;
        Storage = null;
        userEngagement = null;
    }

    public virtual void InitSystem()
    {
    }

    public virtual void ShutdownSystem()
    {
        if (Stats != null)
            Stats.Shutdown();
    }

    public virtual void UpdateSystem()
    {
        if (Stats != null)
            Stats.Update();

        if (Storage != null)
            Storage.Update();
    }

    public void NewProfile()
    {
        profile = new Profile();
    }

    public void RequireAchievementCount(int count)
    {
        if (profile == null || profile.achievements.Length >= count)
            return;

        ProfileBase.Achievement[] achievements = new ProfileBase.Achievement[count];
        for (int i = 0; i < count; ++i)
        {
            achievements[i] = i < profile.achievements.Length ? profile.achievements[i] : new ProfileBase.Achievement();
        }
        profile.achievements = achievements;
    }

    public void RequireGlobalStatCount(int count)
    {
        if (profile == null || profile.globalStats.Length >= count)
            return;

        int[] globalStats = new int[count];
        profile.globalStats.CopyTo(globalStats, 0);
        profile.globalStats = globalStats;
    }

    public Player GetInput(PlayerType playerType)
    {
        switch (playerType)
        {
            case PlayerType.MainPlayer:
                return ReInput.players.GetPlayer(0);
            case PlayerType.AnyInput:
                return ReInput.players.GetSystemPlayer();
        }

        return null;
    }

    public void EnableAllInputMaps(bool enable)
    {
        for (int i = 0; i < (int)PlayerType.Max; ++i)
        {
            Player player = GetInput((PlayerType)i);
            if (player != null)
            {
                player.controllers.maps.SetAllMapsEnabled(enable);
            }
        }
    }

    public void EnableInGameInputMaps(bool enable, bool includeMenu = false)
    {
        for (int i = 0; i < (int)PlayerType.Max; ++i)
        {
            Player player = GetInput((PlayerType)i);
            if (player != null)
            {
                player.controllers.maps.SetMapsEnabled(enable, m_presetCategories[i]);
                player.controllers.maps.SetMapsEnabled(enable, RewiredConsts.Category._3D);
                player.controllers.maps.SetMapsEnabled(enable, RewiredConsts.Category._2D);
                if (includeMenu)
                {
                    player.controllers.maps.SetMapsEnabled(enable, RewiredConsts.Category.Menu);
                }
            }
        }
    }

    public virtual int GetActiveLayout()
    {
        return RewiredConsts.Layout.Joystick.Default;
    }

    public void SetControllerPreset(int category, int layout, PlayerType playerType)
    {
        Player player = GetInput(playerType);
        if (player == null)
            return;

        int previous = m_presetCategories[(int)playerType];
        if (previous != category)
        {
            player.controllers.maps.SetMapsEnabled(false, previous);
        }
        player.controllers.maps.SetMapsEnabled(true, category, layout);
        m_presetCategories[(int)playerType] = category;
    }

    public virtual bool HasPlayer(PlayerType playerType)
    {
        return GetInput(playerType) != null;
    }

    public virtual bool RemovePlayer(PlayerType playerType)
    {
        if (playerType == PlayerType.AnyInput || GetInput(playerType) == null)
            return false;

        RemovePlayerInternal(playerType);
        return true;
    }

    public void RemoveAllPlayers()
    {
        for (int i = 0; i < (int)PlayerType.Max; ++i)
        {
            if ((PlayerType)i != PlayerType.AnyInput)
            {
                RemovePlayerInternal((PlayerType)i);
            }
        }
    }

    protected virtual void RemovePlayerInternal(PlayerType playerType)
    {
        Player player = GetInput(playerType);
        if (player != null)
        {
            player.controllers.ClearAllControllers();
        }
    }

    public virtual SystemLanguage GetSystemLanguage()
    {
        return Application.systemLanguage;
    }

    public SystemLanguage GetProfileLanguage()
    {
        if (profile != null && profile.language > 0)
        {
            return (SystemLanguage)profile.language;
        }

        return GetSystemLanguage();
    }

    public void SetProfileLanguage(SystemLanguage language)
    {
        if (profile != null)
        {
            profile.language = (int)language;
        }
    }

    public void ReloadText()
    {
        if (MonoBehaviourSingleton<TextManager>.exists)
        {
            MonoBehaviourSingleton<TextManager>.instance.ReloadText();
        }

        EventDispatcher<TextReloadedEvent>.Dispatch();
    }

    public virtual bool HasDLC(EDlc dlc)
    {
        return false;
    }

    public virtual bool IsShowingSystemUI()
    {
        return false;
    }

    public virtual void ShowFullGameStoreProduct()
    {
    }
}
