/*
 * Shows or hides the HUD challenge counter. When showing, it first sets up the counter with the
 * maximum count and the sprite, so the counter has these values when it appears; hiding leaves the
 * earlier setup untouched.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Show Challenge Counter")]
[Category("Scriptos")]
public class ShowChallengeCounter : ActionTask
{
    public BBParameter<bool> MakeVisible;
    public BBParameter<int> ObjectMax;
    public BBParameter<Sprite> ObjectSprite;

    protected override string info
    {
        get
        {
            return "Show Challenge Counter " + MakeVisible.value;
        }
    }

    protected override void OnExecute()
    {
        HudController hud = DestroyableMonoBehaviourSingleton<HudController>.instance;

        bool setActive = MakeVisible.value;

        if (setActive)
        {
            hud.InitChallengeCounter(ObjectMax.value, ObjectSprite.value);
        }
        hud.ShowChallengeCounter(setActive);

        EndAction();
    }
}
