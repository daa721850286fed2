/*
 * Shows the challenge splash for the current world's challenge type, skips it when either the HUD
 * or the WorldInfo singleton is missing, and ends the action in both cases.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Show Challenge Splash")]
[Category("Scriptos/UI")]
public class ShowChallengeSplash : ActionTask
{

    protected override void OnExecute()
    {
        if (DestroyableMonoBehaviourSingleton<HudController>.exists && DestroyableMonoBehaviourSingleton<WorldInfo>.exists)
        {
            DestroyableMonoBehaviourSingleton<HudController>.instance.ShowChallengeSplash(DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldData.challengeType);
        }
        EndAction();
    }
}
