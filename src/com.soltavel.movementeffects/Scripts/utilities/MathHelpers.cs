using UnityEngine;

public static class MathHelpers
{
    public static float RoundToNearestMultiple(float value, float factor)
    {
        return RoundToNearestMultiple(value, factor, 0f);
    }

    public static float RoundToNearestMultiple(float value, float factor, float offset)
    {
        if (factor == 0f)
        {
            return value;
        }
        return Mathf.Round((value - offset) / factor) * factor + offset;
    }

    public static float RoundToNextMultiple(float value, float factor)
    {
        if (factor == 0f)
        {
            return value;
        }
        return Mathf.Ceil(value / factor) * factor;
    }

    public static float WrapFloat(float value, float min, float max)
    {
        float range = max - min;
        if (range <= 0f)
        {
            return min;
        }
        return value - Mathf.Floor((value - min) / range) * range;
    }
}
