using UnityEngine;

public class AnimatorStateExitEvent : AnimatorStateEvent
{
    public static readonly AnimatorStateExitEvent DefaultEventParams = new AnimatorStateExitEvent();
}
