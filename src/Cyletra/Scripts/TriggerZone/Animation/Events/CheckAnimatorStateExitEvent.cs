/*
 * Specializes the generic animator-state check for state-exit events.
 */
using UnityEngine;
using ParadoxNotion.Design;

[Name("Check Animator State Exit Event")]
[Category("Scriptos/Events/Check")]
public class CheckAnimatorStateExitEvent : CheckAnimatorStateEvent<AnimatorStateExitEvent> { }
