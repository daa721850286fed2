using UnityEngine;

public abstract class AnimatorStateEvent : EventParams
{
    public Animator Animator;
    public AnimatorStateInfo StateInfo;
    public int LayerIndex;
}
