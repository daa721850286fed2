using UnityEngine;

public class AnimatorStateEnterEvent : AnimatorStateEvent
{
    public static readonly AnimatorStateEnterEvent DefaultEventParams = new AnimatorStateEnterEvent();
}
