/*
 * Specializes the generic animator-state wait for state-exit events.
 */
using UnityEngine;
using ParadoxNotion.Design;

[Name("Wait for Animator State Exit Event")]
[Category("Scriptos/Events/Wait")]
public class WaitForAnimatorStateExitEvent : WaitForAnimatorStateEvent<AnimatorStateExitEvent> { }
