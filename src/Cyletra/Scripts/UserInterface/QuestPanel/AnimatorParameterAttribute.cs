/*
 * Tags a field with the animator parameter type it must name, for property drawers.
 */
using System;

using UnityEngine;

public class AnimatorParameterAttribute : PropertyAttribute
{
    public AnimatorControllerParameterType Type;

    public AnimatorParameterAttribute(AnimatorControllerParameterType type)
    {
        Type = type;
    }
}
