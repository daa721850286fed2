/*
 * Polling always fails; the task succeeds only when player PlayerIndex presses the tonic action,
 * which calls YieldReturn(true).
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Name("Check Tonic Button Pressed")]
[Category("Scriptos/Player")]
public class CheckTonicButtonPressed : ConditionTask
{
    public BBParameter<int> PlayerIndex = 0;
    private PlayerLogic mPlayerLogic;

    protected override string info
    {
        get
        {
            return "Tonic button pressed";
        }
    }
    protected override string OnInit()
    {
        base.OnInit();
        // The player is fetched once here and is required by OnEnable and OnDisable, which both
        // dereference it.
        mPlayerLogic = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(PlayerIndex.value);
        return null;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        mPlayerLogic.InputStore.TonicAction.RegisterOnPressedCallback(OnEvent);
    }

    protected override bool OnCheck()
    {
        return false;
    }

    protected virtual void OnEvent()
    {
        YieldReturn(true);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Unregistering the same callback stops presses from yielding after the task is disabled.
        mPlayerLogic.InputStore.TonicAction.UnregisterOnPressedCallback(OnEvent);
    }
}
