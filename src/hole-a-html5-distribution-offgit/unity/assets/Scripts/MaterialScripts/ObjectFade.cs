/*
 * Fades one MaterialManager material in or out over time. It either scales alpha through the fade
 * weight or, when FadedOutMaterial is set, blends toward that material. Each Start method stops
 * running coroutines. It then runs a per-frame coroutine that advances time only while the game is
 * unpaused, or finishes at once when the duration is not positive. Every finished fade calls the
 * registered callbacks, then clears the fading flag. MaterialManager and MaterialIndex must be set
 * before any fade starts.
 */
using UnityEngine;
using System.Collections;

public class ObjectFade : MonoBehaviour
{
    public float FadeInDuration = 1.0f;
    public float FadeOutDuration = 1.0f;
    [Tooltip("Doesn't automatically fade in. Sets the object to be invisible to begin with while caching the original material, so it knows what it should be like when fully opaque.")]
    public bool StartFadedOut = false;
    [Tooltip("Automatically fades in")]
    public bool StartFadingIn = true;
    [Tooltip("If one exists we will lerp between this material to the current object material for a fade in, and the opposite for a fade out.")]
    public Material FadedOutMaterial = null;
    public MaterialManager MaterialManager = null;
    [HideInInspector]
    public int MaterialIndex;
    public delegate void OnFadeComplete();

    /// <summary>
    /// Seconds of unpaused time into the current fade, shared by whichever coroutine is running.
    /// </summary>
    private float mElapsedTime = 0.0f;

    private bool mFading = false;

    /// <summary>
    /// Start and target fade weights for StartFadeToAlpha; as fade weights they scale the
    /// material's own alpha.
    /// </summary>
    private float mDesiredAlpha = 1.0f;
    private float mStartAlpha;
    private float mFadeToAlphaDuration;

    private OnFadeComplete mOnFadeComplete = null;

    private void Awake() {
        mFading = false;
    }

    private void OnEnable()
    {
        // Pausing on awake leads to compatibility issues
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        // StartFadedOut overrides StartFadingIn, leaving the fade-in to another caller.
        if( !StartFadedOut && StartFadingIn)
            StartFadeIn();
    }

    public void AddFinishCallback(OnFadeComplete fadeCompleteCallback) {
        // Callbacks are multicast: every finished fade calls all of them, and one added twice runs
        // twice.
        mOnFadeComplete += fadeCompleteCallback;
    }

    public void RemoveFinishCallback(OnFadeComplete fadeCompleteCallback) {
        mOnFadeComplete -= fadeCompleteCallback;
    }

    public void StartFadeIn()
    {
        // Stops any fade in progress, including one begun by another Start method, so only one
        // coroutine drives the material.
        StopAllCoroutines();
        if(FadeInDuration > 0)
        {
            mFading = true;
            mElapsedTime = 0f;
            // Without a faded-out material, the weight snaps to zero so alpha ramps up from
            // invisible. With one, the copy starts fully blended to it and blends back.
            if(FadedOutMaterial == null)
            {
                MaterialManager.SetFadeWeight(MaterialIndex, 0f);
                StartCoroutine(FadeIn());
            }
            else
            {
                MaterialManager.SetBlendMaterial(MaterialIndex, FadedOutMaterial);
                MaterialManager.SetBlendWeight(MaterialIndex, 1f);
                StartCoroutine(FadeInMaterial());
            }
        }
        else
        {
            // Zero duration: the alpha path snaps fully visible, while the material path changes
            // nothing and only reports completion.
            if(FadedOutMaterial == null)
            {
                MaterialManager.SetFadeWeight(MaterialIndex, 1f);
            }
            FinishedFading();
        }
    }

    public void StartFadeOut()
    {
        StopAllCoroutines();
        if(FadeOutDuration > 0)
        {
            mFading = true;
            mElapsedTime = 0f;
            if (FadedOutMaterial == null)
            {
                MaterialManager.SetFadeWeight(MaterialIndex, 1f);
                StartCoroutine(FadeOut());
            }
            else
            {
                MaterialManager.SetBlendMaterial(MaterialIndex, FadedOutMaterial);
                MaterialManager.SetBlendWeight(MaterialIndex, 0f);
                StartCoroutine(FadeOutMaterial());
            }
        }
        else
        {
            // Zero duration snaps straight to the faded-out end state of whichever path applies.
            if(FadedOutMaterial == null)
            {
                MaterialManager.SetFadeWeight(MaterialIndex, 0f);
            }
            else
            {
                MaterialManager.SetBlendMaterial(MaterialIndex, FadedOutMaterial);
                MaterialManager.SetBlendWeight(MaterialIndex, 1f);
            }
            FinishedFading();
        }
    }

    public void StartFadeToAlpha(float desiredAlpha, float duration) {
        // Starts from a fade weight of zero.
        StartFadeToAlpha(0.0f, desiredAlpha, duration);
    }

    public void StartFadeToAlpha(float fromAlpha, float desiredAlpha, float duration) {
        mStartAlpha = fromAlpha;
        mDesiredAlpha = desiredAlpha;
        mFadeToAlphaDuration = duration;
        StopAllCoroutines();
        // A duration of zero or less applies the target weight directly.
        if(mFadeToAlphaDuration > 0.0f) {
            mFading = true;
            mElapsedTime = 0.0f;
            StartCoroutine(FadeToAlpha());
        } else {
            MaterialManager.SetFadeWeight(MaterialIndex, mDesiredAlpha);
            FinishedFading();
        }
    }

    private IEnumerator FadeOut()
    {
        PauseController pauseController = Singleton<PauseController>.instance;
        while (mElapsedTime < FadeOutDuration)
        {
            if (!pauseController.IsPaused)
            {
                mElapsedTime += Time.deltaTime;
                // Weight falls linearly: with a 1 s duration and 0.25 s elapsed it is 0.75. The
                // last frame can go below zero, which FadeMaterial treats as fully transparent.
                MaterialManager.SetFadeWeight(MaterialIndex, 1f - (mElapsedTime / FadeOutDuration));
            }
            yield return null;
        }
        FinishedFading();
    }

    private IEnumerator FadeOutMaterial()
    {
        PauseController pauseController = Singleton<PauseController>.instance;
        while (mElapsedTime < FadeOutDuration)
        {
            if (!pauseController.IsPaused)
            {
                mElapsedTime += Time.deltaTime;
                MaterialManager.SetBlendWeight(MaterialIndex, mElapsedTime / FadeOutDuration);
            }
            yield return null;
        }
        // Pins the final weight to exactly one, since the last frame's ratio can pass it.
        MaterialManager.SetBlendWeight(MaterialIndex, 1f);
        FinishedFading();
    }

    private IEnumerator FadeInMaterial()
    {
        PauseController pauseController = Singleton<PauseController>.instance;
        while (mElapsedTime < FadeInDuration)
        {
            if (!pauseController.IsPaused)
            {
                mElapsedTime += Time.deltaTime;
                MaterialManager.SetBlendWeight(MaterialIndex, 1f - (mElapsedTime / FadeInDuration));
            }
            yield return null;
        }
        // Pins the final weight to exactly zero, since the last frame's ratio can go below it.
        MaterialManager.SetBlendWeight(MaterialIndex, 0f);
        FinishedFading();
    }

    private IEnumerator FadeIn()
    {
        PauseController pauseController = Singleton<PauseController>.instance;
        while (mElapsedTime < FadeInDuration)
        {
            if (!pauseController.IsPaused)
            {
                mElapsedTime += Time.deltaTime;
                // The last step can push the weight past one, which FadeMaterial treats as the
                // full color.
                MaterialManager.SetFadeWeight(MaterialIndex, mElapsedTime / FadeInDuration);
            }
            yield return null;
        }
        FinishedFading();
        // After callbacks run, a component set to start faded out is pinned to full weight.
        if(StartFadedOut)
        {
            MaterialManager.SetFadeWeight(MaterialIndex, 1f);
        }
    }

    private IEnumerator FadeToAlpha() {
        PauseController pauseController = Singleton<PauseController>.instance;
        while(mElapsedTime < mFadeToAlphaDuration) {
            if(!pauseController.IsPaused) {
                mElapsedTime += Time.deltaTime;

                // Example: from 0 to 0.6 over 2 s, the weight at 1 s is 0.3. Mathf.Lerp clamps the
                // ratio, so the final frame lands exactly on the target.
                MaterialManager.SetFadeWeight(MaterialIndex, Mathf.Lerp(mStartAlpha, mDesiredAlpha, mElapsedTime / mFadeToAlphaDuration));
            }

            yield return null;
        }

        FinishedFading();
        // For StartFadedOut, the reached target is then overwritten with full weight.
        if(StartFadedOut) {
            MaterialManager.SetFadeWeight(MaterialIndex, 1f);
        }
    }

    private void FinishedFading() {
        // Callbacks run before the flag clears, so IsFading still reports true inside them.
        if(mOnFadeComplete != null) {
            mOnFadeComplete();
        }
        mFading = false;
    }

    public bool IsFading()
    {
        return mFading;
    }
}
