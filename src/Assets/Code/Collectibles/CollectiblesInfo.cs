/// <summary>
/// Holds maximum counts for collectibles: bee guards and tonics are read live from other code,
/// while the token maximum is summed over every level of every world passed to
/// AddCollectibleTotals, so calling it twice adds the totals twice.
/// </summary>
public class CollectiblesInfo
{
    public int BeeGuardMaximum => BeeGuardData.MaxBeeGuards;
    public int TrowzaTokenMaximum => mtrowzaTokenMaximum;
    public int TonicsMaximum => DestroyableMonoBehaviourSingleton<TonicManager>.instance.GetMaximmumAvailableTonics();

    private int mtrowzaTokenMaximum = 0;

    public void AddCollectibleTotals(WorldSetup worldSetup)
    {
        for (int i = 0; i < worldSetup.worlds.Length; i++)
        {
            WorldData worldData = worldSetup.worlds[i];
            for (int j = 0; j < worldData.levels.Length; j++)
            {
                LevelData levelData = worldData.levels[j];
                mtrowzaTokenMaximum += levelData.trowzaTokenMaximum;
            }
        }
    }
}
