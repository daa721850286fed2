using UnityEngine;

/// <summary>
/// Simplified access to the SavegameManager.
/// </summary>
public class PlayerStatsHelper : MonoBehaviour
{
    /// <summary>
    /// Gets the total number of trowza tokens the player has collected
    /// in all levels.
    /// </summary>
    public int TotalTrowzaTokens
    {
        // Each read goes to SavegameManager and nothing is cached here, so values reflect the save
        // at the time of reading.
        get { return MonoBehaviourSingleton<SavegameManager>.instance.GetAllTrowzaTokenCount(); }
    }

    /// <summary>
    /// Gets the total number of Quills/Feathers they player has collected
    /// in all levels.
    /// </summary>
    public int TotalQuills
    {
        get { return MonoBehaviourSingleton<SavegameManager>.instance.GetAllQuillCount(); }
    }

    /// <summary>
    /// Gets the total number of Butterflies the player has collected
    /// in all levels.
    /// </summary>
    public int TotalButterflies
    {
        get { return MonoBehaviourSingleton<SavegameManager>.instance.GetAllButterflyCount(); }
    }

    /// <summary>
    /// Gets the total number of BeeGuards the player has rescued so far.
    /// </summary>
    public int TotalBees
    {
        get { return MonoBehaviourSingleton<SavegameManager>.instance.GetAllBeeGuardCount(); }
    }

    /// <summary>
    /// Gets whether or not the player has collected all 4 bees in all
    /// of the levels.
    /// </summary>
    public bool HasRescuedAllBees
    {
        // Exact equality: a total above BeeGuardData.MaxBeeGuards reads as false.
        get { return this.TotalBees == BeeGuardData.MaxBeeGuards; }
    }
}
