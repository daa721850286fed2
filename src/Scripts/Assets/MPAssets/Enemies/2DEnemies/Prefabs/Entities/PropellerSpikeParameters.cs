/*
 * Assigns its serialized PropellerSpikeEnabler.CustomParams to a PropellerSpikeEnabler's Params
 * when Apply is called.
 */
using UnityEngine;

public class PropellerSpikeParameters : CustomizableComponentParameters<PropellerSpikeEnabler>
{
    public PropellerSpikeEnabler.CustomParams Params;

    public override void Apply(PropellerSpikeEnabler component)
    {
        component.Params = Params;
    }
}
