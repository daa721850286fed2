using UnityEngine;

public class AnimatorStateExitEvent : EventParams
{
    public static readonly AnimatorStateExitEvent DefaultEventParams = new AnimatorStateExitEvent();

    public Animator Animator;
    public AnimatorStateInfo StateInfo;
    public int LayerIndex;
}
