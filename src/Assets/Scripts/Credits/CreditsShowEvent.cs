/*
 * Defines the credits-show event and a graph task that copies its ShowImmediately flag into the
 * event.
 */
using ParadoxNotion.Design;

public class CreditsShowEvent : EventParams
{
    public bool ShowImmediately;
}

[Name("Dispatch Credits Show")]
[Category("Scriptos/UI")]
public class DispatchCreditsShowEvent : DispatchEvent<CreditsShowEvent>
{
    public bool ShowImmediately;

    protected override void OnExecute()
    {
        // Copied before the base dispatch, so listeners read this task's value.
        EventParams.ShowImmediately = ShowImmediately;

        base.OnExecute();
    }
}
