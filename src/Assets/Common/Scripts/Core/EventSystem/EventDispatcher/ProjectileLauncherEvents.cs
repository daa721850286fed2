/*
 * Declares the event parameter types a projectile launcher dispatches: a fire event carrying the
 * fired projectile, and payload-free burst start and burst end events. Each Check class exposes
 * one event type to the node editor under the name and category given by its attributes.
 */
using UnityEngine;

public class ProjectileFiredEvent : EventParams
{
  public Projectile Projectile;

  /// <summary>
  /// The parameterless form leaves Projectile null so that one instance can be created up front and
  /// filled in before each dispatch.
  /// </summary>
  public ProjectileFiredEvent() : this(null)
  {}

  public ProjectileFiredEvent(Projectile projectile)
  {
    Projectile = projectile;
  }
}

public class ProjectileLauncherBurstStart : EventParams { }
public class ProjectileLauncherBurstEnd : EventParams { }

[ParadoxNotion.Design.Name("Check Projectile Fired Event")]
[ParadoxNotion.Design.Category("Scriptos/Events/Check")]
public class CheckProjectileLauncherFiredEvent : CheckEventDispatcherEvent<ProjectileFiredEvent> { }

[ParadoxNotion.Design.Name("Check Projectile Launcher Burst End Event")]
[ParadoxNotion.Design.Category("Scriptos/Events/Check")]
public class
  CheckProjectileLauncherBurstEndEvent : CheckEventDispatcherEvent<ProjectileLauncherBurstEnd> { }

[ParadoxNotion.Design.Name("Check Projectile Launcher Burst Start Event")]
[ParadoxNotion.Design.Category("Scriptos/Events/Check")]
public class
  CheckProjectileLauncherBurstStartEvent : CheckEventDispatcherEvent<ProjectileLauncherBurstStart>
{ }
