using UnityEngine;

/// <summary>
/// InterpolationController feeds an interpolation factor from the current to the next
///  game update frames.  The frame passes between the game's FixedUpdate and Update
///  methods.
/// </summary>
public class InterpolationController : DestroyableMonoBehaviourSingleton<InterpolationController>
{
    private float mInterpolationFactor = 1;


    // Properties ------------------------------------------------------------------------------------------------------

    public float InterpolationFactor
    {
        get { return mInterpolationFactor; }
    }


    // Unity Methods ---------------------------------------------------------------------------------------------------

    private void Update()
    {
        // Fraction of the current fixed step already elapsed, e.g. (1.015 - 1.000) / 0.02 = 0.75.
        mInterpolationFactor = (Time.time - Time.fixedTime) / Time.fixedDeltaTime;
    }

    private void OnDisable()
    {
        // Reset to 1 so meshes show their latest pose while this is disabled.
        mInterpolationFactor = 1;
    }
}
