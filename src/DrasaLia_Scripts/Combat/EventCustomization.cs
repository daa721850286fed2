/*
 * Event payload types that carry an attack's AttackHitInfo, together with NodeCanvas tasks that
 * check for or wait on those events. Name and Category set how each task appears in the NodeCanvas
 * editor. The filtered tasks compare an attack type and either yield directly or pass the event to
 * the base handler, while mismatching events are dropped silently.
 */
using System.Collections.Generic;
using System.Text;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// Base payload; the parameterless constructor leaves AttackHitInfo at its default value.
/// </summary>
public class AttackEventParams : EventParams
{
    public Attack.AttackHitInfo AttackHitInfo;

    public AttackEventParams() { }
    public AttackEventParams(Attack.AttackHitInfo attackHitInfo)
    {
        AttackHitInfo = attackHitInfo;
    }
}

#region Attacked

public class AttackedEvent : AttackEventParams { }

#region Check

[Name("Check Attacked"), Category("Scriptos/Event Dispatcher")]
public class CheckAttackedEvent : CheckEventDispatcherEvent<AttackedEvent>
{

}

[Name("Check Attacked By")]
[Category("Scriptos/Event Dispatcher")]
public class CheckAttackedEventBy : CheckAttackedEvent
{
    public BBParameter<List<AttackTypes>> Types;

    /// <summary>
    /// Editor summary text: the base info followed by each listed type in bold on its own line, or
    /// the base info alone when the list is null.
    /// </summary>
    protected override string info
    {
        get
        {
            StringBuilder str = new StringBuilder();
            if (Types.value != null)
                foreach (AttackTypes item in Types.value)
                    str.Append(string.Format("\n<b>{0}</b>", item.ToString()));
            return string.Format("{0}:\n{1}", base.info, str.ToString());
        }
    }

    /// <summary>
    /// Yields true only when the hit's AttackType is one of the listed types; any other type
    /// produces nothing.
    /// </summary>
    protected override void OnEvent(AttackedEvent ev)
    {
        if(Types.value.Contains(ev.AttackHitInfo.AttackType))
        {
            YieldReturn(true);
        }
    }
}

[Name("Check Attacked By All Except")]
[Category("Scriptos/Event Dispatcher")]
public class CheckAttackedEventByAllExcept : CheckAttackedEvent
{
    public BBParameter<List<AttackTypes>> Types;

    protected override string info
    {
        get
        {
            StringBuilder str = new StringBuilder();
            if (Types.value != null)
                foreach (AttackTypes item in Types.value)
                    str.Append(string.Format("\n<b>{0}</b>", item.ToString()));
            return string.Format("{0}:\n{1}", base.info, str.ToString());
        }
    }

    /// <summary>
    /// The inverse of CheckAttackedEventBy: yields true for every attack type that is not listed,
    /// so an empty list matches all attacks.
    /// </summary>
    protected override void OnEvent(AttackedEvent ev)
    {
        if(!Types.value.Contains(ev.AttackHitInfo.AttackType))
        {
            YieldReturn(true);
        }
    }
}

#endregion

#region Wait

[Name("Wait For Attacked"), Category("Scriptos/Events/Wait")]
public class WaitForAttackedEvent : WaitForEventDispatcherEvent<AttackedEvent>
{

}

#endregion

#endregion

#region AttackSuccessful

public class AttackSuccessfulEvent : AttackEventParams { }

#endregion

#region OnAttackConnected

public class AttackConnectedEvent : AttackEventParams { }

[Name("Check Attack Connected"), Category("Scriptos/Event Dispatcher")]
public class CheckAttackConnectedEvent : CheckEventDispatcherEvent<AttackConnectedEvent>
{
    public bool     CheckAttackType;
    public BBParameter<AttackTypes>     AttackType;

    /// <summary>
    /// When CheckAttackType is false, every connected event passes to the base; when it is true,
    /// only events whose Attack has the chosen type pass.
    /// </summary>
    protected override void OnEvent(AttackConnectedEvent eventParams)
    {
        if (CheckAttackType && AttackType.value != eventParams.AttackHitInfo.Attack.AttackType)
        {
            return;
        }

        base.OnEvent(eventParams);
    }
}

[Name("Wait for Attack Connected"), Category("Scriptos/Events/Wait")]
public class WaitForAttackConnectedEvent : WaitForEventDispatcherEvent<AttackConnectedEvent>
{
    public bool     CheckAttackType;
    public BBParameter<AttackTypes>     AttackType;

    /// <summary>
    /// Uses the same filter as CheckAttackConnectedEvent, applied before the base wait handling
    /// sees the event.
    /// </summary>
    protected override void OnEvent(AttackConnectedEvent eventParams)
    {
        if (CheckAttackType && AttackType.value != eventParams.AttackHitInfo.Attack.AttackType)
        {
            return;
        }

        base.OnEvent(eventParams);
    }
}

[Name("Wait for Attack Successful"), Category("Scriptos/Events/Wait")]
public class WaitForAttackSuccessfulEvent : WaitForEventDispatcherEvent<AttackSuccessfulEvent>
{
    public bool         CheckAttackType;
    public BBParameter<AttackTypes> AttackType;

    /// <summary>
    /// Filters on the Attack's own type, as the connected-event tasks do.
    /// </summary>
    protected override void OnEvent(AttackSuccessfulEvent eventParams)
    {
        if (CheckAttackType && AttackType.value != eventParams.AttackHitInfo.Attack.AttackType)
        {
            return;
        }

        base.OnEvent(eventParams);
    }
}

#endregion

#region AttackedWhileInvulnerable

public class AttackedWhileInvulnerableEvent : AttackEventParams { }

[Name("Check Attacked While Invulnerable"), Category("Scriptos/Event Dispatcher")]
public class CheckAttackedWhileInvulnerableEvent : CheckEventDispatcherEvent<AttackedWhileInvulnerableEvent>
{
    public bool         CheckAttackType;
    public BBParameter<AttackTypes>     AttackType;

    /// <summary>
    /// Filters on the Attack's type the same way before passing the event to the base check.
    /// </summary>
    protected override void OnEvent(AttackedWhileInvulnerableEvent eventParams)
    {
        if (CheckAttackType && AttackType.value != eventParams.AttackHitInfo.Attack.AttackType)
        {
            return;
        }
        
        base.OnEvent(eventParams);
    }
}

#endregion
