/*
 * Hides and shows an object by turning its mesh and skinned mesh renderers off and on in timed
 * flash-in or flash-out sequences. Awake caches each such renderer in the hierarchy, inactive ones
 * included, and picks the audio target. Each Start method stops the previous sequence. It then
 * runs a coroutine that waits the delay, posts a start sound and toggles visibility per cycle,
 * with gap lengths from an animation curve. When the duration is not positive, it sets the end
 * state at once instead. Completion clears the flashing flag, then invokes the matching Action.
 */
using System;
using UnityEngine;
using System.Collections;

public class ObjectFlash : MonoBehaviour
{
    public float FlashInDuration = 0.0f;
    public float FlashOutDuration = 0.0f;
    [Tooltip("Object is visible instead of invisible only during flash")]
    public bool InvertFlash = false;
    [Tooltip("Delay in seconds before Flash In begins")]
    public float FlashInDelay = 0.0f;
    [Tooltip("Delay in seconds before Flash Out begins")]
    public float FlashOutDelay = 0.0f;
    [Tooltip("Optional GameObject to pass in for any AK events that are fired")]
    public GameObject AKEventTarget = null;
    public Action OnFlashOutComplete = null;
    public Action OnFlashInComplete = null;

    [Tooltip("Sets object visible on enable")]
    public bool StartVisible = true;
    [Tooltip("The length of time the object is invisble each flash")]
    public float FlashDuration = 0.125f;
    [Tooltip("The length of time between each flash over time during flash in")]
    public AnimationCurve FlashFrequencyIn = new AnimationCurve();
    [Tooltip("The length of time between each flash over time during flash out")]
    public AnimationCurve FlashFrequencyOut = new AnimationCurve();
    [Tooltip("Audio event to fire whenever the object flashes")]
    public AK.Wwise.Event OnFlashAudioEvent = new AK.Wwise.Event();
    [Tooltip("Audio event to fire at the start of flash in (after the FlashInDelay)")]
    public AK.Wwise.Event OnFlashInStartAudioEvent = new AK.Wwise.Event();
    [Tooltip("Audio event to fire at the start of flash out (after the FlashOutDelay)")]
    public AK.Wwise.Event OnFlashOutStartAudioEvent = new AK.Wwise.Event();

    private GameObject mAKEventTarget = null;

    private Coroutine mCoroutine = null;
    protected bool mFlashing = false;
    protected Renderer[] mRenderers = new Renderer[0];
    protected float mElapsedTime = 0.0f;

    private void Awake () {
        mFlashing = false;
        CacheRenderers();
        // Falls back to this object when no audio target is assigned.
        mAKEventTarget = AKEventTarget != null ? AKEventTarget : gameObject;
    }

    private void OnEnable()
    {
        // Pausing on awake leads to compatibility issues
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        if (StartVisible)
            StartFlashIn();
    }

    protected virtual void CacheRenderers()
    {
        // The true argument includes inactive children, so renderers hidden now are still toggled
        // later; mesh renderers come first in the combined array.
        var meshRenderers = GetComponentsInChildren<MeshRenderer>(true);
        var skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);
        mRenderers = new Renderer[meshRenderers.Length + skinnedMeshRenderers.Length];
        meshRenderers.CopyTo(mRenderers, 0);
        skinnedMeshRenderers.CopyTo(mRenderers, meshRenderers.Length);
    }

    public void StartFlashIn()
    {
        // Stops the previous sequence, in or out, so two coroutines never toggle the renderers at
        // once.
        if(mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
        }

        if(FlashInDuration > 0)
        {
            mFlashing = true;
            mElapsedTime = 0f;
            mCoroutine = StartCoroutine(FlashIn());
        }
        else
        {
            // Zero duration: sets the final state directly, clears the flag and reports
            // completion.
            DoFlash(true);
            FinishedFlashing();
            if(OnFlashInComplete != null)
            {
                OnFlashInComplete();
            }
        }
    }

    public void StartFlashOut()
    {
        if(mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
        }

        if(FlashOutDuration > 0)
        {
            mFlashing = true;
            mElapsedTime = 0f;
            mCoroutine = StartCoroutine(FlashOut());
        }
        else
        {
            DoFlash(false);
            FinishedFlashing();
            if(OnFlashOutComplete != null)
            {
                OnFlashOutComplete();
            }
        }
    }

    protected void FinishedFlashing()
    {
        mFlashing = false;
    }

    protected virtual IEnumerator FlashIn()
    {
        if(FlashInDelay != 0f)
        {
            yield return Yielders.Seconds(FlashInDelay);
        }

        if(OnFlashInStartAudioEvent.IsValid()) {
            OnFlashInStartAudioEvent.Post(mAKEventTarget);
        }

        PauseController pauseController = Singleton<PauseController>.instance;

        // The state starts as hidden, so the first cycle does not hide anything and only shows the
        // object once FlashDuration has passed.
        bool currentlyVisible = false;
        bool toggleVisible = false;

        while (mElapsedTime < FlashInDuration)
        {
            // The curve is sampled by progress from 0 to 1, read once per cycle; its value is the
            // visible gap after each hidden spell of FlashDuration.
            float currentFlashFrequency = FlashFrequencyIn.Evaluate(mElapsedTime / FlashInDuration);
            float currentFlashElapsedTime = 0f;
            while (currentFlashFrequency + FlashDuration > currentFlashElapsedTime)
            {
                if(!pauseController.IsPaused)
                {
                    mElapsedTime += Time.deltaTime;
                    currentFlashElapsedTime += Time.deltaTime;
                    // Toggles only when the tracked state disagrees with the phase, meaning
                    // visible inside the hidden spell or hidden after it, so DoFlash runs on
                    // changes, not every frame.
                    toggleVisible = currentlyVisible && currentFlashElapsedTime <= FlashDuration ||
                                              !currentlyVisible && currentFlashElapsedTime > FlashDuration;

                    if (toggleVisible)
                    {
                        toggleVisible = false;
                        currentlyVisible = !currentlyVisible;
                        DoFlash(currentlyVisible);
                    }
                }

                yield return null;
            }
        }

        // Completion waits out any pause so the callback does not fire while paused.
        while (pauseController.IsPaused) {
            yield return null;
        }

        FinishedFlashing();
        if(OnFlashInComplete != null)
        {
            OnFlashInComplete();
        }
    }

    protected virtual IEnumerator FlashOut()
    {
        if(FlashOutDelay != 0f)
        {
            yield return Yielders.Seconds(FlashOutDelay);
        }

        if(OnFlashOutStartAudioEvent.IsValid()) {
            OnFlashOutStartAudioEvent.Post(mAKEventTarget);
        }

        PauseController pauseController = Singleton<PauseController>.instance;

        // The state starts as visible, so the first frame of the first cycle hides the object.
        bool currentlyVisible = true;
        bool toggleVisible = false;
        
        while (mElapsedTime < FlashOutDuration)
        {
            // Example: FlashDuration 0.125 and a curve value of 0.5 give a 0.625 s cycle, hidden
            // for the first 0.125 s and shown for the rest.
            float currentFlashFrequency = FlashFrequencyOut.Evaluate(mElapsedTime / FlashOutDuration);
            float currentFlashElapsedTime = 0f;
            while (currentFlashFrequency + FlashDuration > currentFlashElapsedTime)
            {
                if (!pauseController.IsPaused)
                {
                    mElapsedTime += Time.deltaTime;
                    currentFlashElapsedTime += Time.deltaTime;
                    toggleVisible = currentlyVisible && currentFlashElapsedTime <= FlashDuration ||
                                              !currentlyVisible && currentFlashElapsedTime > FlashDuration;

                    if (toggleVisible)
                    {
                        toggleVisible = false;
                        currentlyVisible = !currentlyVisible;
                        DoFlash(currentlyVisible);
                    }
                }

                yield return null;
            }
        }

        while (pauseController.IsPaused) {
            yield return null;
        }

        FinishedFlashing();
        if(OnFlashOutComplete != null)
        {
            OnFlashOutComplete();
        }
    }

    protected virtual void DoFlash(bool visible)
    {
        // The flash sound plays on each logical hide, before InvertFlash flips what the renderers
        // do; with InvertFlash set, DoFlash(false) enables them.
        if(!visible) {
            PlayFlashFX();
        }
        visible ^= InvertFlash;
        for(int index = 0; index < mRenderers.Length; ++index)
        {
            mRenderers[index].enabled = visible;
        }
    }

    protected void PlayFlashFX() {
        if(OnFlashAudioEvent.IsValid()) {
            OnFlashAudioEvent.Post(mAKEventTarget);
        }
    }

    public bool IsFlashing()
    {
        return mFlashing;
    }

    public void CopyFlashSettings(ObjectFlash sourceFlash) {
        // Copies timing, visibility, curves and the per-flash sound, but leaves the start sounds,
        // audio target and callbacks as they were; the curves are shared by reference.
        FlashInDuration = sourceFlash.FlashInDuration;
        FlashOutDuration = sourceFlash.FlashOutDuration;
        InvertFlash = sourceFlash.InvertFlash;
        StartVisible = sourceFlash.StartVisible;
        FlashDuration = sourceFlash.FlashDuration;
        FlashInDelay = sourceFlash.FlashInDelay;
        FlashOutDelay = sourceFlash.FlashOutDelay;
        FlashFrequencyIn = sourceFlash.FlashFrequencyIn;
        FlashFrequencyOut = sourceFlash.FlashFrequencyOut;
        OnFlashAudioEvent = sourceFlash.OnFlashAudioEvent;
    }
}
