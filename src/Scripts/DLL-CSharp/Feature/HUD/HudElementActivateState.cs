/*
 * Empty state behaviour, one instance shared across animators.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class HudElementActivateState : StateMachineBehaviour
{
}
