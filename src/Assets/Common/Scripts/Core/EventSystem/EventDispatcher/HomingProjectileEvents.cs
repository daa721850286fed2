/*
 * Declares the event raised when a homing projectile's start-up phase ends, plus its node-graph
 * check wrapper.
 */
using UnityEngine;

public class HomingProjectileStartUpEndEvent : EventParams { }

[ParadoxNotion.Design.Name("Check Homing Projectile Start Up End Event")]
[ParadoxNotion.Design.Category("Scriptos/Events/Check")]
public class
  CheckHomingProjectileStartUpEndEvent : CheckEventDispatcherEvent<HomingProjectileStartUpEndEvent>
{ }
