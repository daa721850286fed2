/*
 * Adds fading to a chaser enemy. A change of visibility starts a fade on ObjectFade, and when the
 * fade finishes OnFadeComplete starts or stops all attacks to match. The finish callback is
 * registered on enable and removed on disable, except during a pause. Start and DoReset clear
 * mVisible first so that SetVisible(true) is not ignored as a repeat request.
 */
using UnityEngine;

public class GhostChaserController : ChaserController
{
    private ObjectFade mObjectFade;

    private bool mVisible;

    protected override void Awake()
    {
        base.Awake();
        mObjectFade = this.GetComponentWithAssert<ObjectFade>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mObjectFade.AddFinishCallback(OnFadeComplete);
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mObjectFade.RemoveFinishCallback(OnFadeComplete);
    }

    protected override void Start()
    {
        base.Start();
        DoReset();
    }

    private void OnFadeComplete()
    {
        if(!mVisible)
        {
            Attacker.StopAllAttacks();
        }
        else
        {
            Attacker.StartAllAttacks();
        }
    }

    public void SetVisible(bool visible)
    {
        if(mVisible == visible)
        {
            return;
        }

        // Stops any fade in progress so only the new fade runs.
        mObjectFade.StopAllCoroutines();

        if (!visible)
        {
            mObjectFade.StartFadeOut();
        }
        else
        {
            mObjectFade.StartFadeIn();
        }
        
        // The flag changes when the fade starts, but the attacks change only when the fade
        // finishes.
        mVisible = visible;
    }

    public override void DoReset()
    {
        base.DoReset();
        mVisible = false;
        SetVisible(true);
    }
}
