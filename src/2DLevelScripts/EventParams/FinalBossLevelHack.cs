/*
 * Declares an event with no payload for escaping the final boss level, plus its check, wait and
 * dispatch nodes. These nodes have no fields or overrides, so they add no filtering of their own
 * and take all their behaviour from their generic base classes.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

public class EscapedFinalBossLevel : EventParams
{
    public EscapedFinalBossLevel() { }
}

[Name("Check Escaped Final Boss Level")]
[Category("Scriptos/Events/2DLevelEvents/Check")]
public class CheckEscapedFinalBossLevel: CheckEventDispatcherEvent<EscapedFinalBossLevel>{}

[Name("Wait For Escaped Final Boss Level")]
[Category("Scriptos/Events/2DLevelEvents/Wait")]
public class WaitForEscapedFinalBossLevel : WaitForEventDispatcherEvent<EscapedFinalBossLevel>{}

[Name("Dispatch Escaped Final Boss Level")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchEscapedFinalBossLevel : DispatchEvent<EscapedFinalBossLevel> {}
