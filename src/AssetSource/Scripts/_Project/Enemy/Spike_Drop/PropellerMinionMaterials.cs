/// <summary>
/// Chooses the minion's material each time it is enabled: index 1 when the sibling
/// PropellerSpikeEnabler's Params turn on the drop spike, otherwise index 0. It does nothing while
/// paused.
/// </summary>
public class PropellerMinionMaterials : DynamicMaterial
{
    private static readonly int NormalMaterialIndex = 0;
    private static readonly int SpikeDropMaterialIndex = 1;

    private PropellerSpikeEnabler mSpikeEnabler;

    private void Awake()
    {
        mSpikeEnabler = this.GetComponentWithAssert<PropellerSpikeEnabler>();
    }

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;
        
        SetMaterial(mSpikeEnabler.Params.UseDropSpike ? SpikeDropMaterialIndex : NormalMaterialIndex);
    }
}
