/*
 * Animator extensions: an editor-only inspection routine, clip lookups by name or by current and
 * next playback on layer 0, state-time conversion, and immediate state snaps. The snap helpers
 * pair Play with a zero-length Update, so the chosen state takes effect at once instead of on the
 * next evaluation.
 */
using UnityEngine;
using System.Diagnostics;

public static class AnimatorExtensions
{
    /// <summary>
    /// Conditional strips calls to this method wherever UNITY_EDITOR is undefined. Only layer 0 is
    /// read.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void LogAnimator(this Animator animator, bool isLoggingAllClipsEnabled = false)
    {
        int layerIndex = 0;

        var aAnimatorBaseTransitionInfo = animator.GetAnimatorTransitionInfo(layerIndex);

        // Current
        {
            var aAnimatorClipInfoCount = animator.GetCurrentAnimatorClipInfoCount(layerIndex);
            var aCurrentAnimationState = animator.GetCurrentAnimatorStateInfo(layerIndex);

            AnimatorClipInfo[] aAnimClipInfoArr;

            if (aAnimatorClipInfoCount > 0)
            {
                aAnimClipInfoArr = animator.GetCurrentAnimatorClipInfo(layerIndex);
            }
        }

        // Next
        {
            var aAnimatorClipInfoCount = animator.GetNextAnimatorClipInfoCount(layerIndex);
            var aCurrentAnimationState = animator.GetNextAnimatorStateInfo(layerIndex);

            AnimatorClipInfo[] aAnimClipInfoArr;

            if (aAnimatorClipInfoCount > 0)
            {
                aAnimClipInfoArr = animator.GetNextAnimatorClipInfo(layerIndex);
            }
        }

        var aRuntimeAnimatorController = animator.runtimeAnimatorController;
        // A controller may be absent, so clips are read only when one is assigned.
        if (aRuntimeAnimatorController != null)
        {
            var aAnimationClipArr = aRuntimeAnimatorController.animationClips;
            if (isLoggingAllClipsEnabled)
            {
                for (int i = 0; i < aAnimationClipArr.Length; i++)
                {
                }
            }
        }
    }

    /// <summary>
    /// Also stripped outside the editor; an empty array returns early.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    static void LogAnimatorClipInfoList(AnimatorClipInfo[] aClipInfoList)
    {
        if (aClipInfoList.Length == 0)
        {
            return;
        }

        for (int i = 0; i < aClipInfoList.Length; i++)
        {
        }
    }

	/// <summary>
	/// Converts normalized time to seconds: normalizedTime 1.5 on a 2 s state gives 3 s. On looping
	/// states normalized time keeps counting past 1, so the result can exceed length.
	/// </summary>
	public static float GetFixedTime(this AnimatorStateInfo animatorStateInfo)
    {
        return animatorStateInfo.normalizedTime * animatorStateInfo.length;
    }

    /// <summary>
    /// Linear search that returns the length of the first clip with a matching name, or 0 when no
    /// clip matches. runtimeAnimatorController must not be null.
    /// </summary>
    public static float GetClipLength(this Animator animator, string name)
    {
        AnimationClip[] animationClips = animator.runtimeAnimatorController.animationClips;

        for (int i = 0; i < animationClips.Length; ++i)
        {
            if (animationClips[i].name == name)
            {
                return animationClips[i].length;
            }
        }

        return 0f;
    }

    /// <summary>
    /// Update(0) evaluates without advancing time, so the new state can be queried right after the
    /// call.
    /// </summary>
    public static void SnapToState(this Animator animator, int stateNameHash, int layer)
    {
        animator.Play(stateNameHash, layer);
        animator.Update(0);
    }

    /// <summary>
    /// Same as SnapToState, but starts fixedTime seconds into the state.
    /// </summary>
    public static void SnapToStateInFixedTime(this Animator animator, int stateNameHash, int layer, float fixedTime)
    {
        animator.PlayInFixedTime(stateNameHash, layer, fixedTime);
        animator.Update(0);
    }

    /// <summary>
    /// Layer 0 only; returns the first clip entry, or null when no clip plays.
    /// </summary>
    public static AnimationClip GetCurrentAnimationClip(this Animator animator)
    {
        var clips = animator.GetCurrentAnimatorClipInfo(0);
        if (clips != null && clips.Length > 0)
        {
            var clipInfo = clips[0];
            var clip = clipInfo.clip;
            return clip;
        }

        return null;
    }

    /// <summary>
    /// Layer 0 only; the next-clip list is empty outside a transition, which gives null.
    /// </summary>
    public static AnimationClip GetNextAnimationClip(this Animator animator)
    {
        var clips = animator.GetNextAnimatorClipInfo(0);
        if (clips != null && clips.Length > 0)
        {
            var clipInfo = clips[0];
            var clip = clipInfo.clip;
            return clip;
        }

        return null;
    }

    /// <summary>
    /// Returns the Next animation clip is one exists otherwise returns the currently the playing animation.
    /// </summary>
    public static AnimationClip GetNextOrCurrentAnimationClip(this Animator animator)
    {
        // During a transition, the destination clip wins over the clip being left.
        AnimationClip clip = animator.GetNextAnimationClip();
        return clip == null ? animator.GetCurrentAnimationClip() : clip;
    }
}
