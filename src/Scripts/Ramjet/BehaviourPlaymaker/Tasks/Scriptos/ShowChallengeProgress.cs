/*
 * Sends only the current count to the HUD challenge counter; the maximum and the sprite come from
 * the setup done in ShowChallengeCounter.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Show Challenge Progress")]
[Category("Scriptos")]
public class ShowChallengeProgress : ActionTask
{
    public BBParameter<int> ObjectCount;

    protected override string info
    {
        get
        {
            return "Challenge Progress = " + ObjectCount;
        }
    }

    protected override void OnExecute()
    {
        HudController hud = DestroyableMonoBehaviourSingleton<HudController>.instance;

        hud.ShowChallengeProgress(ObjectCount.value);
        EndAction();
    }
}
