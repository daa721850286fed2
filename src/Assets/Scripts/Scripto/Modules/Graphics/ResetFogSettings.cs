/*
 * An action that asks the FogManager singleton to restore the above-water or below-water fog over
 * an optional transition time. It ends at once, including when no FogManager exists.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Name("Graphics/Reset Fog Settings")]
[Category("Scriptos")]
public class ResetFogSettings : ActionTask
{
    public BBParameter<bool> belowWater = false;
    public BBParameter<float> transitionTime = 0.0f;

    /// <summary>
    /// This is the editor summary. For example, belowWater true with 0 seconds reads "reset below
    /// water fog immediately".
    /// </summary>
    protected override string info { get { return "reset " + ((belowWater.value == false) ? "above" : "below") + " water fog" + ((transitionTime.value > 0.0f) ? " after " + transitionTime.value.ToString() + "s" : " immediately"); } }

    protected override void OnExecute()
    {
        base.OnExecute();

        FogManager fogManager = FogManager.instance;

        if (fogManager != null)
            fogManager.ResetFog(belowWater.value, transitionTime.value);

        EndAction();
    }
}
