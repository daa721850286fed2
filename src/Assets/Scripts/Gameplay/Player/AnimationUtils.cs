using UnityEngine;

public static class AnimationUtils
{
    public static float CalculateSpeedMultiplier(AnimationClip clip, float duration)
    {
        if (clip == null || clip.length <= 0f || duration <= 0f)
        {
            return 1f;
        }
        return clip.length / duration;
    }
}
